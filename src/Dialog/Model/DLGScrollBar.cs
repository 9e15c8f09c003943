using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A scroll bar (CATDlgScrollBar).
    /// </summary>
    public class DLGScrollBar : DLGWidget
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
            return _direction == DLGDirectionHV.DLGHorizontalDirection ? new Size(100, 17) : new Size(17, 100);
        }
    }
}
