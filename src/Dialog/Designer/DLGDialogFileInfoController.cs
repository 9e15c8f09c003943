/*
 * Supplies the "File infos" page as a design view. The constructor builds a DLGDialogFileInfoPanel
 * over the dialog model and docks it to fill its host, and GetDesignView returns that panel. The
 * controller also serves as its own command and properties user, with empty handlers, and offers
 * no toolbox.
 */
using System.ComponentModel;
using com.quavanex.alsavel.codegen.Dialog.Designer.Commands;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Interfaces.ComponentModel;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    using System.Windows.Forms;
    internal class DLGDialogFileInfoController : VSDIExtensionDesignController, VSDIExtensionController, VSDIExtensionPropertiesUser, VSDIExtensionCommandUser
    {
        private VSDIMessaging _failureHandler;
        private VSDIEngineServiceProvider _serviceProvider;
        private DLGDialogFileInfoPanel _fileInfoPanel;

        #region Constructeur
        public DLGDialogFileInfoController(VSDIEngineServiceProvider iServiceProvider,DLGDialogModel iDialogModel)
        {
            _serviceProvider = iServiceProvider;
            // The messaging service is fetched only when a provider is given; the panel is built
            // with the provider either way.
            if (_serviceProvider != null)
            {
                _failureHandler = (VSDIMessaging)_serviceProvider.GetVSDService(typeof(VSDIMessaging));
            }

            _fileInfoPanel = new DLGDialogFileInfoPanel(iServiceProvider, iDialogModel);
            _fileInfoPanel.Dock = DockStyle.Fill;
        }
        #endregion

        #region VSDIExtensionDetailedUI implementation

        public void Load()
        {
        }

        public Control GetDesignView()
        {
            return _fileInfoPanel;
        }

        public VSDIExtensionCommandUser GetCommandUser()
        {
            return this;
        }
        /// <summary>
        /// This page has no toolbox, so the engine gets null.
        /// </summary>
        public VSDIExtensionToolboxUser GetToolboxUser()
        {
            return null;
        }
        public VSDIExtensionPropertiesUser GetPropertiesUser()
        {
            return this;
        }

        #endregion

        #region implementation du VSDIExtensionPropertiesUser 

        public string Name {
            get { return "File infos"; }
        }
        public void Activated()
        {
        }

        /// <summary>
        /// Losing focus routes to Cancel, which has no effect here.
        /// </summary>
        public void LostFocus()
        {
            Cancel();
        }

        public void SelectionChanged(object iSelectedObject)
        {
        }

        public void Undo()
        {
        }
        public void Redo()
        {
        }

        public void SetChangeSelectionRcv(VSDIEnginePropertiesController iReceiver)
        {
        }

        public void PropertyDoubleClicked(object iSelectedObject, PropertyDescriptor iSelectedProperty)
        {
        }

        public void Cancel()
        {
        }

        #endregion
    }
}
