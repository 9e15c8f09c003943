/*
 * Paints a tab container as a 30-pixel tab strip above a bordered body, with one 50-pixel-wide tab
 * per child page and an optional disabled "New page" placeholder. Draw outlines the body, then
 * steps a point rightwards and calls DrawTabPage for each page, marking the container's ActivePage
 * as selected. It closes the strip with a line to the right edge. The two pens held in fields are
 * created once per renderer and shared by every Draw and DrawTabPage call.
 */
using System.Drawing;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    class DLGTabContainerRenderer : DLGIRenderer
    {
        /// <summary>
        /// When true, a "New page" tab is drawn after the real pages; the parameterless constructor
        /// turns it on.
        /// </summary>
        private bool _showNewPage;
        private Pen _borderPen;
        private Pen _lightGrayPen;

        public DLGTabContainerRenderer()
        {
            _borderPen = new Pen(System.Drawing.Color.FromArgb(0x7F, 0x9D, 0xB9));
            _lightGrayPen = new Pen(DLGColors.LightGray);
            _showNewPage = true;
        }

        public DLGTabContainerRenderer(bool iShowNewPage)
        {
            _borderPen = new Pen(System.Drawing.Color.FromArgb(0x7F, 0x9D, 0xB9));
            _lightGrayPen = new Pen(DLGColors.LightGray);
            _showNewPage = iShowNewPage;
        }
        #region DLGIRenderer Members

        // Draws the widget
        public void Draw(DLGWidget iWidget, Graphics iGraphics)
        {
            DLGTabContainer tab = (DLGTabContainer)iWidget;

            // The body starts 30 pixels below the widget top, leaving room for the tab strip.
            Rectangle position = iWidget.DrawingPosition;
            position.Y += 30;
            position.Height -= 30;

            Pen borderPen = new Pen(Color.FromArgb(0x7F, 0x9D, 0xB9));

            Point startPoint = position.Location;
            Point endPoint = position.Location;

            endPoint.X = position.Right;
            endPoint.X = position.Left;
            endPoint.Y = position.Bottom - 2;

            // The body gets no top edge here. The baselines drawn under unselected tabs and after
            // the last tab form it, so the selected tab opens into the body.
            iGraphics.DrawLine(_borderPen, startPoint, endPoint);

            startPoint.X = position.Right;
            startPoint.Y = position.Bottom;

            endPoint.X = position.Left;
            endPoint.Y = position.Bottom;

            iGraphics.DrawLine(_borderPen, startPoint, endPoint);

            endPoint.X = position.Right;
            endPoint.Y = position.Top + 1;

            iGraphics.DrawLine(System.Drawing.Pens.Black, startPoint, endPoint);

            // Stepping one pixel in from the bottom-right corner draws an inner bottom line and an
            // inner light right line, giving the frame a double edge.
            startPoint.X -= 1;
            startPoint.Y -= 1;

            endPoint.X = position.Left;
            endPoint.Y = position.Bottom - 1;

            iGraphics.DrawLine(_borderPen, startPoint, endPoint);

            endPoint.X = position.Right - 1;
            endPoint.Y = position.Top + 1;

            iGraphics.DrawLine(_lightGrayPen, startPoint, endPoint);


            Point tabPoint = iWidget.DrawingPosition.Location;

            foreach (DLGWidget page in tab.Children)
            {
                if (page == tab.ActivePage)
                {
                    DrawTabPage(tabPoint, iGraphics, page.Title, true, page.Enabled);
                }
                else
                {
                    DrawTabPage(tabPoint, iGraphics, page.Title, false, page.Enabled);
                }

                tabPoint.X += 50;
            }

            if (_showNewPage)
            {
                DrawTabPage(tabPoint, iGraphics, "New page", false, false);
                tabPoint.X += 50;
            }

            // Draws the baseline from the end of the last tab to the widget's right edge, level
            // with the body top.
            iGraphics.DrawLine(borderPen, tabPoint.X, tabPoint.Y + 30, iWidget.DrawingPosition.Right, tabPoint.Y + 30);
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

        #region Local Methods

        // Draws a tab
        private void DrawTabPage(Point iStartPoint, Graphics iGraphics, string iText, bool iSelected, bool iEnabled)
        {
            // Unselected tabs shift 2 pixels right and down and lose 2 pixels of height, so the
            // selected tab stands taller. A tab's frame spans from Y+10 (Y+12 when unselected)
            // down to Y+30 of the start point.
            int selectedAdjust = iSelected ? 0 : 2;

            // Disabled tabs get a component-coloured background inside the frame, 47 wide and 18
            // or 16 high; e.g. unselected gives (X+2, Y+14, 47, 16).
            if (iEnabled == false)
            {
                System.Drawing.Brush backgroundBrush = new SolidBrush(DLGColors.ComponentColor);

                Rectangle tabBackground = new Rectangle(iStartPoint, new Size(47, 18 - selectedAdjust));
                tabBackground.Y += 2 + selectedAdjust + 10;
                tabBackground.X += selectedAdjust;

                iGraphics.FillRectangle(backgroundBrush, tabBackground);
                backgroundBrush.Dispose();

                Pen topBorderPen = new Pen(DLGColors.ComponentColor);

                iGraphics.DrawLine(topBorderPen, iStartPoint.X + 2 + selectedAdjust, iStartPoint.Y + selectedAdjust + 1 + 10, iStartPoint.X + 50 - 2, iStartPoint.Y + selectedAdjust + 1 + 10);
                topBorderPen.Dispose();
            }

            // Only unselected tabs get a bottom line at Y+30, which separates them from the body.
            if (iSelected == false)
            {
                Pen selectedAdjustPen = new Pen(System.Drawing.Color.FromArgb(0x7F, 0x9D, 0xB9));
                iGraphics.DrawLine(selectedAdjustPen, iStartPoint.X, iStartPoint.Y + 30, iStartPoint.X + 50 - 1, iStartPoint.Y + 30);
                selectedAdjustPen.Dispose();
            }

            iGraphics.DrawLine(_borderPen, iStartPoint.X + selectedAdjust, iStartPoint.Y + 30 - selectedAdjust, iStartPoint.X + selectedAdjust, iStartPoint.Y + 2 + selectedAdjust + 10);
            iGraphics.DrawLine(_borderPen, iStartPoint.X + selectedAdjust, iStartPoint.Y + 2 + selectedAdjust + 10, iStartPoint.X + 2 + selectedAdjust, iStartPoint.Y + selectedAdjust + 10);
            iGraphics.DrawLine(_borderPen, iStartPoint.X + 2 + selectedAdjust, iStartPoint.Y + selectedAdjust + 10, iStartPoint.X + 50 - 1, iStartPoint.Y + selectedAdjust + 10);
            iGraphics.DrawLine(_lightGrayPen, iStartPoint.X + 50 - 1, iStartPoint.Y + selectedAdjust + 10, iStartPoint.X + 50 - 1, iStartPoint.Y + 30 - selectedAdjust);
            iGraphics.DrawLine(Pens.Black, iStartPoint.X + 50, iStartPoint.Y + 2 + selectedAdjust + 10, iStartPoint.X + 50, iStartPoint.Y + 30 - selectedAdjust);

            // The label sits in a 45 by 20 box starting at Y+12, centred both ways and cut with an
            // ellipsis if too long.
            Rectangle textPosition = new Rectangle(new Point(iStartPoint.X, iStartPoint.Y + 2 + 10), new Size(45, 20));
            DLGTextRenderer.DrawTextCentered(iText, textPosition, iEnabled, iGraphics);
        }
        #endregion
    }
}
