using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A knowledgeware parameter frame (CATKweParamFrame), drawn as an editor, a spinner or a combo.
    /// </summary>
    public class DLGCkeParamFrame : DLGWidget
    {
        private DLGCkeParamFrameRendering _rendering = DLGCkeParamFrameRendering.DLGEditor;

        [Category("Style")]
        public DLGCkeParamFrameRendering Rendering
        {
            get { return _rendering; }
            set { _rendering = value; }
        }

        public override bool CreateAttachedToRight
        {
            get { return true; }
        }

        protected override Size ComputeSize()
        {
            return new Size(120, 22);
        }
    }
}
