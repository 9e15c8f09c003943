/*
 * Paints a generic placeholder: a light gray frame inset from the widget bounds, with the widget's
 * title laid over its top edge, plus the invisible-widget overlay when hidden.
 */
using System.Drawing;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    internal class DLGUnknownRenderer : DLGIRenderer
    {
        #region DLGIRenderer Members

        // Draws the widget
        public void Draw(DLGWidget iWidget, Graphics iGraphics)
        {
            // Render the border
            Pen borderPen = new Pen(DLGColors.LightGray);

            Rectangle position = iWidget.DrawingPosition;
            position.X += 2;
            position.Y += 5;
            position.Width -= 4;
            position.Height -= 10;

            iGraphics.DrawRectangle(borderPen, position);
            borderPen.Dispose();

            // Draw title
            position.X += 5;
            // E.g. bounds (0, 0, 100, 50) give the frame (2, 5, 96, 40) and the title strip (7, 0,
            // 91, 15), which straddles the frame's top line. Drawing the text on the dialog
            // background colour hides the line behind it.
            position.Width -= 5;
            position.Y -= 5;
            position.Height = 15;

            DLGTextRenderer.DrawText(iWidget.Title, position, DLGColors.DialogBackgroundColor, iWidget.Enabled, iGraphics);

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
