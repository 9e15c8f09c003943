namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// Holds the texts (CATNls) and resources (CATRsc) of the dialog, keyed by widget path.
    /// </summary>
    public class DLGResourceController
    {
        private DLGDialogModel _dialogModel;
        private DLGResourceFile _nlsFileModel = new DLGResourceFile();
        private DLGResourceFile _rscFileModel = new DLGResourceFile();

        public DLGResourceController(DLGDialogModel iDialogModel)
        {
            _dialogModel = iDialogModel;
        }

        public bool HandleResources
        {
            get { return _dialogModel.DialogFileInfo != null && _dialogModel.DialogFileInfo.HandleResources; }
        }

        public DLGResourceFile NlsFileModel
        {
            get { return _nlsFileModel; }
        }

        public DLGResourceFile RscFileModel
        {
            get { return _rscFileModel; }
        }

        /// <summary>
        /// Path of a widget in the resource keys: the names from below the root down to the widget,
        /// separated by dots ("" for the root).
        /// </summary>
        public static string GetWidgetPath(DLGWidget iWidget)
        {
            if (iWidget == null || iWidget.ParentContainer == null)
                return "";
            string parentPath = GetWidgetPath(iWidget.ParentContainer);
            if (parentPath == "")
                return iWidget.Name;
            return parentPath + "." + iWidget.Name;
        }
    }
}
