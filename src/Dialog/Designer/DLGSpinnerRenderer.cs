using System.Drawing;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    class DLGSpinnerRenderer : DLGIRenderer
    {
        #region DLGIRenderer Members

        // Draws the widget
        public void Draw(DLGWidget iWidget, Graphics iGraphics)
        {
            // load the bitmap
            Bitmap bmp = VSDGlobalResourceHandler.GetImage("AlsaVelIDDSpinnerBtn.png");

            // Without the button image nothing is drawn at all, including the invisible overlay.
            if (bmp == null) return;

            int bmpWidth = bmp.Width;
            // The extra 3 px leave room for the editor frame around the button. A 16 px image
            // gives a 19 px high band centred on the widget.
            int bmpHeight = bmp.Height + 3;

            Rectangle position = iWidget.DrawingPosition;

            int hCenter = position.Y + position.Height / 2;

            // since we render the whole control in one piece
            // adjust the top and height to match the button's height
            position.Y = hCenter - bmpHeight / 2;
            position.Height = bmpHeight;

            DLGEditorRenderer.RenderEditor(position, iWidget.Enabled, iGraphics);

            // The text area stops where the button starts. Y moves down 2 px, and the button is
            // drawn at this shifted top as well.
            position.Width -= bmpWidth;
            position.Y += 2;

            // Non-spinner widgets still get the editor frame and the button, but no text.
            DLGSpinner spinner = iWidget as DLGSpinner;

            if (spinner != null)
            {
                DLGTextRenderer.DrawText(spinner.Text, position, iWidget.Enabled, iGraphics);
            }

            Point bmpLoc = new Point();

            bmpLoc.X = position.Right;
            bmpLoc.Y = position.Top;

            // draw the bitmap for the editor
            iGraphics.DrawImage(bmp, bmpLoc);

            // Draw with transparency if widget is invisible
            if (iWidget.Visible == false)
            {
                SolidBrush semiTransparentBrush = new SolidBrush(DLGColors.InvisibleColor);

                iGraphics.FillRectangle(semiTransparentBrush, iWidget.DrawingPosition);
                semiTransparentBrush.Dispose();
            }
        }
        #endregion
    }
}
