using System.Drawing;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// Draw casts its widget to DLGWrappedWidget, so any other widget type throws
    /// InvalidCastException.
    /// </summary>
    class DLGWrappedWidgetRenderer : DLGIRenderer
    {
        #region DLGIRenderer Members

        // Draws the widget
        public void Draw(DLGWidget iWidget, Graphics iGraphics)
        {
            // Draw the widget
            DLGWrappedWidget wrappedWidget = (DLGWrappedWidget)iWidget;

            if (wrappedWidget.Icon == null)
            {
                // Use the generic image for unknown widgets when no icon is defined in the stub
                DLGUnknownRenderer unknownRenderer = new DLGUnknownRenderer();
                // The original widget is passed through unchanged.
                unknownRenderer.Draw(iWidget, iGraphics);
            }
            else
            {
                iGraphics.DrawImage(wrappedWidget.Icon, wrappedWidget.DrawingPosition);
            }
        }
        #endregion
    }
}
