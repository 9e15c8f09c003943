/*
 * Registers the dialog designer with the engine and supplies its name, XML node id and icon. New
 * content comes from a fresh dialog model with no owning document, built for the requested
 * document type and saved to a model object. Existing content opens through a new
 * DLGDialogDocument and its OpenDocument. InitExtension passes the provider to
 * DLGDialogModel.InitDataModel; the document constructor throws if
 * DLGDialogModel.DialogDesignerData is still null.
 */
using System.Drawing;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    using System;
    using com.quavanex.alsavel.codegen.Dialog.Designer.Wizard;
    using com.quavanex.alsavel.codegen.Dialog.Interfaces;
    using com.quavanex.alsavel.codegen.Dialog.Model;
    using com.quavanex.alsavel.codegen.Dialog.Model.Persistence;
    using com.quavanex.alsavel.codegen.Infra.Interfaces.ComponentModel;

    public class DLGDialogFactory : VSDIExtensionFactory, VSDIExtensionFactory2
    {
        #region VSDIExtensionFactory implementation

        public string ExtensionName
        {
            get { return "Dialog Designer"; }
        }

        public string GetXMLNodeId()
        {
            return "DialogDesigner";
        }

        /// <summary>
        /// Default new document: a designed widget based on "CATDlgDialog" with resource handling
        /// on; the stand-alone variant below differs only in leaving resources off.
        /// </summary>
        public VSDModelObject CreateNewInstance(VSDIEngineDocumentInfo iDocumentInfo)
        {
            DLGDocumentCreationData documentType = new DLGDocumentCreationData(DLGDocumentType.DesignedWidget, "CATDlgDialog");
            documentType.HandleResources = true;
            documentType.ModuleResources = "";
            return CreateNewInstance(iDocumentInfo, documentType);
        }

        public VSDModelObject CreateNewInstanceForStandAloneApp(VSDIEngineDocumentInfo iDocumentInfo)
        {
            DLGDocumentCreationData documentType = new DLGDocumentCreationData(DLGDocumentType.DesignedWidget, "CATDlgDialog");
            documentType.HandleResources = false;
            documentType.ModuleResources = "";
            return CreateNewInstance(iDocumentInfo, documentType);
        }

        /// <summary>
        /// Exceptions from OpenDocument, such as license refusals, propagate and no document is
        /// returned.
        /// </summary>
        public VSDIExtensionDocument OpenInstance(VSDModelObject ioNode,
                                                  VSDIEngineServiceProvider iServiceProvider)
        {
            DLGDialogDocument dialogDocument = new DLGDialogDocument(this, iServiceProvider);

            dialogDocument.OpenDocument(ioNode);
            return dialogDocument;
        }
        public System.Drawing.Image Icon
        {
            get { return VSDGlobalResourceHandler.GetImage("AlsaVelIDDIcon.png"); }
        }

        public void InitExtension(VSDIEngineServiceProvider iServiceProvider)
        {
            DLGDialogModel.InitDataModel(iServiceProvider);
        }

        public void ReleaseExtension()
        {
        }
        #endregion

        #region implementation du VSDIExtensionFactory2

        /// <summary>
        /// Returns null unless iDocumentType is exactly DLGDocumentCreationData (a subclass is also
        /// rejected) or the document type is unknown.
        /// </summary>
        public VSDModelObject CreateNewInstance(VSDIEngineDocumentInfo iDocumentInfo, object iDocumentType)
        {
            if (iDocumentType.GetType() != typeof(DLGDocumentCreationData))
            {
                return null;
            }

            DLGDocumentCreationData creationData = (DLGDocumentCreationData)iDocumentType;
            // The model has no owning document; it exists only to be saved into the returned node.
            DLGDialogModel dialogModel = new DLGDialogModel(null);
            // The root widget is named "Dialog1" unless FileTitle is a valid instance name. For
            // example, a valid title "MyPanel" names the widget MyPanel. Any exception while
            // reading the title keeps the default.
            string widgetName = "Dialog1";
            try
            {
                string filename = iDocumentInfo.FileTitle;
                if (DLGWidgetNaming.IsValidInstanceName(filename))
                    widgetName = filename;
            }
            catch (Exception)
            {
                // No filename we do nothing
            }

            // Each document type sets its Has* flag before InitiateData; only designed and wrapped
            // widgets get a widget created.
            if (creationData.DocumentType == DLGDocumentType.DesignedWidget)
            {
                dialogModel.HasDesign = true;
                dialogModel.InitiateData();
                dialogModel.CreateRootWidget(creationData.DesignBaseClass, widgetName);
            }
            else if (creationData.DocumentType == DLGDocumentType.WrappedWidget)
            {
                dialogModel.HasWidgetDefinition = true;
                dialogModel.InitiateData();
                dialogModel.CreateWrappedWidget(widgetName);
            }
            else if (creationData.DocumentType == DLGDocumentType.TypeDefinition)
            {
                dialogModel.HasTypesDefinition = true;
                dialogModel.InitiateData();
            }
            else
            {
                return null;
            }

            // A VSDErrorException during resource creation does not stop creation: resources are
            // switched off in the file info, two error messages are shown and the model is still
            // saved. Other exceptions, including a failed cast of iDocumentInfo to
            // VSDIEngineV5WorkspaceInfo, propagate.
            if (creationData.HandleResources)
            {
                try
                {
                    dialogModel.ResourceFilesController.CreateResourceHandling(iDocumentInfo, (VSDIEngineV5WorkspaceInfo)iDocumentInfo, creationData.ModuleResources);
                    // We force the generation of the nlslist member between two different namespaces
                    // VSDIExtensionResource does not know VSDIExtensionDocument
                    dialogModel.ResourceFilesController.ForceSaveResources();
                }
                catch (VSDErrorException error)
                {
                    // We disable resources generation after generation error
                    dialogModel.DialogFileInfo.HandleResources = false;
                    VSDMessaging.ShowErrorMessage(error.Message);
                    VSDMessaging.ShowNLSErrorMessage("IDDDesignerMsg", "ResourceGenOnCreationError");
                }
            }

            return DLGModelPersistence.Save(dialogModel);
        }

        /// <summary>
        /// A wizard is offered only under a full license; otherwise null is returned.
        /// </summary>
        public VSDIExtensionWizard GetWizard(VSDIEngineServiceProvider iServiceProvider)
        {
            VSDICustoSwitcherService custoSwitcher = iServiceProvider.GetVSDService(typeof(VSDICustoSwitcherService)) as VSDICustoSwitcherService;
            if (custoSwitcher.GetAuthorizationLevelSwitcher() != VSDAddinAuthorizationLevel.FullLicense)
                return null;
            return new DLGDialogWizard(DLGDialogModel.DialogDesignerData, iServiceProvider);
        }

        #endregion
    }
}
