using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A separator (CATDlgSeparator).
    /// </summary>
    public class DLGSeparator : DLGWidget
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
            return _direction == DLGDirectionHV.DLGHorizontalDirection ? new Size(60, 10) : new Size(10, 60);
        }
    }
}
