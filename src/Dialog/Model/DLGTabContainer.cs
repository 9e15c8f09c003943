using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A tab container (CATDlgTabContainer): its children are its pages, one shown at a time below a row of tabs
    /// ending with the "New page" tab (as DLGTabContainerRenderer draws them).
    /// </summary>
    public class DLGTabContainer : DLGContainer
    {
        // size of a tab, and height of the row of tabs
        private const int _tabWidth = 50;
        private const int _tabsHeight = 30;

        // the component of the pages
        internal const string PageType = "CATDlgTabPage";

        private DLGWidget _activePage = null;

        public DLGTabContainer() : base(false)
        {
        }

        /// <summary>
        /// The page shown (the first one when none was chosen).
        /// </summary>
        [Browsable(false)]
        public DLGWidget ActivePage
        {
            get
            {
                if (_activePage != null && Children.Contains(_activePage))
                    return _activePage;
                return Children.Count > 0 ? Children[0] : null;
            }
            set { _activePage = value; }
        }

        [Browsable(false)]
        public override IEnumerable<DLGWidget> DisplayedChildren
        {
            get
            {
                List<DLGWidget> pages = new List<DLGWidget>();
                if (ActivePage != null)
                    pages.Add(ActivePage);
                return pages;
            }
        }

        public override bool CanAddChild(DLGWidget iChild, out string oReason)
        {
            oReason = null;
            if (iChild.WidgetType != PageType)
            {
                oReason = "A tab container holds tab pages only.";
                return false;
            }
            return true;
        }

        #region Pages

        /// <summary>
        /// Adds a new page and shows it.
        /// </summary>
        public void AddPage()
        {
            DLGDialogModel dialogModel = DesignModel == null ? null : DesignModel.DialogModel;
            DLGWidget page = DLGWidgetFactory.CreateWidget(PageType, dialogModel, true);
            page.OnCreate();
            AddChild(page);
            _activePage = page;
        }

        /// <summary>
        /// Whether iPosition is on a tab, the "New page" one included.
        /// </summary>
        public bool IsSelectPage(Point iPosition)
        {
            int index = TabIndex(iPosition);
            return index >= 0 && index <= Children.Count;
        }

        public bool IsSelectPageNoCreation(Point iPosition)
        {
            int index = TabIndex(iPosition);
            return index >= 0 && index < Children.Count;
        }

        /// <summary>
        /// Shows the page of the tab under iPosition; the "New page" tab adds a page.
        /// </summary>
        public void SelectTabPage(Point iPosition)
        {
            int index = TabIndex(iPosition);
            if (index == Children.Count)
            {
                // a new page is an edit of the dialog: recorded (undoable, document marked)
                DesignModel.DialogModel.BeginUpdate();
                AddPage();
                DesignModel.DialogModel.EndUpdate();
            }
            else
                SelectTabPageNoCreation(iPosition);
        }

        public void SelectTabPageNoCreation(Point iPosition)
        {
            int index = TabIndex(iPosition);
            if (index >= 0 && index < Children.Count)
                _activePage = Children[index];
        }

        /// <summary>
        /// The index of the page whose tab is at (or nearest to) iPosition's abscissa.
        /// </summary>
        public int GetSelectedPage(Point iPosition)
        {
            int index = (iPosition.X - DrawingPosition.X) / _tabWidth;
            return Math.Max(0, Math.Min(index, Children.Count - 1));
        }

        public void MovePage(int iFrom, int iTo)
        {
            DLGWidget page = Children[iFrom];
            Children.RemoveAt(iFrom);
            Children.Insert(iTo, page);
        }

        // the tab under iPosition, -1 when none
        private int TabIndex(Point iPosition)
        {
            Rectangle position = DrawingPosition;
            if (iPosition.X < position.X || iPosition.Y < position.Y || iPosition.Y >= position.Y + _tabsHeight)
                return -1;
            return (iPosition.X - position.X) / _tabWidth;
        }

        #endregion

        #region Layout

        protected override Size ComputeSize()
        {
            Size size = new Size(_tabWidth * (Children.Count + 1), 0);
            foreach (DLGWidget page in Children)
            {
                Size pageSize = page.Measure();
                size.Width = Math.Max(size.Width, pageSize.Width);
                size.Height = Math.Max(size.Height, pageSize.Height);
            }
            size.Height += _tabsHeight;
            return size;
        }

        internal override void Arrange(Rectangle iBounds, int iDepth)
        {
            base.Arrange(iBounds, iDepth);
            foreach (DLGWidget page in Children)
                page.Arrange(new Rectangle(iBounds.X, iBounds.Y + _tabsHeight, iBounds.Width, iBounds.Height - _tabsHeight), iDepth + 1);
        }

        #endregion
    }
}
