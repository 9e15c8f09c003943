using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A scroll bar (CATDlgScrollBar).
    /// </summary>
    public class DLGScrollBar : DLGDirectedWidget
    {
        public DLGScrollBar() : base(new Size(100, 17))
        {
        }
    }
}
