using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A widget of a wrapped (knowledgeware parameter) component, drawn by its icon when it has one.
    /// </summary>
    public class DLGWrappedWidget : DLGWidget
    {
        private Image _icon = null;

        [Browsable(false)]
        public Image Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        protected override Size ComputeSize()
        {
            return _icon != null ? _icon.Size : base.ComputeSize();
        }
    }
}
