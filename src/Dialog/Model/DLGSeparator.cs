/*
 * Declares a directed widget, passing the base a size of 60 by 10.
 */
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A separator (CATDlgSeparator).
    /// </summary>
    public class DLGSeparator : DLGDirectedWidget
    {
        public DLGSeparator() : base(new Size(60, 10))
        {
        }
    }
}
