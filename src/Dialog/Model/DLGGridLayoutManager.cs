using System;
using System.Collections.Generic;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The grid of a layout container, with its row and column editions. The index given to InsertRow
    /// and MergeRows (InsertCol, MergeCols) is a line: the one before that row (column).
    /// </summary>
    public class DLGGridLayoutManager : DLGLayoutManager
    {
        internal DLGGridLayoutManager(DLGContainer iContainer) : base(iContainer)
        {
        }

        #region Rows

        /// <summary>
        /// Inserts an empty row before iRow (the widgets crossing that line grow).
        /// </summary>
        public void InsertRow(int iRow)
        {
            Apply(true, Constraints(), s => s >= iRow ? s + 1 : s, e => e > iRow ? e + 1 : e);
            GridResizableModel.InsertRow(iRow);
        }

        public bool CanDeleteRow(int iRow)
        {
            return !IsUsed(true, iRow);
        }

        public void DeleteRow(int iRow)
        {
            Apply(true, Constraints(), s => s > iRow ? s - 1 : s, e => e > iRow ? e - 1 : e);
            GridResizableModel.DeleteRow(iRow);
        }

        /// <summary>
        /// Cuts row iRow in two; its widgets take both.
        /// </summary>
        public void SplitRow(int iRow)
        {
            Apply(true, Constraints(), s => s > iRow ? s + 1 : s, e => e > iRow ? e + 1 : e);
            GridResizableModel.InsertRow(iRow + 1, GridResizableModel.IsRowResizable(iRow));
        }

        /// <summary>
        /// Whether the rows on both sides of line iRow can become one without two widgets overlapping.
        /// </summary>
        public bool CanMergeRows(int iRow)
        {
            return iRow > 0 && iRow < RowCount && NoOverlap(Merge(true, iRow, Copies()));
        }

        public void MergeRows(int iRow)
        {
            Merge(true, iRow, Constraints());
            GridResizableModel.DeleteRow(iRow);
        }

        #endregion

        #region Cols

        public void InsertCol(int iCol)
        {
            Apply(false, Constraints(), s => s >= iCol ? s + 1 : s, e => e > iCol ? e + 1 : e);
            GridResizableModel.InsertCol(iCol);
        }

        public bool CanDeleteCol(int iCol)
        {
            return !IsUsed(false, iCol);
        }

        public void DeleteCol(int iCol)
        {
            Apply(false, Constraints(), s => s > iCol ? s - 1 : s, e => e > iCol ? e - 1 : e);
            GridResizableModel.DeleteCol(iCol);
        }

        public void SplitCol(int iCol)
        {
            Apply(false, Constraints(), s => s > iCol ? s + 1 : s, e => e > iCol ? e + 1 : e);
            GridResizableModel.InsertCol(iCol + 1, GridResizableModel.IsColResizable(iCol));
        }

        public bool CanMergeCols(int iCol)
        {
            return iCol > 0 && iCol < ColCount && NoOverlap(Merge(false, iCol, Copies()));
        }

        public void MergeCols(int iCol)
        {
            Merge(false, iCol, Constraints());
            GridResizableModel.DeleteCol(iCol);
        }

        #endregion

        #region Helpers

        private List<DLGGridLayoutConstraint> Constraints()
        {
            return Container.Children.ConvertAll(w => w.LayoutConstraint);
        }

        private List<DLGGridLayoutConstraint> Copies()
        {
            return Container.Children.FindAll(w => w.WidgetType != null).ConvertAll(w => w.LayoutConstraint.Copy());
        }

        // moves the starts and ends (lines) of the constraints in one direction
        private static List<DLGGridLayoutConstraint> Apply(bool iRows, List<DLGGridLayoutConstraint> ioConstraints, Func<int, int> iStart, Func<int, int> iEnd)
        {
            foreach (DLGGridLayoutConstraint c in ioConstraints)
            {
                int start = iStart(iRows ? c.Row : c.Col);
                int end = iEnd(iRows ? c.Row + c.Height : c.Col + c.Width);
                if (iRows)
                {
                    c.Row = start;
                    c.Height = end - start;
                }
                else
                {
                    c.Col = start;
                    c.Width = end - start;
                }
            }
            return ioConstraints;
        }

        // removes line iLine: the rows (columns) on both sides become one
        private static List<DLGGridLayoutConstraint> Merge(bool iRows, int iLine, List<DLGGridLayoutConstraint> ioConstraints)
        {
            return Apply(iRows, ioConstraints, s => s < iLine ? s : s - 1, e => e <= iLine ? e : e - 1);
        }

        private bool IsUsed(bool iRows, int iIndex)
        {
            return Container.Children.Exists(w => w.WidgetType != null && (iRows
                ? w.LayoutConstraint.Row <= iIndex && iIndex < w.LayoutConstraint.Row + w.LayoutConstraint.Height
                : w.LayoutConstraint.Col <= iIndex && iIndex < w.LayoutConstraint.Col + w.LayoutConstraint.Width));
        }

        private static bool NoOverlap(List<DLGGridLayoutConstraint> iConstraints)
        {
            for (int i = 0; i < iConstraints.Count; i++)
            {
                for (int j = i + 1; j < iConstraints.Count; j++)
                {
                    if (iConstraints[i].Intersects(iConstraints[j]))
                        return false;
                }
            }
            return true;
        }

        #endregion
    }
}
