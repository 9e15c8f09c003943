using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A slider (CATDlgSlider).
    /// </summary>
    public class DLGSlider : DLGWidget
    {
        private DLGDirectionHV _direction = DLGDirectionHV.DLGHorizontalDirection;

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
            return _direction == DLGDirectionHV.DLGHorizontalDirection ? new Size(100, 24) : new Size(24, 100);
        }
    }
}
