/*
 * Paints a slider widget as a 6-pixel track running the full length of the widget, centred on its
 * cross axis, with a fixed-size outlined thumb at the widget's centre. Hidden widgets are then
 * overlaid with the invisible-widget colour.
 */
using System.Drawing;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    class DLGSliderRenderer : DLGIRenderer
    {
        #region DLGIRenderer Members

        // Draws the widget
        public void Draw(DLGWidget iWidget, Graphics iGraphics)
        {
            DLGSlider slider = (DLGSlider)iWidget;

            Rectangle position = slider.DrawingPosition;
            int vCenter = position.X + position.Width / 2;
            int hCenter = position.Y + position.Height / 2;
            Brush fillBrush = new SolidBrush(Color.FromArgb(193, 189, 212));
            Pen borderPen = new Pen(Color.FromArgb(33, 0, 119));

            Rectangle sliderBar = position;
            Rectangle sliderPos = new Rectangle();

			// Horizontal example: DrawingPosition (0, 0, 100, 30) gives vCenter 50 and hCenter 15,
			// so the track is (0, 13, 100, 6) and the thumb (47, 8, 7, 15); the vertical branch
			// swaps the axes.
			if (slider.Direction == DLGDirectionHV.DLGHorizontalDirection)
            {
                sliderBar.Y = hCenter - 2;
                sliderBar.Height = 6;

                sliderPos.X = vCenter - 3;
                sliderPos.Width = 7;
                sliderPos.Y = hCenter - 7;
                sliderPos.Height = 15;
            }
            else
            {
                sliderBar.X = vCenter - 2;
                sliderBar.Width = 6;

				sliderPos.X = vCenter - 7;
                sliderPos.Width = 15;
                sliderPos.Y = hCenter - 3;
                sliderPos.Height = 7;				
            }
			
			// Fill the background
            iGraphics.FillRectangle(fillBrush, sliderBar);

            // The thumb is filled after the track so it covers it, then outlined with the dark
            // pen.
            iGraphics.FillRectangle(fillBrush, sliderPos);
            iGraphics.DrawRectangle(borderPen, sliderPos);
            fillBrush.Dispose();
            borderPen.Dispose();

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
