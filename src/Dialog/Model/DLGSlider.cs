/*
 * Declares a directed widget, passing the base a size of 100 by 24.
 */
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A slider (CATDlgSlider).
    /// </summary>
    public class DLGSlider : DLGDirectedWidget
    {
        public DLGSlider() : base(new Size(100, 24))
        {
        }
    }
}
