using System;
using System.IO;
using System.Reflection;
using System.Xml;
using com.quavanex.alsavel.codegen.Dialog.Designer;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The model of a dialog document: its design (widget tree), file infos, resources and callbacks.
    /// </summary>
    public class DLGDialogModel : IDisposable
    {
        private static DLGDialogDesignerData _dialogDesignerData = null;

        private DLGDialogDocument _document;
        private bool _hasDesign = false;
        private bool _hasWidgetDefinition = false;
        private bool _hasTypesDefinition = false;
        private bool _embeddedIDDModel = false;
        private DLGLoadingOptions _loadingOptions = new DLGLoadingOptions();
        private DLGDialogFileInfo _dialogFileInfo = null;
        private DLGDesignModel _designModel = null;
        private DLGResourceController _resourceController = null;
        private DLGResourceFilesController _resourceFilesController = null;
        private DLGCallbackController _callbackController = null;
        private string _definitionClassName = null;

        #region Descriptive model

        public static DLGDialogDesignerData DialogDesignerData
        {
            get { return _dialogDesignerData; }
        }

        /// <summary>
        /// Loads the component descriptions (embedded DLGComponents.xml) once for every document.
        /// </summary>
        public static void InitDataModel(VSDIEngineServiceProvider iServiceProvider)
        {
            string[] concatenation = new string[0];
            if (iServiceProvider != null)
            {
                VSDIEngineV5WorkspaceInfo workspaceInfo = iServiceProvider.GetVSDService(typeof(VSDIEngineV5WorkspaceInfo)) as VSDIEngineV5WorkspaceInfo;
                if (workspaceInfo != null && workspaceInfo.Concatenation != null)
                    concatenation = workspaceInfo.Concatenation;
            }

            XmlDocument description = new XmlDocument();
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DLGComponents.xml"))
            {
                description.Load(stream);
            }
            _dialogDesignerData = new DLGDialogDesignerData(new DLGDescriptiveModel(description, concatenation));
        }

        public DLGDescriptiveModel DescriptiveModel
        {
            get { return _dialogDesignerData.DescriptiveModel; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// iDocument: the document that the model updates are handed on to, null for a model without document.
        /// </summary>
        public DLGDialogModel(DLGDialogDocument iDocument)
        {
            _document = iDocument;
            _resourceController = new DLGResourceController(this);
            _resourceFilesController = new DLGResourceFilesController(this, iDocument);
        }

        /// <summary>
        /// Creates the parts of the model that its flags (HasDesign...) ask for.
        /// </summary>
        public void InitiateData()
        {
            _dialogFileInfo = new DLGDialogFileInfo();
            if (_hasDesign)
            {
                _designModel = new DLGDesignModel(this);
                _callbackController = new DLGCallbackController(this);
            }
        }

        public void CreateRootWidget(string iBaseClass, string iName)
        {
            DLGWidget root = DLGWidgetFactory.CreateWidget(iBaseClass, this, false);
            root.Name = iName;
            _designModel.RootWidget = root;
        }

        /// <summary>
        /// A wrapped widget document (full licence) defines the class iName and has no design.
        /// </summary>
        public void CreateWrappedWidget(string iName)
        {
            _definitionClassName = iName;
        }

        /// <summary>
        /// The design (an external view) is exported as the widget definition of the class iClassName:
        /// HasWidgetDefinition, set by the caller, saves the design as that definition.
        /// </summary>
        public void CreateFullyDesignedExport(string iClassName)
        {
            _definitionClassName = iClassName;
        }

        #endregion

        #region Properties

        public bool HasDesign
        {
            get { return _hasDesign; }
            set { _hasDesign = value; }
        }

        public bool HasWidgetDefinition
        {
            get { return _hasWidgetDefinition; }
            set { _hasWidgetDefinition = value; }
        }

        public bool HasTypesDefinition
        {
            get { return _hasTypesDefinition; }
            set { _hasTypesDefinition = value; }
        }

        /// <summary>
        /// True when the host editor keeps the IDD model inside the code.
        /// </summary>
        public bool EmbeddedIDDModel
        {
            get { return _embeddedIDDModel; }
            set { _embeddedIDDModel = value; }
        }

        public DLGLoadingOptions LoadingOptions
        {
            get { return _loadingOptions; }
        }

        public DLGDialogFileInfo DialogFileInfo
        {
            get { return _dialogFileInfo; }
        }

        public DLGDesignModel DesignModel
        {
            get { return _designModel; }
        }

        /// <summary>
        /// The name of the designed class: the root widget's name, or the class a document without design defines.
        /// </summary>
        public string ClassName
        {
            get
            {
                if (_designModel == null || _designModel.RootWidget == null)
                    return _definitionClassName;
                return _designModel.RootWidget.Name;
            }
        }

        public DLGResourceController ResourceController
        {
            get { return _resourceController; }
        }

        public DLGResourceFilesController ResourceFilesController
        {
            get { return _resourceFilesController; }
        }

        public DLGCallbackController CallbackController
        {
            get { return _callbackController; }
        }

        #endregion

        #region Updates

        public void BeginUpdate()
        {
            if (_document != null)
                _document.BeginUpdate();
        }

        public void EndUpdate()
        {
            if (_document != null)
                _document.EndUpdate();
        }

        public void CancelUpdate()
        {
            if (_document != null)
                _document.CancelUpdate();
        }

        /// <summary>
        /// Empties the model before a reload, keeping its objects.
        /// </summary>
        public void Clear()
        {
            if (_designModel != null)
                _designModel.Clear();
        }

        public void Dispose()
        {
            if (_resourceFilesController != null)
                _resourceFilesController.Dispose();
        }

        #endregion
    }
}
