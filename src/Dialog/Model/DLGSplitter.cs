using System.ComponentModel;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A splitter (CATDlgSplitter): two widgets on both sides of a bar, side by side when its alignment is vertical.
    /// </summary>
    public class DLGSplitter : DLGLayoutContainer
    {
        private DLGDirectionHV _alignmentDirection = DLGDirectionHV.VERTICAL;

        [Category("Style")]
        public DLGDirectionHV AlignmentDirection
        {
            get { return _alignmentDirection; }
            set { _alignmentDirection = value; }
        }

        public override bool CanAddChild(DLGWidget iChild, out string oReason)
        {
            if (!base.CanAddChild(iChild, out oReason))
                return false;
            int count = 0;
            foreach (DLGWidget child in Children)
            {
                if (child.WidgetType != null)
                    count++;
            }
            if (count >= 2)
            {
                oReason = "A splitter holds two widgets only.";
                return false;
            }
            return true;
        }
    }
}
