// Stands in for the AlsaVel IDE: the window showing one document of the Dialog Designer extension,
// with the host's toolbox, properties window, Save/Undo/Redo and a code text window.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Dialog.Designer;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Interfaces.Windows;

namespace com.quavanex.alsavel.codegen.Infra.Host
{
    internal class HostForm : Form
    {
        private string _fileName;
        private string _extensionName;
        private VSDServiceProvider _services;
        private VSDDocumentHandler _documentHandler;
        private VSDEditorController _editorController;
        private VSDIExtensionDocument _document;
        private VSDToolboxWindow _toolbox = new VSDToolboxWindow();
        private VSDPropertiesWindow _properties = new VSDPropertiesWindow();
        private ToolStripMenuItem _undoItem;
        private ToolStripMenuItem _redoItem;
        private Form _codeWindow;
        private TextBox _codeText;
        private Dictionary<string, DateTime> _resourceTimes;

        public HostForm(string iFileName)
        {
            _fileName = iFileName;
            _services = new VSDServiceProvider(iFileName);
            _documentHandler = (VSDDocumentHandler)_services.GetVSDService(typeof(VSDIEngineDocumentHandler));
            _editorController = (VSDEditorController)_services.GetVSDService(typeof(VSDIEngineEditorController));

            VSDIExtensionFactory factory = new DLGDialogFactory();
            _extensionName = factory.ExtensionName;
            factory.InitExtension(_services);
            VSDModelObject node;
            if (File.Exists(iFileName))
                node = VSDModelObject.FromXml(File.ReadAllText(iFileName));
            else
                node = CreateNewInstance(factory);
            _document = factory.OpenInstance(node, _services);
            _documentHandler.Document = _document;
            _editorController.Start();

            VSDIExtensionDesignController designView = _document.GetDesignView();
            if (designView.GetToolboxUser() != null)
                _toolbox.SetToolboxUser(designView.GetToolboxUser());
            if (designView.GetPropertiesUser() != null)
                designView.GetPropertiesUser().SetChangeSelectionRcv(_properties);
            _properties.PropertyValueChanging += Properties_PropertyValueChanging;
            _documentHandler.StateChanged += delegate { UpdateState(); };
            _editorController.CodeViewShown += delegate { ShowCode(); };

            SplitContainer tools = new SplitContainer();
            tools.Dock = DockStyle.Fill;
            tools.Orientation = Orientation.Horizontal;
            _toolbox.Dock = DockStyle.Fill;
            _properties.Dock = DockStyle.Fill;
            tools.Panel1.Controls.Add(_toolbox);
            tools.Panel2.Controls.Add(_properties);
            SplitContainer main = new SplitContainer();
            main.Dock = DockStyle.Fill;
            main.Panel1.Controls.Add(tools);
            main.Panel2.Controls.Add(designView.GetDesignView());
            Controls.Add(main);

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("File");
            fileMenu.DropDownItems.Add(new ToolStripMenuItem("Save", null, delegate { Save(); }, Keys.Control | Keys.S));
            ToolStripMenuItem editMenu = new ToolStripMenuItem("Edit");
            _undoItem = new ToolStripMenuItem("Undo", null, delegate { _editorController.Undo(); }, Keys.Control | Keys.Z);
            _redoItem = new ToolStripMenuItem("Redo", null, delegate { _editorController.Redo(); }, Keys.Control | Keys.Y);
            editMenu.DropDownItems.Add(_undoItem);
            editMenu.DropDownItems.Add(_redoItem);
            menu.Items.Add(fileMenu);
            menu.Items.Add(editMenu);
            MainMenuStrip = menu;
            Controls.Add(menu);

            Size = new Size(1200, 850);
            main.SplitterDistance = 250;
            tools.SplitterDistance = 300;
            UpdateState();
            designView.Activated();
        }

        // As the IDE does: the factory's wizard first; the plain document when it answers none.
        private VSDModelObject CreateNewInstance(VSDIExtensionFactory iFactory)
        {
            VSDIEngineDocumentInfo info = (VSDIEngineDocumentInfo)_services.GetVSDService(typeof(VSDIEngineDocumentInfo));
            VSDIExtensionFactory2 factory2 = iFactory as VSDIExtensionFactory2;
            VSDIExtensionWizard wizard = factory2 == null ? null : factory2.GetWizard(_services);
            if (wizard == null)
                return iFactory.CreateNewInstance(info);
            Form dialog = new Form();
            Panel content = new Panel();
            content.Dock = DockStyle.Fill;
            wizard.GetWizardContent(content);
            Button finish = new Button();
            finish.Text = "Finish";
            finish.Dock = DockStyle.Bottom;
            finish.DialogResult = DialogResult.OK;
            dialog.Controls.Add(content);
            dialog.Controls.Add(finish);
            dialog.ShowDialog();
            return factory2.CreateNewInstance(info, wizard.FinishClicked());
        }

