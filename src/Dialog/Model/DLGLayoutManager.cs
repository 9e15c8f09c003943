using System;
using System.Collections.Generic;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// Lays a container's children on a grid: rows and columns as large as their children need,
    /// the widget being placed (DLGWidgetEditionData) laid through the children's drawing constraints.
    /// </summary>
    public class DLGLayoutManager
    {
        #region Members

        // size of a row or column where no widget sits
        internal const int EmptyCellSize = 20;

        // distance to a grid line within which a point is on the line
        private const int _lineTolerance = 5;

        private DLGContainer _container;
        private DLGGridResizableModel _gridResizableModel = new DLGGridResizableModel();
        private DLGGridDrawingData _drawingGridData = new DLGGridDrawingData(new int[] { 0 }, new int[] { 0 });
        // the grid as last drawn without the widget being placed: positions are found on it
        private DLGGridDrawingData _realGridData = new DLGGridDrawingData(new int[] { 0 }, new int[] { 0 });
        private List<DLGWidget> _laidChildren = new List<DLGWidget>();
        private DLGWidget _tempWidget = null;
        private int _insertedRows = 0;
        private int _insertedCols = 0;
        private int[] _rowSizes = new int[0];
        private int[] _colSizes = new int[0];

        #endregion

        internal DLGLayoutManager(DLGContainer iContainer)
        {
            _container = iContainer;
        }

        #region Properties

        public DLGContainer Container
        {
            get { return _container; }
        }

        public Rectangle DrawingPosition
        {
            get { return _container.DrawingPosition; }
        }

        public DLGGridResizableModel GridResizableModel
        {
            get { return _gridResizableModel; }
        }

        public DLGGridDrawingData DrawingGridData
        {
            get { return _drawingGridData; }
        }

        /// <summary>
        /// The n+1 lines of the n drawn rows, relative to the container's drawing position.
        /// </summary>
        public int[] DrawingRowsPositions
        {
            get { return _drawingGridData.RowsPositions; }
        }

        public int[] DrawingColsPositions
        {
            get { return _drawingGridData.ColsPositions; }
        }

        /// <summary>
        /// The rows of the grid: those of the children and the empty ones kept by the resizable model.
        /// </summary>
        internal int RowCount
        {
            get
            {
                int count = _gridResizableModel.RowCount;
                foreach (DLGWidget child in _container.Children)
                    count = Math.Max(count, child.LayoutConstraint.Row + child.LayoutConstraint.Height);
                return count;
            }
        }

        internal int ColCount
        {
            get
            {
                int count = _gridResizableModel.ColCount;
                foreach (DLGWidget child in _container.Children)
                    count = Math.Max(count, child.LayoutConstraint.Col + child.LayoutConstraint.Width);
                return count;
            }
        }

        #endregion

        #region Position

        /// <summary>
        /// The cell under iPosition, or the line before a row/column when iPosition is on it
        /// (before the first one above/left of the grid, after the last one below/right of it).
        /// Found on the real grid, as drawn without the widget being placed, so that the answer does not
        /// depend on the preview the pointer left behind.
        /// </summary>
        public DLGTempGridPosition FindPositionOnContainer(Point iPosition)
        {
            bool beforeRow;
            bool beforeCol;
            int row = FindIndex(_realGridData.RowsPositions, iPosition.Y - DrawingPosition.Y, out beforeRow);
            int col = FindIndex(_realGridData.ColsPositions, iPosition.X - DrawingPosition.X, out beforeCol);
            return new DLGTempGridPosition(row, col, beforeRow, beforeCol);
        }

        private static int FindIndex(int[] iLines, int iValue, out bool oBefore)
        {
            int count = iLines.Length - 1;
            for (int i = 0; i < count; i++)
            {
                if (iValue < iLines[i] + _lineTolerance)
                {
                    oBefore = true;
                    return i;
                }
                if (iValue < iLines[i + 1] - _lineTolerance)
                {
                    oBefore = false;
                    return i;
                }
            }
            oBefore = true;
            return count;
        }

        #endregion

        #region Layout

        /// <summary>
        /// Sets the children's drawing constraints: their layout constraints, shifted where the widget being placed
        /// in this container inserts rows or columns; places that widget and tells whether it overlaps a child.
        /// </summary>
        internal void PrepareConstraints(DLGWidgetEditionData iData)
        {
            _tempWidget = null;
            _insertedRows = 0;
            _insertedCols = 0;
            foreach (DLGWidget child in _container.Children)
                child.DrawingConstraint = child.LayoutConstraint.Copy();
            if (iData.Container != _container || iData.TempWidget == null || iData.Position == null)
                return;

            DLGGridLayoutConstraint original = iData.OriginalGridConstraint;
            DLGTempGridPosition p1 = iData.Position;
            DLGTempGridPosition p2 = (original != null || iData.Position2 == null) ? p1 : iData.Position2;
            List<int> rowLines = Lines(p1.BeforeRow, p1.Row, p2.BeforeRow, p2.Row);
            List<int> colLines = Lines(p1.BeforeCol, p1.Col, p2.BeforeCol, p2.Col);
            _insertedRows = rowLines.Count;
            _insertedCols = colLines.Count;

            foreach (DLGWidget child in _container.Children)
            {
                DLGGridLayoutConstraint c = child.DrawingConstraint;
                int rowEnd = Shift(c.Row + c.Height, rowLines, false);
                int colEnd = Shift(c.Col + c.Width, colLines, false);
                c.Row = Shift(c.Row, rowLines, true);
                c.Col = Shift(c.Col, colLines, true);
                c.Height = rowEnd - c.Row;
                c.Width = colEnd - c.Col;
            }

            int row1 = Final(p1.Row, p1.BeforeRow, rowLines);
            int row2 = Final(p2.Row, p2.BeforeRow, rowLines);
            int col1 = Final(p1.Col, p1.BeforeCol, colLines);
            int col2 = Final(p2.Col, p2.BeforeCol, colLines);
            DLGGridLayoutConstraint constraint = iData.TempWidget.LayoutConstraint;
            constraint.Row = Math.Min(row1, row2);
            constraint.Col = Math.Min(col1, col2);
            constraint.Height = original != null ? original.Height : Math.Abs(row1 - row2) + 1;
            constraint.Width = original != null ? original.Width : Math.Abs(col1 - col2) + 1;
            iData.TempWidget.DrawingConstraint = constraint.Copy();

            bool overlap = false;
            foreach (DLGWidget child in _container.Children)
            {
                if (child.WidgetType != null && child.DrawingConstraint.Intersects(constraint))
                    overlap = true;
            }
            iData.Overlap = overlap;
            _tempWidget = iData.TempWidget;
        }

        private static List<int> Lines(bool iBefore1, int iIndex1, bool iBefore2, int iIndex2)
        {
            List<int> lines = new List<int>();
            if (iBefore1)
                lines.Add(iIndex1);
            if (iBefore2 && !lines.Contains(iIndex2))
                lines.Add(iIndex2);
            return lines;
        }

        // iIndex moved by the lines inserted before it (iStart: at its start, else at an end)
        private static int Shift(int iIndex, List<int> iLines, bool iStart)
        {
            int result = iIndex;
            foreach (int line in iLines)
            {
                if (line < iIndex || (iStart && line == iIndex))
                    result++;
            }
            return result;
        }

        // the final index of a position: the new row/column of a line, or the shifted row/column
        private static int Final(int iIndex, bool iBefore, List<int> iLines)
        {
            return Shift(iIndex, iLines, !iBefore);
        }

        /// <summary>
        /// Measures the laid children and the grid; answers the grid's size.
        /// </summary>
        internal Size Measure()
        {
            _laidChildren = new List<DLGWidget>(_container.DisplayedChildren);
            if (_tempWidget != null)
                _laidChildren.Add(_tempWidget);

            int rows = _gridResizableModel.RowCount + _insertedRows;
            int cols = _gridResizableModel.ColCount + _insertedCols;
            foreach (DLGWidget child in _laidChildren)
            {
                child.Measure();
                rows = Math.Max(rows, child.DrawingConstraint.Row + child.DrawingConstraint.Height);
                cols = Math.Max(cols, child.DrawingConstraint.Col + child.DrawingConstraint.Width);
            }
            _rowSizes = Sizes(rows, true);
            _colSizes = Sizes(cols, false);
            return new Size(Sum(_colSizes), Sum(_rowSizes));
        }

        private int[] Sizes(int iCount, bool iRows)
        {
            // a row/column where no widget sits alone starts at the empty size: one a spanning widget covers does not collapse
            int[] sizes = new int[iCount];
            for (int i = 0; i < iCount; i++)
                sizes[i] = EmptyCellSize;
            foreach (DLGWidget child in _laidChildren)
            {
                if (Span(child, iRows) == 1)
                    sizes[iRows ? child.DrawingConstraint.Row : child.DrawingConstraint.Col] = 0;
            }
            List<DLGWidget> children = new List<DLGWidget>(_laidChildren);
            children.Sort(delegate(DLGWidget w1, DLGWidget w2) { return Span(w1, iRows).CompareTo(Span(w2, iRows)); });
            foreach (DLGWidget child in children)
            {
                DLGGridLayoutConstraint c = child.DrawingConstraint;
                int start = iRows ? c.Row : c.Col;
                int span = Span(child, iRows);
                int need = (iRows ? child.PreferredSize.Height : child.PreferredSize.Width) + 2 * DLGWidget.CellPadding;
                int have = 0;
                for (int i = start; i < start + span; i++)
                    have += sizes[i];
                if (need > have)
                    DistributeExtra(sizes, start, span, need - have);
            }
            return sizes;
        }

        private static void DistributeExtra(int[] ioSizes, int iStart, int iSpan, int iExtra)
        {
            for (int i = 0; i < iSpan; i++)
            {
                int part = iExtra / (iSpan - i);
                ioSizes[iStart + i] += part;
                iExtra -= part;
            }
        }

        private static int Span(DLGWidget iWidget, bool iRows)
        {
            return iRows ? iWidget.DrawingConstraint.Height : iWidget.DrawingConstraint.Width;
        }

        private static int Sum(int[] iSizes)
        {
            int sum = 0;
            foreach (int size in iSizes)
                sum += size;
            return sum;
        }

        /// <summary>
        /// Places the grid in the container's grid bounds (the resizable rows/columns take the room left) and the laid children in their cells.
        /// </summary>
        internal void Arrange(int iDepth)
        {
            Rectangle bounds = _container.GridBounds;
            int[] rows = Positions(_rowSizes, bounds.Y, bounds.Height, true);
            int[] cols = Positions(_colSizes, bounds.X, bounds.Width, false);
            _drawingGridData = new DLGGridDrawingData(rows, cols);
            if (_tempWidget == null)
                _realGridData = _drawingGridData;

            Rectangle position = _container.DrawingPosition;
            foreach (DLGWidget child in _laidChildren)
            {
                DLGGridLayoutConstraint c = child.DrawingConstraint;
                Rectangle cell = Rectangle.FromLTRB(position.X + cols[c.Col], position.Y + rows[c.Row],
                    position.X + cols[c.Col + c.Width], position.Y + rows[c.Row + c.Height]);
                cell.Inflate(-DLGWidget.CellPadding, -DLGWidget.CellPadding);
                child.Arrange(Place(cell, child.PreferredSize, c.Anchor), iDepth);
            }
        }

        private int[] Positions(int[] iSizes, int iStart, int iAvailable, bool iRows)
        {
            List<int> resizable = new List<int>();
            for (int i = 0; i < iSizes.Length; i++)
            {
                if (iRows ? _gridResizableModel.IsRowResizable(i) : _gridResizableModel.IsColResizable(i))
                    resizable.Add(i);
            }
            int extra = iAvailable - Sum(iSizes);
            int[] positions = new int[iSizes.Length + 1];
            positions[0] = iStart;
            for (int i = 0; i < iSizes.Length; i++)
            {
                int size = iSizes[i];
                if (extra > 0 && resizable.Contains(i))
                {
                    int part = extra / resizable.Count;
                    size += part;
                    extra -= part;
                    resizable.Remove(i);
                }
                positions[i + 1] = positions[i] + size;
            }
            return positions;
        }

        private static Rectangle Place(Rectangle iCell, Size iSize, DLGGridLayoutAnchor iAnchor)
        {
            Rectangle result = new Rectangle(iCell.Location, iSize);
            // attached on both sides, a constant width (height) keeps the widget's own, centred (CATGRID_CST_WIDTH/HEIGHT)
            if (iAnchor.AttachedToLeft && iAnchor.AttachedToRight && !iAnchor.ConstantWidth)
                result.Width = iCell.Width;
            else if (iAnchor.AttachedToRight && !iAnchor.AttachedToLeft)
                result.X = iCell.Right - iSize.Width;
            else if (iAnchor.AttachedToRight || !iAnchor.AttachedToLeft)
                result.X = iCell.X + (iCell.Width - iSize.Width) / 2;
            if (iAnchor.AttachedToTop && iAnchor.AttachedToBottom && !iAnchor.ConstantHeight)
                result.Height = iCell.Height;
            else if (iAnchor.AttachedToBottom && !iAnchor.AttachedToTop)
                result.Y = iCell.Bottom - iSize.Height;
            else if (iAnchor.AttachedToBottom || !iAnchor.AttachedToTop)
                result.Y = iCell.Y + (iCell.Height - iSize.Height) / 2;
            return result;
        }

        #endregion
    }
}
