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
            Apply(true, Constraints(), iRow - 1, iRow, 1);
            GridResizableModel.InsertRow(iRow);
        }

        public bool CanDeleteRow(int iRow)
        {
            return !IsUsed(true, iRow);
        }

        public void DeleteRow(int iRow)
        {
            Apply(true, Constraints(), iRow, iRow, -1);
            GridResizableModel.DeleteRow(iRow);
        }

        /// <summary>
        /// Cuts row iRow in two; its widgets take both.
        /// </summary>
        public void SplitRow(int iRow)
        {
            Apply(true, Constraints(), iRow, iRow, 1);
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
            Apply(false, Constraints(), iCol - 1, iCol, 1);
            GridResizableModel.InsertCol(iCol);
        }

        public bool CanDeleteCol(int iCol)
        {
            return !IsUsed(false, iCol);
        }

        public void DeleteCol(int iCol)
        {
            Apply(false, Constraints(), iCol, iCol, -1);
            GridResizableModel.DeleteCol(iCol);
        }

        public void SplitCol(int iCol)
        {
            Apply(false, Constraints(), iCol, iCol, 1);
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
            List<DLGGridLayoutConstraint> constraints = new List<DLGGridLayoutConstraint>();
            foreach (DLGWidget child in Container.Children)
                constraints.Add(child.LayoutConstraint);
            return constraints;
        }

        private List<DLGGridLayoutConstraint> Copies()
        {
            List<DLGGridLayoutConstraint> copies = new List<DLGGridLayoutConstraint>();
            foreach (DLGWidget child in Container.Children)
            {
                if (child.WidgetType != null)
                    copies.Add(child.LayoutConstraint.Copy());
            }
            return copies;
        }

        // moves by iDelta the starts (lines) after iStartsAfter and the ends after iEndsAfter of the constraints in one direction
        private static List<DLGGridLayoutConstraint> Apply(bool iRows, List<DLGGridLayoutConstraint> ioConstraints, int iStartsAfter, int iEndsAfter, int iDelta)
        {
            foreach (DLGGridLayoutConstraint c in ioConstraints)
            {
                int start = iRows ? c.Row : c.Col;
                int end = iRows ? c.Row + c.Height : c.Col + c.Width;
                if (start > iStartsAfter)
                    start += iDelta;
                if (end > iEndsAfter)
                    end += iDelta;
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
            return Apply(iRows, ioConstraints, iLine - 1, iLine, -1);
        }

        private bool IsUsed(bool iRows, int iIndex)
        {
            foreach (DLGWidget child in Container.Children)
            {
                DLGGridLayoutConstraint c = child.LayoutConstraint;
                int start = iRows ? c.Row : c.Col;
                int span = iRows ? c.Height : c.Width;
                if (child.WidgetType != null && start <= iIndex && iIndex < start + span)
                    return true;
            }
            return false;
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
