namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A place in a grid: a cell, or the line before a row (BeforeRow) or a column (BeforeCol) where a new one is to be inserted.
    /// </summary>
    public class DLGTempGridPosition
    {
        private int _row;
        private int _col;
        private bool _beforeRow;
        private bool _beforeCol;

        public DLGTempGridPosition(int iRow, int iCol, bool iBeforeRow, bool iBeforeCol)
        {
            _row = iRow;
            _col = iCol;
            _beforeRow = iBeforeRow;
            _beforeCol = iBeforeCol;
        }

        public int Row
        {
            get { return _row; }
        }

        public int Col
        {
            get { return _col; }
        }

        public bool BeforeRow
        {
            get { return _beforeRow; }
        }

        public bool BeforeCol
        {
            get { return _beforeCol; }
        }
    }
}
