using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.PropertiesEditor
{
    /// <summary>
    /// The types definition tab (a full licence document): a view of the model that defines the types.
    /// </summary>
    internal class DLGTypeEditor : VSDIExtensionDesignController, VSDIExtensionController
    {
        private DLGDialogModel _dialogModel;
        private PropertyGrid _view;

        public DLGTypeEditor(VSDIEngineServiceProvider iServiceProvider, DLGDialogModel iDialogModel)
        {
            _dialogModel = iDialogModel;
            _view = new PropertyGrid();
            _view.Dock = DockStyle.Fill;
            Load();
        }

        /// <summary>
        /// Shows the model's types definition again (after a reload).
        /// </summary>
        public void Load()
        {
            _view.SelectedObject = _dialogModel;
        }

        #region VSDIExtensionDesignController Members

        public string Name
        {
            get { return "Types Definition"; }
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
