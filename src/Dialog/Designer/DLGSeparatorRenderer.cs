/*
 * Paints a separator widget as a thin sunken groove. It fills a 4-pixel strip centred across the
 * widget's short axis, edges it dark gray on top and left and very light gray on right and bottom,
 * then covers it with the invisible-widget colour when the widget is hidden.
 */
using System.Drawing;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    class DLGSeparatorRenderer : DLGIRenderer
    {
        #region DLGIRenderer Members

        // Draws the widget
        public void Draw(DLGWidget iWidget, Graphics iGraphics)
        {
            DLGSeparator separator = (DLGSeparator)iWidget;

            Rectangle position = separator.DrawingPosition;
            // vCenter is the horizontal midpoint and hCenter the vertical one; e.g. a
            // DrawingPosition of (0, 10, 100, 20) gives hCenter 20, so a horizontal strip becomes
            // (1, 18, 98, 4), inset one pixel at each end.
            int vCenter = position.X + position.Width / 2;
            int hCenter = position.Y + position.Height / 2;
            Brush fillBrush = new SolidBrush(DLGColors.ComponentColor);

            if (separator.Direction == DLGDirectionHV.DLGHorizontalDirection)
            {
                position.Y = hCenter - 2;
                position.Height = 4;

                position.X += 1;
                position.Width -= 2;
            }
            else
            {
                position.X = vCenter - 2;
                position.Width = 4;

                position.Y += 1;
                position.Height -= 2;
            }

            // Fill the background
            iGraphics.FillRectangle(fillBrush, position);
            fillBrush.Dispose();

            Point startPoint = position.Location;
            Point endPoint = new Point();

            endPoint.X = position.Left;
            endPoint.Y = position.Bottom;

            Pen borderPen = new Pen(DLGColors.DarkGray);

            iGraphics.DrawLine(borderPen, startPoint, endPoint);

            endPoint.X = position.Right;
            endPoint.Y = position.Top;

            iGraphics.DrawLine(borderPen, startPoint, endPoint);
            borderPen.Dispose();

            borderPen = new Pen(DLGColors.LightLightGray);

            startPoint.X = position.Right;
            startPoint.Y = position.Bottom;

            endPoint.X = position.Right;
            // The light edges run one pixel past the top and left so they meet the dark edges at
            // the corners.
            endPoint.Y = position.Top - 1;

            iGraphics.DrawLine(borderPen, startPoint, endPoint);

            endPoint.X = position.Left - 1;
            endPoint.Y = position.Bottom;

            iGraphics.DrawLine(borderPen, startPoint, endPoint);
            borderPen.Dispose();

            // Draw with transparency if widget is invisible
            if (iWidget.Visible == false)
            {
                // Filled last over the full unadjusted DrawingPosition, so the whole widget area
                // is covered and not only the strip.
                SolidBrush semiTransparentBrush = new SolidBrush(DLGColors.InvisibleColor);

                iGraphics.FillRectangle(semiTransparentBrush, iWidget.DrawingPosition);
                semiTransparentBrush.Dispose();
            }
        }
        #endregion
    }
}
