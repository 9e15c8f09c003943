using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.PropertiesEditor
{
    /// <summary>
    /// A tab of a full licence document showing a part of the model in a property grid.
    /// </summary>
    internal abstract class DLGPropertyGridTab : VSDIExtensionDesignController, VSDIExtensionController
    {
        protected DLGDialogModel _dialogModel;
        private PropertyGrid _view;

        protected DLGPropertyGridTab(DLGDialogModel iDialogModel)
        {
            _dialogModel = iDialogModel;
            _view = new PropertyGrid();
            _view.Dock = DockStyle.Fill;
            Load();
        }

        /// <summary>
        /// The part of the model the tab shows.
        /// </summary>
        protected abstract object ShownObject { get; }

        /// <summary>
        /// Shows the model's part again (after a reload).
        /// </summary>
        public void Load()
        {
            _view.SelectedObject = ShownObject;
        }

        #region VSDIExtensionDesignController Members

        public abstract string Name { get; }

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
