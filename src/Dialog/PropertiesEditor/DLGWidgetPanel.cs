using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.PropertiesEditor
{
    /// <summary>
    /// The widget definition tab (a full licence document): a view of the designed widget the document exports.
    /// </summary>
    internal class DLGWidgetPanel : VSDIExtensionDesignController, VSDIExtensionController
    {
        private DLGDialogModel _dialogModel;
        private PropertyGrid _view;

        public DLGWidgetPanel(VSDIEngineServiceProvider iServiceProvider, DLGDialogModel iDialogModel)
        {
            _dialogModel = iDialogModel;
            _view = new PropertyGrid();
            _view.Dock = DockStyle.Fill;
            Load();
        }

        /// <summary>
        /// Shows the model's widget definition again (after a reload).
        /// </summary>
        public void Load()
        {
            _view.SelectedObject = _dialogModel.DesignModel == null ? null : _dialogModel.DesignModel.RootWidget;
        }

        #region VSDIExtensionDesignController Members

        public string Name
        {
            get { return "Widget Definition"; }
        }

        public Control GetDesignView()
        {
            return _view;
        }

        public VSDIExtensionPropertiesUser GetPropertiesUser()
        {
            return null;
        }

        public VSDIExtensionToolboxUser GetToolboxUser()
        {
            return null;
        }

        public VSDIExtensionCommandUser GetCommandUser()
        {
            return null;
        }

        public void Activated()
        {
        }

        public void LostFocus()
        {
        }

        #endregion
    }
}
