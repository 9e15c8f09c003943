using System.Collections.Generic;
using System.ComponentModel;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A widget holding other widgets.
    /// </summary>
    public class DLGContainer : DLGWidget
    {
        private List<DLGWidget> _children = new List<DLGWidget>();
        private DLGGridLayoutManager _gridLayoutManager = null;

        protected DLGContainer(bool iHasGrid)
        {
            if (iHasGrid)
                _gridLayoutManager = new DLGGridLayoutManager(this);
        }

        [Browsable(false)]
        public override bool IsContainer
        {
            get { return true; }
        }

        public override bool CreateAttachedToRight
        {
            get { return true; }
        }

        public override bool CreateAttachedToBottom
        {
            get { return true; }
        }

        [Browsable(false)]
        public List<DLGWidget> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// The children drawn now (a tab container shows only its active page).
        /// </summary>
        [Browsable(false)]
        public virtual IEnumerable<DLGWidget> DisplayedChildren
        {
            get { return _children; }
        }

        /// <summary>
        /// What places the children, null for a container that places them itself.
        /// </summary>
        [Browsable(false)]
        public DLGGridLayoutManager LayoutManager
        {
            get { return _gridLayoutManager; }
        }

        /// <summary>
        /// Where the grid goes, relative to the drawing position.
        /// </summary>
        internal virtual System.Drawing.Rectangle GridBounds
        {
            get { return new System.Drawing.Rectangle(System.Drawing.Point.Empty, DrawingPosition.Size); }
        }

        public void AddChild(DLGWidget iChild)
        {
            _children.Add(iChild);
            iChild.ParentContainer = this;
            if (DesignModel != null && iChild.WidgetType != null)
                DesignModel.AddWidget(iChild);
        }

        public void RemoveChild(DLGWidget iChild)
        {
            _children.Remove(iChild);
            iChild.ParentContainer = null;
            if (DesignModel != null && iChild.WidgetType != null)
                DesignModel.RemoveWidget(iChild);
        }

        /// <summary>
        /// Whether iChild may go into this container; oReason tells the user why not.
        /// </summary>
        public virtual bool CanAddChild(DLGWidget iChild, out string oReason)
        {
            oReason = null;
            if (iChild.Behavior == DLGBehaviorType.Dialog)
            {
                oReason = "A dialog cannot be placed in another widget.";
                return false;
            }
            if (iChild.WidgetType == DLGTabContainer.PageType)
            {
                oReason = "A tab page can only be placed in its tab container.";
                return false;
            }
            return true;
        }

        internal override void Arrange(System.Drawing.Rectangle iBounds, int iDepth)
        {
            base.Arrange(iBounds, iDepth);
            if (LayoutManager != null)
                LayoutManager.Arrange(iDepth + 1);
        }
    }
}
