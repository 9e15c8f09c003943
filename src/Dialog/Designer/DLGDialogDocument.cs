/*
 * Hosts one dialog designer document for the editor engine. The constructor builds the dialog
 * model and the general design controller, and the editor controller's concrete type decides
 * whether the model is embedded. OpenDocument loads the model from a content node, checks license
 * rights and wires up the design and code views. Reload keeps the same model and controllers,
 * clears them and loads again after undoing or redoing resource changes. The document is also its
 * own service provider: it runs delegates on the design view's UI thread and wraps commands in
 * BeginUpdate/EndUpdate, so the editor hears of model changes only once _isLoaded is true.
 */
using System;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Dialog.Designer.Commands;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model.Persistence;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Interfaces.ComponentModel;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    public class DLGDialogDocument : VSDIExtensionDocument, VSDIEngineServiceProvider, DLGIMethodInvokeService, DLGIModelUpdater
    {
        private VSDIExtensionFactory _extensionDesc;
        private VSDIEngineServiceProvider _serviceProvider;
        private VSDIEngineDocumentHandler _documentHandler;
        /// <summary>
        /// Created only when the configuration enables code generation for a document with a design
        /// model; otherwise GetCodeImplementView and GetCodeHeaderView return null.
        /// </summary>
        private DLGCodeImplementController _codeImplementView;
        private DLGCodeHeaderController _codeHeaderView;
        /// <summary>
        /// Set only when the loaded model has a DesignModel, which is why Reload checks it for
        /// null.
        /// </summary>
        private DLGDesignController _designView;
        private DLGGeneralDesignController _generalView;
        private VSDIEngineEditorController _editorController;
        private DLGCommandExecutionService _commandExecutionService;
        private DLGDialogModel _dialogModel;
        /// <summary>
        /// True between BeginUpdate and EndUpdate or CancelUpdate; a second BeginUpdate while true
        /// throws.
        /// </summary>
        private bool _isUpdating = false;
        /// <summary>
        /// False for the whole of OpenDocument and Reload, so PerformAction ignores commands and
        /// EndUpdate skips notifying the editor while content is being loaded.
        /// </summary>
        private bool _isLoaded = false;

        #region VSDIExtension implementation

        internal DLGDialogDocument(VSDIExtensionFactory iExtensionFactory,
                                   VSDIEngineServiceProvider iServiceProvider)
        {
            _extensionDesc = iExtensionFactory;
            _serviceProvider = iServiceProvider;

            // The static designer data must exist before any document is built; without it
            // construction fails with an internal-error message.
            if (DLGDialogModel.DialogDesignerData == null)
                throw new VSDErrorException("IDDDesignerMsg", "InternalErrorInitIDD");
            _dialogModel = new DLGDialogModel(this);
            _generalView = new DLGGeneralDesignController(this);
            // With a null provider, no editor controller or close handler is attached.
            if (_serviceProvider != null)
            {
                // The concrete type name of the editor controller selects EmbeddedIDDModel below;
                // any other type leaves the model's default.
                _editorController = (VSDIEngineEditorController)_serviceProvider.GetVSDService(typeof(VSDIEngineEditorController));
                _documentHandler = _serviceProvider.GetVSDService(typeof(VSDIEngineDocumentHandler)) as VSDIEngineDocumentHandler;

                // On ecrit le IDDModel dans le code pour detecter les conflits
                if (_editorController.GetType().FullName.Equals("com.quavanex.alsavel.codegen.Infra.VSDEditorController"))
                    _dialogModel.EmbeddedIDDModel = false;
                else if (_editorController.GetType().FullName.Equals("DialogDesignerEditor.DLGEditorController"))
                    _dialogModel.EmbeddedIDDModel = true;
                if (_documentHandler != null)
                {
                    // When the host document closes, the handler below disposes the dialog model.
                    _documentHandler.Closed += new EventHandler(_documentHandler_Closed);
                }
            }
        }

        private void _documentHandler_Closed(object sender, EventArgs e)
        {
            //close the model and all his managers
            _dialogModel.Dispose();
        }

        /// <summary>
        /// Sets the model's Has* flags from the node, enforces license limits, loads the node into
        /// the model and then builds the views; a license failure throws before anything is loaded.
        /// </summary>
        internal void OpenDocument(VSDModelObject iNode)
        {
            _isLoaded = false;
            _dialogModel.LoadingOptions.IsReloading = false;
            VSDIMessaging failureHandler = (VSDIMessaging)_serviceProvider.GetVSDService(typeof(VSDIMessaging));
            VSDICustoSwitcherService custoSwitcher = _serviceProvider.GetVSDService(typeof(VSDICustoSwitcherService)) as VSDICustoSwitcherService;
            VSDAddinAuthorizationLevel levelSwitcher = custoSwitcher.GetAuthorizationLevelSwitcher();

            // The node has a design if its "HasDesign" attribute is "true" or it carries a
            // "Design" property; otherwise HasDesign keeps the model's default.
            if (iNode.GetAttribute("HasDesign") == "true")
            {
                _dialogModel.HasDesign = true;
            }
            else if (iNode.GetProperty("Design") != null)
            {
                _dialogModel.HasDesign = true;
            }

            // Widget-definition and type-definition documents can be opened only under a full
            // license.
            if (iNode.GetAttribute("HasWidgetDef") == "true")
            {
                if (levelSwitcher != VSDAddinAuthorizationLevel.FullLicense)
                {
                    throw new VSDErrorException("IDDDesignerMsg", "OpenWithRestrictedLicense");
                }
                _dialogModel.HasWidgetDefinition = true;
            }

            if (iNode.GetAttribute("HasTypeDef") == "true")
            {
                if (levelSwitcher != VSDAddinAuthorizationLevel.FullLicense)
                {
                    throw new VSDErrorException("IDDDesignerMsg", "OpenWithRestrictedLicense");
                }
                _dialogModel.HasTypesDefinition = true;
            }

            // A new command service is created for each open; GetVSDService hands it out.
            _commandExecutionService = new DLGCommandExecutionService(this, _generalView);
            // InitiateData runs after the Has* flags are set, the same order the factory's
            // CreateNewInstance uses.
            _dialogModel.InitiateData();
            DLGModelPersistence.Load(iNode, _dialogModel);

            //UIR data are loaded AFTER dialog model to optimize load processs
            _generalView.Initiate(_dialogModel);
            
            //in case DesignModel is null we don't have any design view (no dialog XX header)
            if (_dialogModel.DesignModel != null)
            {
                // Under a restricted license only a design whose root widget type is
                // "CATDlgDialog" may be opened.
                if (levelSwitcher != VSDAddinAuthorizationLevel.FullLicense)
                {
                    if (_dialogModel.DesignModel.RootWidget.Type != "CATDlgDialog")
                    {
                        throw new VSDErrorException("IDDDesignerMsg", "OpenWithRestrictedLicense");
                    }
                }
                _designView = _generalView.DesignController;
                // Falls back to a default configuration when the host provides none; its
                // UseCodeGeneration decides whether code views exist.
                DLGDialogConfiguration configuration = _serviceProvider.GetVSDService(typeof(DLGDialogConfiguration)) as DLGDialogConfiguration;
                if (configuration == null)
                {
                    configuration = new DLGDialogConfiguration();
                }
                if (configuration.UseCodeGeneration)
                {
                    _codeImplementView = new DLGCodeImplementController(_dialogModel);
                    _codeHeaderView = new DLGCodeHeaderController(_dialogModel);
                }
            }

            // Order of design loading matters
            if (_dialogModel.DesignModel != null)
            {
                // Design view is populated by loading
                _designView.Load();
                _designView.UpdateLayout();
            }
            // Set only at the end, so commands issued during loading are not performed.
            _isLoaded = true;
        }

        #endregion

        #region VSDIExtensionDocument implementation

        public VSDIExtensionFactory GetFactory()
        {
            return _extensionDesc;
        }

        public VSDIExtensionCodeController GetCodeImplementView()
        {
            return _codeImplementView;
        }

        public VSDIExtensionCodeController GetCodeHeaderView()
        {
            return _codeHeaderView;
        }

        public VSDIExtensionDesignController GetDesignView()
        {
            return _generalView;
        }

        public VSDViewType GetDefaultViewType()
        {
            return VSDViewType.Design;
        }
        #endregion

        #region VSDIExtensionEngineMethod implementation

        /// <summary>
        /// Reuses the existing model and controllers: the reload cause is recorded in the loading
        /// options, the model is cleared and filled from the new node, and each existing view
        /// reloads.
        /// </summary>
        public void Reload(VSDModelObject iContentNode, VSDReloadCause iReloadCause)
        {
            _isLoaded = false;

            _dialogModel.LoadingOptions.IsReloading = true;
            _dialogModel.LoadingOptions.ReloadCause = iReloadCause;
            // Selection is dropped before the widgets it could refer to are cleared.
            if (_designView != null)
                _designView.SelectedWidget = null;
            // We have to call undo/redo to rollback/replay the IDD command
            // without this call we get an error message at loading
            // because the resource file and the dlg file are not identical in the model
            if (_dialogModel.ResourceFilesController != null)
            {
                // Any other reload cause touches neither undo nor redo of the resource files.
                if (iReloadCause == VSDReloadCause.UndoChanged)
                    _dialogModel.ResourceFilesController.Undo();
                else if (iReloadCause == VSDReloadCause.RedoChanged)
                    _dialogModel.ResourceFilesController.Redo();
            }

            // Clear Model to empty
            // Don't delete objects for a document
            _dialogModel.Clear();
            DLGModelPersistence.Load(iContentNode, _dialogModel);
            // Order of design loading matters
            if (_designView != null)
            {
                _designView.Load();
                // Still needed even if done in design DocumentChanged event
                _designView.Refresh();
                // The callbacks list is rebuilt from the reloaded model and then redrawn.
                _generalView.CallbacksController.UpdateCallbacksList();
                _generalView.CallbacksController.Redraw();
            }
            // Widget-definition and type-definition views reload only if the general view has
            // them.
            if (_generalView.WidgetDefController != null)
            {
                _generalView.WidgetDefController.Load();
            }
            if (_generalView.TypesDefController != null)
            {
                _generalView.TypesDefController.Load();
            }

            _isLoaded = true;

        }

        #endregion
        public VSDModelObject Save()
        {
            return DLGModelPersistence.Save(_dialogModel);
        }

        /// <summary>
        /// Answers the method-invoke and model-updater interfaces with this document. It answers
        /// the command service with the one built by OpenDocument, which is null before the first
        /// open. Every other type goes to the host provider.
        /// </summary>
        public object GetVSDService(Type iServiceType)
        {
            // Service to access DLG dialog API
            if (iServiceType == typeof(DLGIMethodInvokeService))
            {
                return this;
            }

            // Service to notify the model update
            if (iServiceType == typeof(DLGIModelUpdater))
            {
                return this;
            }

            //return custom command execution service
            if (iServiceType == typeof(DLGICommandExecutionService))
            {
                return _commandExecutionService;
            }

            return _serviceProvider.GetVSDService(iServiceType);
        }

        #region Implementation du service "BeginInvoke"

        /// <summary>
        /// Control.Invoke runs the delegate synchronously on the thread that owns the design view
        /// control.
        /// </summary>
        public void Invoke(Delegate iMethod)
        {
            Control designSection = _generalView.GetDesignView();
            designSection.Invoke(iMethod);
        }

        public bool InvokeRequired
        {
            get
            {
                Control designSection = _generalView.GetDesignView();
                return designSection.InvokeRequired;
            }
        }

        #endregion

        #region Implementation du service "UpdateRequired"
        /// <summary>
        /// Null when there is no general view; otherwise the same control used for Invoke.
        /// </summary>
        public Control RootControl
        {
            get
            {
                if (_generalView == null)
                    return null;
                return _generalView.GetDesignView();
            }
        }
        /// <summary>
        /// Raised only from EndUpdate while loaded, with this as sender and null event args.
        /// </summary>
        public event EventHandler UpdatePerformed;
        #endregion

        #region implementation du service "Commande Inverse"
        /// <summary>
        /// Updates do not nest: BeginUpdate while one is open throws instead of counting.
        /// </summary>
        public void BeginUpdate()
        {
            if (_isUpdating)
                throw new InvalidOperationException("The model is already being updated.");
            _isUpdating = true;
        }

        public void EndUpdate()
        {
            if (!_isUpdating)
                throw new InvalidOperationException("The BeginUpdate has not been called.");

            // The flag is cleared before notifying, so IsUpdatingModel is already false when
            // OnModelChanged and UpdatePerformed run.
            _isUpdating = false;
            if (_isLoaded)
            {
                //On met a jour le code en fonction du modele
                _editorController.OnModelChanged(_generalView);
                if (UpdatePerformed != null)
                    UpdatePerformed(this, null);
            }
        }

        /// <summary>
        /// Closes the update bracket without notifying the editor or raising UpdatePerformed.
        /// </summary>
        public void CancelUpdate()
        {
            if (!_isUpdating)
                throw new InvalidOperationException("The BeginUpdate has not been called.");

            _isUpdating = false;
        }

        /// <summary>
        /// Does nothing until the document is loaded. Otherwise it runs the command inside an
        /// update bracket. If Do throws, the bracket is cancelled and the exception rethrown. The
        /// editor is notified only when the command reports ModelChanged; a command that changes
        /// nothing ends in CancelUpdate with no refresh. Calling this during another update throws
        /// from BeginUpdate.
        /// </summary>
        public void PerformAction(VSDICommand iAction)
        {
            if (_isLoaded)
            {
                BeginUpdate();

                try
                {
                    iAction.Do();
                }
                catch (Exception ex)
                {
                    CancelUpdate();
                    throw ex;
                }

                if (iAction.ModelChanged)
                {
                    EndUpdate();
                }
                else
                {
                    CancelUpdate();
                }
            }
        }
        public bool IsUpdatingModel
        {
            get
            {
                return _isUpdating;
            }
        }
        #endregion
    }
}
