using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// An icon box (CATDlgIconBox): an icon button dropping its icon items down.
    /// </summary>
    public class DLGIconBox : DLGMenuContainer
    {
        protected override Size ComputeSize()
        {
            base.ComputeSize();
            return new Size(30, 22);
        }
    }
}
