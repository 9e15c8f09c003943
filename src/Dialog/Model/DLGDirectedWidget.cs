using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A widget laid along a direction (scroll bars, sliders, separators): a new one stretches along it.
    /// </summary>
    public abstract class DLGDirectedWidget : DLGWidget
    {
        private DLGDirectionHV _direction = DLGDirectionHV.DLGHorizontalDirection;
        private Size _horizontalSize;

        /// <summary>
        /// iHorizontalSize: the size of the horizontal widget, turned for the vertical one.
        /// </summary>
        protected DLGDirectedWidget(Size iHorizontalSize)
        {
            _horizontalSize = iHorizontalSize;
        }

        [Category("Style")]
        public DLGDirectionHV Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public override bool CreateAttachedToRight
        {
            get { return _direction == DLGDirectionHV.DLGHorizontalDirection; }
        }

        public override bool CreateAttachedToBottom
        {
            get { return _direction != DLGDirectionHV.DLGHorizontalDirection; }
        }

        protected override Size ComputeSize()
        {
            return _direction == DLGDirectionHV.DLGHorizontalDirection ? _horizontalSize : new Size(_horizontalSize.Height, _horizontalSize.Width);
        }
    }
}
