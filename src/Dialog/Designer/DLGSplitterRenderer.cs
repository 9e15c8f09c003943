/*
 * Paints a splitter widget as a black outline holding a 2-pixel dark gray bar, which sits on the
 * first column or row boundary of the layout grid; hidden widgets then get the invisible-widget
 * overlay. DlgSplitBarPosition works out the bar rectangle from the widget's DrawingPosition and
 * its layout manager's drawing grid.
 */
using System.Drawing;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    class DLGSplitterRenderer : DLGIRenderer
    {
        #region DLGIRenderer Members

        // Draws the widget
        public void Draw(DLGWidget iWidget, Graphics iGraphics)
        {
            DLGSplitter splitter = (DLGSplitter)iWidget;

            // Render the border
            iGraphics.DrawRectangle(System.Drawing.Pens.Black, splitter.DrawingPosition);
            iGraphics.FillRectangle(System.Drawing.Brushes.DarkGray, DlgSplitBarPosition(splitter));

            if (iWidget.Visible == false)
            {
                SolidBrush semiTransparentBrush = new SolidBrush(DLGColors.InvisibleColor);

                iGraphics.FillRectangle(semiTransparentBrush, iWidget.DrawingPosition);
                semiTransparentBrush.Dispose();
            }
        }
        #endregion

        #region Private Helpers
        // Update the bar position based on constraints
        private Rectangle DlgSplitBarPosition(DLGSplitter iSplitter)
        {
            Rectangle splitBarPosition = new Rectangle();
            Rectangle dlgSplitterPosition = iSplitter.DrawingPosition;

            // VERTICAL alignment yields a full-height vertical bar at column 1's position; any
            // other value yields a full-width horizontal bar at row 1's position.
            if (iSplitter.AlignmentDirection == DLGDirectionHV.VERTICAL)
            {
                splitBarPosition.Y = dlgSplitterPosition.Top;
                splitBarPosition.Width = 2;
                splitBarPosition.Height = dlgSplitterPosition.Bottom - splitBarPosition.Y;

                int colPos = iSplitter.LayoutManager.DrawingGridData.GetColPosition(1);
                
                splitBarPosition.X = iSplitter.DrawingPosition.Left;
                // The column position is added as an offset from the widget's left edge, and the
                // one-pixel back-off centres the 2-pixel bar on it; e.g. Left 100 and column
                // position 60 give X 159, covering pixels 159 and 160.
                splitBarPosition.X += colPos;
                splitBarPosition.X -= 1;
            }
            else
            {
                splitBarPosition.X = dlgSplitterPosition.Left;
                splitBarPosition.Width = dlgSplitterPosition.Right - splitBarPosition.X;
                splitBarPosition.Height = 2;

                int rowPos = iSplitter.LayoutManager.DrawingGridData.GetRowPosition(1);

                splitBarPosition.Y = iSplitter.DrawingPosition.Top;
                splitBarPosition.Y += rowPos;
                splitBarPosition.Y -= 1;
            }

            return splitBarPosition;
        }
        #endregion
    }
}
