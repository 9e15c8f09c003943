/*
 * Models a frame container whose grid margins depend on whether its title is hidden.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A titled frame (CATDlgFrame) with its own grid.
    /// </summary>
    public class DLGFrame : DLGLayoutContainer
    {
        private bool _hideTitle = false;

        [Category("Style")]
        public bool HideTitle
        {
            get { return _hideTitle; }
            set { _hideTitle = value; }
        }

        internal override Padding Margins
        {
            // Hiding the title cuts the top margin from 17 to 10; the left, right and bottom
            // margins stay 7, 7 and 10.
            get { return new Padding(7, _hideTitle ? 10 : 17, 7, 10); }
        }
    }
}
