namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The drawn grid lines of a container: n+1 positions for n rows (columns), relative to the container's drawing position.
    /// </summary>
    public class DLGGridDrawingData
    {
        private int[] _rowsPositions;
        private int[] _colsPositions;

        internal DLGGridDrawingData(int[] iRowsPositions, int[] iColsPositions)
        {
            _rowsPositions = iRowsPositions;
            _colsPositions = iColsPositions;
        }

        internal int[] RowsPositions
        {
            get { return _rowsPositions; }
        }

        internal int[] ColsPositions
        {
            get { return _colsPositions; }
        }

        /// <summary>
        /// The line before row iRow; rows beyond the grid are empty.
        /// </summary>
        public int GetRowPosition(int iRow)
        {
            return _rowsPositions[System.Math.Min(iRow, _rowsPositions.Length - 1)];
        }

        public int GetColPosition(int iCol)
        {
            return _colsPositions[System.Math.Min(iCol, _colsPositions.Length - 1)];
        }
    }
}
