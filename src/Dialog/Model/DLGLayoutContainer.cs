using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A container laying its children on a grid (CATDlgContainer, and the base of the dialog, frames, splitters and tab pages).
    /// </summary>
    public class DLGLayoutContainer : DLGContainer
    {
        public DLGLayoutContainer() : base(true)
        {
        }

        [Browsable(false)]
        public override bool IsLayoutContainer
        {
            get { return true; }
        }

        [Browsable(false)]
        public DLGGridResizableModel GridModel
        {
            get { return LayoutManager.GridResizableModel; }
        }

        /// <summary>
        /// The room between the container's border and its grid.
        /// </summary>
        internal virtual Padding Margins
        {
            get { return Behavior == DLGBehaviorType.Container && !IsTabPage ? new Padding(3, 3, 20, 20) : new Padding(5); }
        }

        /// <summary>
        /// The size of the container when empty.
        /// </summary>
        internal virtual Size EmptySize
        {
            get { return IsTabPage ? new Size(100, 60) : new Size(60, 40); }
        }

        private bool IsTabPage
        {
            get { return ParentContainer is DLGTabContainer; }
        }

        internal override Rectangle GridBounds
        {
            get
            {
                Padding margins = Margins;
                return new Rectangle(margins.Left, margins.Top, DrawingPosition.Width - margins.Horizontal, DrawingPosition.Height - margins.Vertical);
            }
        }

        protected override Size ComputeSize()
        {
            Size grid = LayoutManager.Measure();
            Padding margins = Margins;
            return new Size(Math.Max(EmptySize.Width, grid.Width + margins.Horizontal), Math.Max(EmptySize.Height, grid.Height + margins.Vertical));
        }

        /// <summary>
        /// A container with resizable rows (columns) must stretch in its parent's grid: makes the parent's
        /// rows (columns) where it ends resizable, up to the root.
        /// </summary>
        public void UpdateResizableState()
        {
            DLGLayoutContainer parent = ParentContainer as DLGLayoutContainer;
            if (parent == null)
                return;
            DLGGridLayoutConstraint constraint = LayoutConstraint;
            for (int i = 0; i < LayoutManager.RowCount; i++)
            {
                if (GridModel.IsRowResizable(i))
                    parent.GridModel.SetResizableRow(constraint.Row + constraint.Height - 1, true);
            }
            for (int i = 0; i < LayoutManager.ColCount; i++)
            {
                if (GridModel.IsColResizable(i))
                    parent.GridModel.SetResizableCol(constraint.Col + constraint.Width - 1, true);
            }
            parent.UpdateResizableState();
        }
    }
}
