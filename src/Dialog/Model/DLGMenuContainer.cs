/*
 * Models a drop-down container that shows its children only while IsDown is set; otherwise it
 * occupies just its header box. When down, its full drawing area adds a content rectangle under
 * the header, sized from the layout manager's Measure in ComputeSize, so ContentPosition and
 * GridBounds are only as current as the last ComputeSize.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A container that drops its items down below itself when it is down (menus, icon boxes).
    /// </summary>
    public class DLGMenuContainer : DLGContainer
    {
        private bool _isDown = false;
        private Size _contentSize = Size.Empty;

        public DLGMenuContainer() : base(true)
        {
        }

        [Browsable(false)]
        public override bool IsMenuContainer
        {
            get { return true; }
        }

        public override bool CreateAttachedToRight
        {
            get { return false; }
        }

        public override bool CreateAttachedToBottom
        {
            get { return false; }
        }

        [Browsable(false)]
        public bool IsDown
        {
            get { return _isDown; }
            set { _isDown = value; }
        }

        [Browsable(false)]
        public override IEnumerable<DLGWidget> DisplayedChildren
        {
            // When up, it returns a new empty list, so Measure lays none of the children.
            get { return _isDown ? Children : new List<DLGWidget>(); }
        }

        /// <summary>
        /// The dropped down part, below the container.
        /// </summary>
        [Browsable(false)]
        public Rectangle ContentPosition
        {
            get
            {
                Rectangle position = DrawingPosition;
                // E.g. header 60 wide and content 100 by 40 give 104 by 44 at the header's
                // bottom-left; it is never narrower than the header.
                return new Rectangle(position.X, position.Bottom, System.Math.Max(position.Width, _contentSize.Width + 4), _contentSize.Height + 4);
            }
        }

        [Browsable(false)]
        public override Rectangle FullDrawingPosition
        {
            get { return _isDown ? Rectangle.Union(DrawingPosition, ContentPosition) : DrawingPosition; }
        }

        internal override Rectangle GridBounds
        {
            // Relative to the drawing position: 2 in from the left and 2 below the header, inside
            // the 4 added to the content rectangle.
            get { return new Rectangle(2, DrawingPosition.Height + 2, _contentSize.Width, _contentSize.Height); }
        }

        public override bool CanAddChild(DLGWidget iChild, out string oReason)
        {
            if (!base.CanAddChild(iChild, out oReason))
                return false;
            if (iChild.IsContainer)
            {
                oReason = "Only items can be placed in a menu.";
                return false;
            }
            return true;
        }

        protected override Size ComputeSize()
        {
            // The returned size covers the header only: the title width plus 10, at least 60 wide.
            _contentSize = LayoutManager.Measure();
            return new Size(System.Math.Max(60, TextWidth(Title) + 10), 22);
        }
    }
}
