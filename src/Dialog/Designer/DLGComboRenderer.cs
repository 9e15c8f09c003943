/*
 * Paints a combo box: a 21-pixel-high editor box centred on the widget's vertical middle, then a
 * raised 16-pixel drop-down button against its right edge. The button carries a down arrow taken
 * from one of two small bitmaps. The constructor builds those bitmaps once per instance, so one
 * instance can serve many draws. DrawComboButton is public and needs only a rectangle and an
 * enabled flag.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    internal class DLGComboRenderer : DLGIRenderer
    {
        // Images containing the down-array that we use to draw the Combo Drop Down Button
        private Bitmap _arrowImage;
        private Bitmap _disabledArrowImage;

        public DLGComboRenderer()
        	: base()
        {         
            // We generate the Bitmaps containing the down arrow ( Normal: _arrowImage , Disabled: _disabledArrowImage)
            _arrowImage = new Bitmap(7, 4);
            _disabledArrowImage = new Bitmap(7, 4);

            Color back = DLGColors.ComponentColor;
            Color black = Color.Black;
            Color gray = Color.DarkGray;
            for (int i = 0; i < 4; ++i)
            {
                 for (int j = 0; j < 7; ++j)
                {
                    // Row i covers columns i through 6-i, so the rows shrink from 7 pixels to 1
                    // and form a downward triangle: row 0 covers columns 0-6 and row 3 only column
                    // 3. Only the normal bitmap gets the background colour outside the triangle;
                    // the disabled bitmap keeps its initial pixel values there.
                    if (j >= i && j < 7 - i)
                    {
                        _arrowImage.SetPixel(j, i, black);
                        _disabledArrowImage.SetPixel(j, i, gray);
                    }
                    else
                        _arrowImage.SetPixel(j, i, back);
                }
            }
        }


        public void Draw(DLGWidget iWidget, Graphics iGraphics)
        {         
            Rectangle bounds = iWidget.DrawingPosition;
            // The box is centred on the widget's middle whatever the widget's height. For example,
            // Y=40 and Height=30 give a middle of 55, so the box starts at Y=45 and is 21 pixels
            // high.
            int y=bounds.Y+bounds.Height/2;
            bounds.Y= y-10;
            bounds.Height= 21;
            DLGEditorRenderer.RenderEditor(bounds, iWidget.Enabled, iGraphics);

            // The button sits inside the box's border. It starts 2 pixels lower and is 3 pixels
            // shorter. It begins 17 pixels in from the widget's right edge with width 16, leaving
            // one pixel between the button and the right edge.
            bounds.Y += 2;
            bounds.Height -= 3;
            bounds.X = iWidget.DrawingPosition.Right - 17;
            bounds.Width = 16;
            DrawComboButton(bounds, iWidget.Enabled, iGraphics);

            if (!iWidget.Visible)
            {
                SolidBrush brush = new SolidBrush(DLGColors.InvisibleColor);
                iGraphics.FillRectangle(brush, iWidget.DrawingPosition);
                brush.Dispose();
            }


        }


        /// <summary>
        /// Draws a flat fill with two top and left edge lines, LightLightGray outside and White
        /// inside. Two bottom and right lines follow, LightGray inside and DarkGray outermost,
        /// reaching one pixel past Right and Bottom. The arrow bitmap comes last.
        /// </summary>
        public void DrawComboButton(Rectangle iBounds, bool iEnabled, Graphics iGraphics)
        {
            // We draw the combo drop down button
            SolidBrush brush = new SolidBrush(DLGColors.ComponentColor);
            iGraphics.FillRectangle(brush, iBounds);
            brush.Dispose();

            Pen pen = new Pen(DLGColors.LightLightGray);
            Point p0 = iBounds.Location;
            Point p1 = new Point(iBounds.Left, iBounds.Bottom - 1);
            iGraphics.DrawLine(pen, p0, p1);
            p1.X = iBounds.Right - 1;
            p1.Y = iBounds.Top;
            iGraphics.DrawLine(pen, p0, p1);
            pen.Dispose();

            pen = new Pen(DLGColors.White);
            p0.X += 1;
            p0.Y += 1;
            p1.X -= 1;
            p1.Y += 1;
            iGraphics.DrawLine(pen, p0, p1);
            p1.X = iBounds.Left + 1;
            p1.Y = iBounds.Bottom - 2;
            iGraphics.DrawLine(pen, p0, p1);
            pen.Dispose();

            pen = new Pen(DLGColors.LightGray);
            p1.X = iBounds.Right - 1;
            p1.Y = iBounds.Bottom - 1;
            p0.X = iBounds.Right - 1;
            p0.Y = iBounds.Top + 1;
            iGraphics.DrawLine(pen, p1, p0);
            p0.X = iBounds.Left + 1;
            p0.Y = iBounds.Bottom - 1;
            iGraphics.DrawLine(pen, p1, p0);
            pen.Dispose();

            pen = new Pen(DLGColors.DarkGray);
            // Shifting both ends by one pixel puts the DarkGray shadow just outside the LightGray
            // line.
            p1.X += 1;
            p1.Y += 1;
            p0.X -= 1;
            p0.Y += 1;
            iGraphics.DrawLine(pen, p1, p0);
            p0.X = iBounds.Right;
            p0.Y = iBounds.Top;
            iGraphics.DrawLine(pen, p1, p0);
            pen.Dispose();

            // The 7x4 arrow is placed 3 pixels left of and 1 pixel above the button's centre. For
            // example, a button spanning X=100 to 116 puts the arrow at X=105.
            p1.X = (iBounds.Left + iBounds.Right) / 2 - 3;
            p1.Y = (iBounds.Top + iBounds.Bottom) / 2 - 1;

            if (iEnabled)
                iGraphics.DrawImage(_arrowImage, p1);
            else
                iGraphics.DrawImage(_disabledArrowImage, p1);
        }
    }
}
