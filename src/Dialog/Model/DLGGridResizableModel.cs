/*
 * Keeps one resizable flag per grid row and per column. Setting or inserting past the end first
 * pads the list with false entries. Queries outside the lists answer false, and deleting past the
 * end does nothing.
 */
using System.Collections.Generic;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// Which rows and columns of a grid stretch when the dialog is resized. Its rows and columns also
    /// keep the grid's empty rows and columns (those beyond the last one are not resizable).
    /// </summary>
    public class DLGGridResizableModel
    {
        private List<bool> _rows = new List<bool>();
        private List<bool> _cols = new List<bool>();

        internal int RowCount
        {
            get { return _rows.Count; }
        }

        internal int ColCount
        {
            get { return _cols.Count; }
        }

        /// <summary>
        /// The resizable rows (columns), as the generated code sets them.
        /// </summary>
        internal List<int> ResizableRows
        {
            // Indices of the true entries in ascending order; flags [false, true, true] give [1,
            // 2].
            get { return Resizable(_rows); }
        }

        internal List<int> ResizableCols
        {
            get { return Resizable(_cols); }
        }

        public bool IsRowResizable(int iRow)
        {
            // An index that is negative or past the end counts as not resizable instead of
            // throwing.
            return iRow >= 0 && iRow < _rows.Count && _rows[iRow];
        }

        public bool IsColResizable(int iCol)
        {
            return iCol >= 0 && iCol < _cols.Count && _cols[iCol];
        }

        public void SetResizableRow(int iRow, bool iResizable)
        {
            Set(_rows, iRow, iResizable);
        }

        public void SetResizableCol(int iCol, bool iResizable)
        {
            Set(_cols, iCol, iResizable);
        }

        public void ToggleResizableRow(int iRow)
        {
            // Reads through IsRowResizable, so toggling a row past the end makes it resizable and
            // pads the rows before it with false.
            SetResizableRow(iRow, !IsRowResizable(iRow));
        }

        public void ToggleResizableCol(int iCol)
        {
            SetResizableCol(iCol, !IsColResizable(iCol));
        }

        /// <summary>
        /// Inserts a fixed row before iRow.
        /// </summary>
        public void InsertRow(int iRow)
        {
            Insert(_rows, iRow, false);
        }

        public void InsertCol(int iCol)
        {
            Insert(_cols, iCol, false);
        }

        /// <summary>
        /// Lets the caller pick the new row's flag, so a split row can keep the original row's
        /// flag.
        /// </summary>
        internal void InsertRow(int iRow, bool iResizable)
        {
            Insert(_rows, iRow, iResizable);
        }

        internal void InsertCol(int iCol, bool iResizable)
        {
            Insert(_cols, iCol, iResizable);
        }

        internal void DeleteRow(int iRow)
        {
            // A row past the end holds no flag, so there is nothing to remove.
            if (iRow < _rows.Count)
                _rows.RemoveAt(iRow);
        }

        internal void DeleteCol(int iCol)
        {
            if (iCol < _cols.Count)
                _cols.RemoveAt(iCol);
        }

        private static List<int> Resizable(List<bool> iList)
        {
            List<int> resizable = new List<int>();
            for (int i = 0; i < iList.Count; i++)
            {
                if (iList[i])
                    resizable.Add(i);
            }
            return resizable;
        }

        private static void Set(List<bool> ioList, int iIndex, bool iValue)
        {
            // Pads up to and including iIndex: setting index 3 on an empty list gives [false,
            // false, false, value].
            while (ioList.Count <= iIndex)
                ioList.Add(false);
            ioList[iIndex] = iValue;
        }

        private static void Insert(List<bool> ioList, int iIndex, bool iValue)
        {
            // Pads only up to iIndex, because Insert accepts the end index: inserting at 2 into
            // [true] gives [true, false, value].
            while (ioList.Count < iIndex)
                ioList.Add(false);
            ioList.Insert(iIndex, iValue);
        }
    }
}