        private void Save()
        {
            _documentHandler.Save();
        }

        // Mono does not fire the menu items' shortcut keys: the form handles them
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.S))
                Save();
            else if (keyData == (Keys.Control | Keys.Z))
                _editorController.Undo();
            else if (keyData == (Keys.Control | Keys.Y))
                _editorController.Redo();
            else
                return base.ProcessCmdKey(ref msg, keyData);
            return true;
        }

        private void UpdateState()
        {
            Text = _extensionName + " - " + Path.GetFileName(_fileName) + (_documentHandler.IsSaved() ? "" : " *");
            _undoItem.Enabled = _editorController.CanUndo;
            _redoItem.Enabled = _editorController.CanRedo;
            if (_codeWindow != null && _codeWindow.Visible)
                ShowCode();
        }

        private void Properties_PropertyValueChanging(object iObject, string iPropertyName, object iOldValue, object iNewValue)
        {
            string widgetName = (string)TypeDescriptor.GetProperties(iObject)["Name"].GetValue(iObject);
            DLGICommandExecutionService service = (DLGICommandExecutionService)((VSDIEngineServiceProvider)_document).GetVSDService(typeof(DLGICommandExecutionService));
            service.ExecuteCommand(DLGCommandType.UserChangedPropertyValueCmd, new DLGUserChangedPropertyArgs(widgetName, iPropertyName, iOldValue, iNewValue));
            _properties.Refresh();
        }

        private void ShowCode()
        {
            if (_codeWindow == null || _codeWindow.IsDisposed)
            {
                _codeWindow = new Form();
                _codeWindow.Size = new Size(700, 600);
                _codeText = new TextBox();
                _codeText.Multiline = true;
                _codeText.ReadOnly = true;
                _codeText.ScrollBars = ScrollBars.Both;
                _codeText.WordWrap = false;
                _codeText.Font = new Font(FontFamily.GenericMonospace, 9f);
                _codeText.Dock = DockStyle.Fill;
                _codeWindow.Controls.Add(_codeText);
            }
            VSDIExtensionCodeController view = _editorController.ShownView;
            _codeWindow.Text = view.Name + " (" + view.Visibility + ")";
            _codeText.Text = _editorController.ShownCode.Replace("\r\n", "\n").Replace("\n", "\r\n");
            _codeWindow.Show(this);
            string member = _editorController.ShownMemberName;
            int position = string.IsNullOrEmpty(member) ? -1 : _codeText.Text.IndexOf(member + "("); // the member's definition
            if (position >= 0)
            {
                _codeText.Select(position, member.Length);
                _codeText.ScrollToCaret();
            }
            else
                _codeText.Select(0, 0);
        }

        // Resource files edited outside while the host was not the active window are handed to the document.
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            _resourceTimes = ResourceFileTimes();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (_resourceTimes == null)
                return;
            bool nlsChanged = false;
            bool rscChanged = false;
            foreach (KeyValuePair<string, DateTime> file in ResourceFileTimes())
            {
                DateTime before;
                if (_resourceTimes.TryGetValue(file.Key, out before) && before == file.Value)
                    continue;
                if (file.Key.EndsWith(".CATNls"))
                    nlsChanged = true;
                else
                    rscChanged = true;
            }
            _resourceTimes = null;
            DLGICommandExecutionService service = (DLGICommandExecutionService)((VSDIEngineServiceProvider)_document).GetVSDService(typeof(DLGICommandExecutionService));
            if (nlsChanged)
                service.ExecuteCommand(DLGCommandType.NlsFileChanged, null);
            if (rscChanged)
                service.ExecuteCommand(DLGCommandType.RscFileChanged, null);
        }

        private Dictionary<string, DateTime> ResourceFileTimes()
        {
            Dictionary<string, DateTime> times = new Dictionary<string, DateTime>();
            string folder = Path.GetDirectoryName(_fileName);
            foreach (string pattern in new string[] { "*.CATNls", "*.CATRsc" })
            {
                foreach (string file in Directory.GetFiles(folder, pattern, SearchOption.AllDirectories))
                    times[file] = File.GetLastWriteTimeUtc(file);
            }
            return times;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _documentHandler.Close();
            base.OnFormClosed(e);
        }
    }
}
