/*
 * Holds the designed dialog's style and standard-button settings as plain properties, shown in the
 * property grid under the Style and Buttons categories. The setters only store their values and do
 * not check them against each other, so NoButtons and UseOKButton can both be true. The one
 * derived rule is HasBottomButtons, which decides how much room Margins reserves below the grid
 * for the bottom buttons. EmptySize gives the size of a dialog with nothing in its grid.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The designed dialog window (CATDlgDialog): a title bar, its grid, and the standard buttons at the bottom.
    /// </summary>
    public class DLGDialog : DLGLayoutContainer
    {
        /// <summary>
        /// Every flag starts false, so HasBottomButtons is true for a new dialog (NoButtons is
        /// false) and the bottom area is reserved.
        /// </summary>
        private bool _notResizable = false;
        private bool _titleBarHelpButton = false;
        private bool _noButtons = false;
        private bool _useOKButton = false;
        private bool _useApplyButton = false;
        private bool _useCancelButton = false;
        private bool _useCloseButton = false;
        private bool _useHelpButton = false;
        private bool _useOKApplyCloseButtons = false;
        private bool _useOKCancelPreviewButtons = false;
        /// <summary>
        /// Each title starts as the button's usual English label, and each button starts enabled.
        /// </summary>
        private string _okBtnTitle = "OK";
        private bool _okBtnEnabled = true;
        private string _applyBtnTitle = "Apply";
        private bool _applyBtnEnabled = true;
        private string _cancelBtnTitle = "Cancel";
        private bool _cancelBtnEnabled = true;
        /// <summary>
        /// The Close button has an enabled flag but no title property.
        /// </summary>
        private bool _closeBtnEnabled = true;
        private string _helpBtnTitle = "Help";
        private bool _helpBtnEnabled = true;
        private string _previewBtnTitle = "Preview";
        private bool _previewBtnEnabled = true;

        [Category("Style")]
        public bool NotResizable
        {
            get { return _notResizable; }
            set { _notResizable = value; }
        }

        [Category("Style")]
        public bool TitleBarHelpButton
        {
            get { return _titleBarHelpButton; }
            set { _titleBarHelpButton = value; }
        }

        /// <summary>
        /// When UseOKCancelPreviewButtons, UseOKApplyCloseButtons and UseCloseButton are all false,
        /// this is the only flag that removes the bottom button area.
        /// </summary>
        [Category("Buttons")]
        public bool NoButtons
        {
            get { return _noButtons; }
            set { _noButtons = value; }
        }

        /// <summary>
        /// This flag, like UseApplyButton, UseCancelButton and UseHelpButton, is not read by
        /// HasBottomButtons, so it does not change the margins.
        /// </summary>
        [Category("Buttons")]
        public bool UseOKButton
        {
            get { return _useOKButton; }
            set { _useOKButton = value; }
        }

        [Category("Buttons")]
        public bool UseApplyButton
        {
            get { return _useApplyButton; }
            set { _useApplyButton = value; }
        }

        [Category("Buttons")]
        public bool UseCancelButton
        {
            get { return _useCancelButton; }
            set { _useCancelButton = value; }
        }

        [Category("Buttons")]
        public bool UseCloseButton
        {
            get { return _useCloseButton; }
            set { _useCloseButton = value; }
        }

        [Category("Buttons")]
        public bool UseHelpButton
        {
            get { return _useHelpButton; }
            set { _useHelpButton = value; }
        }

        [Category("Buttons")]
        public bool UseOKApplyCloseButtons
        {
            get { return _useOKApplyCloseButtons; }
            set { _useOKApplyCloseButtons = value; }
        }

        [Category("Buttons")]
        public bool UseOKCancelPreviewButtons
        {
            get { return _useOKCancelPreviewButtons; }
            set { _useOKCancelPreviewButtons = value; }
        }

        [Category("Buttons")]
        public string OKBtnTitle
        {
            get { return _okBtnTitle; }
            set { _okBtnTitle = value; }
        }

        [Category("Buttons")]
        public bool OKBtnEnabled
        {
            get { return _okBtnEnabled; }
            set { _okBtnEnabled = value; }
        }

        [Category("Buttons")]
        public string ApplyBtnTitle
        {
            get { return _applyBtnTitle; }
            set { _applyBtnTitle = value; }
        }

        [Category("Buttons")]
        public bool ApplyBtnEnabled
        {
            get { return _applyBtnEnabled; }
            set { _applyBtnEnabled = value; }
        }

        [Category("Buttons")]
        public string CancelBtnTitle
        {
            get { return _cancelBtnTitle; }
            set { _cancelBtnTitle = value; }
        }

        [Category("Buttons")]
        public bool CancelBtnEnabled
        {
            get { return _cancelBtnEnabled; }
            set { _cancelBtnEnabled = value; }
        }

        [Category("Buttons")]
        public bool CloseBtnEnabled
        {
            get { return _closeBtnEnabled; }
            set { _closeBtnEnabled = value; }
        }

        [Category("Buttons")]
        public string HelpBtnTitle
        {
            get { return _helpBtnTitle; }
            set { _helpBtnTitle = value; }
        }

        [Category("Buttons")]
        public bool HelpBtnEnabled
        {
            get { return _helpBtnEnabled; }
            set { _helpBtnEnabled = value; }
        }

        [Category("Buttons")]
        public string PreviewBtnTitle
        {
            get { return _previewBtnTitle; }
            set { _previewBtnTitle = value; }
        }

        [Category("Buttons")]
        public bool PreviewBtnEnabled
        {
            get { return _previewBtnEnabled; }
            set { _previewBtnEnabled = value; }
        }

        // below the grid: the bottom buttons drawn by the dialog renderer (33 pixels above the bottom)
        private bool HasBottomButtons
        {
            // Cases: defaults give true; NoButtons alone gives false; NoButtons with
            // UseCloseButton gives true again.
            get { return _useOKCancelPreviewButtons || _useOKApplyCloseButtons || _useCloseButton || !_noButtons; }
        }

        internal override Padding Margins
        {
            // Padding takes left, top, right, bottom: 10 on each side, 35 at the top for the title
            // bar, and 45 or 10 at the bottom; with the defaults this is (10, 35, 10, 45).
            get { return new Padding(10, 35, 10, HasBottomButtons ? 45 : 10); }
        }

        internal override Size EmptySize
        {
            // A dialog whose grid is empty is given a fixed 250x120 size.
            get { return new Size(250, 120); }
        }
    }
}
