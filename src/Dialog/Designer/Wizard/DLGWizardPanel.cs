/*
 * Builds a wizard page of four radio buttons, a single-selection list, a check box and a text box
 * at fixed positions, and exposes each control through a read-only property so the owner can read
 * the choices and hook its own handlers. The panel wires no events: filling the list to match the
 * chosen radio button is left to whoever calls ChangeListViewContent.
 */
using System.Drawing;
using System.Windows.Forms;

namespace com.quavanex.alsavel.codegen.Dialog.Designer.Wizard
{
    /// <summary>
    /// The new document wizard's page: the kind of document, its base class and its resources.
    /// </summary>
    internal class DLGWizardPanel : UserControl
    {
        /// <summary>
        /// The four radio buttons share this panel as parent, so Windows Forms keeps at most one of
        /// them checked.
        /// </summary>
        private RadioButton _designedWndBtn;
        private RadioButton _designedFrameBtn;
        private RadioButton _wrappedBtn;
        private RadioButton _typesBtn;
        private ListView _itemsListView;
        private CheckBox _useResourcesCb;
        private TextBox _useModuleResourcesTb;

        public DLGWizardPanel()
        {
            _designedWndBtn = new RadioButton();
            _designedWndBtn.Text = "Designed window";
            _designedWndBtn.Location = new Point(10, 10);
            _designedWndBtn.AutoSize = true;

            _designedFrameBtn = new RadioButton();
            _designedFrameBtn.Text = "Designed frame";
            _designedFrameBtn.Location = new Point(10, 35);
            _designedFrameBtn.AutoSize = true;

            _wrappedBtn = new RadioButton();
            _wrappedBtn.Text = "Wrapped widget";
            _wrappedBtn.Location = new Point(10, 60);
            _wrappedBtn.AutoSize = true;

            _typesBtn = new RadioButton();
            _typesBtn.Text = "Types definition";
            _typesBtn.Location = new Point(10, 85);
            _typesBtn.AutoSize = true;

            // View.List shows plain item texts; with MultiSelect off at most one base class is
            // selected, and HideSelection off keeps it highlighted when focus moves elsewhere.
            _itemsListView = new ListView();
            _itemsListView.View = View.List;
            _itemsListView.MultiSelect = false;
            _itemsListView.HideSelection = false;
            _itemsListView.Location = new Point(180, 10);
            _itemsListView.Size = new Size(200, 100);

            _useResourcesCb = new CheckBox();
            _useResourcesCb.Text = "Use CATNls/CATRsc resources";
            _useResourcesCb.Location = new Point(10, 120);
            _useResourcesCb.AutoSize = true;

            // Sits in the list's column beside the check box; nothing here ties its enabled state
            // to that check box.
            _useModuleResourcesTb = new TextBox();
            _useModuleResourcesTb.Location = new Point(180, 118);
            _useModuleResourcesTb.Size = new Size(200, 20);

            // Positions are absolute, so the order of this array does not affect layout.
            Controls.AddRange(new Control[] { _designedWndBtn, _designedFrameBtn, _wrappedBtn, _typesBtn,
                                              _itemsListView, _useResourcesCb, _useModuleResourcesTb });
        }

        public RadioButton DesignedWndBtn
        {
            get { return _designedWndBtn; }
        }

        public RadioButton DesignedFrameBtn
        {
            get { return _designedFrameBtn; }
        }

        public RadioButton WrappedBtn
        {
            get { return _wrappedBtn; }
        }

        public RadioButton TypesBtn
        {
            get { return _typesBtn; }
        }

        public ListView ItemsListView
        {
            get { return _itemsListView; }
        }

        public CheckBox UseResourcesCb
        {
            get { return _useResourcesCb; }
        }

        public TextBox UseModuleResourcesTb
        {
            get { return _useModuleResourcesTb; }
        }

        /// <summary>
        /// Shows these base classes in the list (none when null).
        /// </summary>
        public void ChangeListViewContent(string[] iItems)
        {
            // Clearing first makes each call replace rather than append, so null and an empty
            // array both leave the list empty.
            _itemsListView.Items.Clear();
            if (iItems != null)
            {
                foreach (string item in iItems)
                    _itemsListView.Items.Add(item);
            }
        }
    }
}
