/*
 * Keeps the dialog's text and resource files on disk in step with the two file models held by the
 * dialog's resource controller. Model changes reach disk through the document's UpdatePerformed
 * event, which also snapshots both models as text for Undo/Redo. Opening or reloading reads the
 * files back and pushes their values into the widgets' properties. A file that fails to read or
 * write gets a lock reason, and no write touches it until Activated manages to read it again.
 * Writes are skipped when the serialized text and the path both match what was last read or
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using com.quavanex.alsavel.codegen.Dialog.Designer;
using com.quavanex.alsavel.codegen.Dialog.Resources;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// Keeps the dialog's `ClassName.CATNls` and `ClassName.CATRsc` files in
    /// `WorkspacePath/FrameworkName/ResourcePathUsed/resources/msgcatalog` in step with the model:
    /// written on each model change, read back on open and on reload, followed by undo/redo,
    /// locked while a file can't be read or written.
    /// </summary>
    public class DLGResourceFilesController
    {
        private const string _defaultResourcePath = "CNext";

        private DLGDialogModel _dialogModel;
        private DLGDialogDocument _document;
        private VSDIEngineV5WorkspaceInfo _workspaceInfo;
        /// <summary>
        /// Null or empty directories given to StartHandling, ActivateResourceHandling or Load fall
        /// back to this default.
        /// </summary>
        private string _resourcePath = _defaultResourcePath;

        // per file type (Nls, Rsc): content last read from or written to disk, and why the file is locked
        private string[] _syncedTexts = new string[2];
        /// <summary>
        /// Indexed by (int)DLGResourceFileType, like _syncedTexts and _lockReasons; WriteFile
        /// compares against both to decide whether disk is already current.
        /// </summary>
        private string[] _syncedPaths = new string[2];
        /// <summary>
        /// Null means the file is usable; a non-null entry is the message that LockReason shows and
        /// that blocks WriteFile.
        /// </summary>
        private string[] _lockReasons = new string[2];

        // contents of both files at each model change, followed by Undo/Redo
        private List<string[]> _history = new List<string[]>();
        /// <summary>
        /// Position of the current state in _history; Undo stops at 0 and Redo stops at
        /// _history.Count - 1.
        /// </summary>
        private int _historyIndex;

        public DLGResourceFilesController(DLGDialogModel iDialogModel, DLGDialogDocument iDocument)
        {
            _dialogModel = iDialogModel;
            _document = iDocument;
            // Dispose removes this handler again; the new delegate matches because delegate
            // equality compares target and method.
            if (_document != null)
                _document.UpdatePerformed += new EventHandler(_document_UpdatePerformed);
            // Seed entry, so the first update lands at index 1 and can be undone;
            // CreateResourceHandling and a first Load replace it through ResetHistory.
            _history.Add(new string[] { "", "" });
        }

        public void Dispose()
        {
            if (_document != null)
                _document.UpdatePerformed -= new EventHandler(_document_UpdatePerformed);
        }

        #region Properties

        public VSDIEngineV5WorkspaceInfo WorkspaceInfo
        {
            get
            {
                // Looked up lazily from the document and cached once found; while the service is
                // missing, the lookup is retried on each access.
                if (_workspaceInfo == null && _document != null)
                    _workspaceInfo = _document.GetVSDService(typeof(VSDIEngineV5WorkspaceInfo)) as VSDIEngineV5WorkspaceInfo;
                return _workspaceInfo;
            }
        }

        public string ResourcePathUsed
        {
            get { return _resourcePath; }
        }

        public string ResourceFullPath
        {
            get
            {
                if (WorkspaceInfo == null)
                    return null;
                // With workspace W, framework F and the default path this gives
                // W/F/CNext/resources/msgcatalog.
                return Path.Combine(Path.Combine(WorkspaceInfo.WorkspacePath, WorkspaceInfo.FrameworkName),
                                    Path.Combine(_resourcePath, Path.Combine("resources", "msgcatalog")));
            }
        }

        /// <summary>
        /// Where the image of the icon iName is: resources/graphic/icons/normal beside resources/msgcatalog.
        /// </summary>
        public string GetIconPath(string iName)
        {
            string msgcatalog = ResourceFullPath;
            if (msgcatalog == null)
                return null;
            // GetDirectoryName of the msgcatalog folder yields its resources folder, e.g.
            // W/F/CNext/resources/graphic/icons/normal/Name.bmp.
            return Path.Combine(Path.GetDirectoryName(msgcatalog), "graphic", "icons", "normal", iName + ".bmp");
        }

        public bool ResourcesLocked
        {
            get { return _lockReasons[(int)DLGResourceFileType.Nls] != null || _lockReasons[(int)DLGResourceFileType.Rsc] != null; }
        }

        public string LockReason
        {
            get
            {
                // Both reasons are joined by a newline; otherwise whichever one is set, or "" when
                // neither file is locked.
                if (_lockReasons[(int)DLGResourceFileType.Nls] != null && _lockReasons[(int)DLGResourceFileType.Rsc] != null)
                    return _lockReasons[(int)DLGResourceFileType.Nls] + "\n" + _lockReasons[(int)DLGResourceFileType.Rsc];
                return _lockReasons[(int)DLGResourceFileType.Nls] ?? _lockReasons[(int)DLGResourceFileType.Rsc] ?? "";
            }
        }

        private bool HandleResources
        {
            // Unlike DLGResourceController.HandleResources, this does not test DialogFileInfo for
            // null.
            get { return _dialogModel.DialogFileInfo.HandleResources; }
        }

        #endregion

        #region Resource handling on/off

        /// <summary>
        /// Turns resource handling on for a new document: the files get the texts and resources of its widgets.
        /// </summary>
        public void CreateResourceHandling(VSDIEngineDocumentInfo iDocumentInfo, VSDIEngineV5WorkspaceInfo iWorkspaceInfo, string iModuleResources)
        {
            _workspaceInfo = iWorkspaceInfo;
            StartHandling(iModuleResources);
            // StartHandling records failures as lock reasons rather than throwing, so they are
            // turned into an error here.
            if (ResourcesLocked)
                throw new VSDErrorException(LockReason);
            // The files just read become the bottom of the history, so Undo can't go back past
            // them.
            ResetHistory();
        }

        public void ForceSaveResources()
        {
            // Forced, so both files are written even when their text matches the last synced text;
            // failures show up only as lock reasons, checked next.
            WriteFiles(true);
            if (ResourcesLocked)
                throw new VSDErrorException(LockReason);
        }

        /// <summary>
        /// Turns resource handling on in iResourceDirectory ("" for CNext), or moves the files there when it is on.
        /// </summary>
        public void ActivateResourceHandling(string iResourceDirectory)
        {
            if (WorkspaceInfo == null)
                throw new OperationCanceledException();
            // When handling is already on and unlocked, only the directory changes; the forced
            // write below then puts both files in the new place.
            if (HandleResources && !ResourcesLocked)
                _resourcePath = string.IsNullOrEmpty(iResourceDirectory) ? _defaultResourcePath : iResourceDirectory;
            else
                StartHandling(iResourceDirectory);
            WriteFiles(true);
        }

        public void DeactivateResourceHandling()
        {
            // Only the flag is cleared; the file models and the files on disk are kept.
            _dialogModel.DialogFileInfo.HandleResources = false;
        }

        /// <summary>
        /// Reads the files already in iResourceDirectory and adds the widgets' texts and resources to them.
        /// </summary>
        private void StartHandling(string iResourceDirectory)
        {
            _resourcePath = string.IsNullOrEmpty(iResourceDirectory) ? _defaultResourcePath : iResourceDirectory;
            // The flag is set before reading so later writes and reloads take effect.
            _dialogModel.DialogFileInfo.HandleResources = true;
            ReadFile(DLGResourceFileType.Nls, false);
            ReadFile(DLGResourceFileType.Rsc, false);
            // Key names are added only when both files were read, so keys never go into a model
            // whose file could not be loaded.
            if (!ResourcesLocked)
                DLGResourceTools.CreateDialogKeyNames(GetFileModel(DLGResourceFileType.Nls), GetFileModel(DLGResourceFileType.Rsc), RootWidget);
        }

        #endregion

        #region Persistence with the document

        internal void Save(VSDModelObject iNode)
        {
            iNode.SetAttribute("ResourcePath", _resourcePath);
        }

        internal void Load(VSDModelObject iNode)
        {
            string resourcePath = iNode.GetAttribute("ResourcePath");
            // A missing or empty attribute falls back to CNext.
            _resourcePath = string.IsNullOrEmpty(resourcePath) ? _defaultResourcePath : resourcePath;
            if (!HandleResources)
                return;
            // On an Undo/Redo reload, RestoreHistory has already set the file models, so disk is
            // updated from them instead of being read.
            if (_dialogModel.LoadingOptions.IsReloading
                && (_dialogModel.LoadingOptions.ReloadCause == VSDReloadCause.UndoChanged || _dialogModel.LoadingOptions.ReloadCause == VSDReloadCause.RedoChanged))
            {
                // Undo/Redo restored the files' contents matching the reloaded document
                WriteFiles(false);
                return;
            }
            // Other loads read both files and apply them to the widgets; only a first open, not a
            // reload, restarts the history.
            ReadFile(DLGResourceFileType.Nls, true);
            ReadFile(DLGResourceFileType.Rsc, true);
            if (!_dialogModel.LoadingOptions.IsReloading)
                ResetHistory();
        }

        #endregion

        #region Reload from disk

        public bool ReloadNlsFileFromDisk()
        {
            return ReloadFromDisk(DLGResourceFileType.Nls);
        }

        public bool ReloadRscFileFromDisk()
        {
            return ReloadFromDisk(DLGResourceFileType.Rsc);
        }

        public bool ReloadModel()
        {
            // Two separate calls, so the Rsc file is reloaded even when the Nls file already
            // reported a change.
            bool nlsChanged = ReloadFromDisk(DLGResourceFileType.Nls);
            bool rscChanged = ReloadFromDisk(DLGResourceFileType.Rsc);
            return nlsChanged || rscChanged;
        }

        private bool ReloadFromDisk(DLGResourceFileType iType)
        {
            if (!HandleResources)
                return false;
            bool changed = ReadFile(iType, true);
            // reloading from disk can't be undone: the host discards its undo/redo
            ResetHistory();
            return changed;
        }

        #endregion

        #region Undo/Redo

        public void Undo()
        {
            if (_historyIndex <= 0)
                return;
            _historyIndex--;
            RestoreHistory();
        }

        public void Redo()
        {
            // At the newest entry there is nothing to redo.
            if (_historyIndex >= _history.Count - 1)
                return;
            _historyIndex++;
            RestoreHistory();
        }

        private string[] CurrentTexts()
        {
            // Entry 0 holds the Nls text and entry 1 the Rsc text, matching RestoreHistory.
            return new string[] { DLGResourceFileFormat.ToText(GetFileModel(DLGResourceFileType.Nls)),
                                  DLGResourceFileFormat.ToText(GetFileModel(DLGResourceFileType.Rsc)) };
        }

        private void ResetHistory()
        {
            _history.Clear();
            _history.Add(CurrentTexts());
            _historyIndex = 0;
        }

        private void RestoreHistory()
        {
            // Only the models change here; disk follows when the host reloads the document with an
            // Undo/Redo cause and Load writes them.
            string[] texts = _history[_historyIndex];
            DLGResourceFileFormat.FromText(texts[0], GetFileModel(DLGResourceFileType.Nls));
            DLGResourceFileFormat.FromText(texts[1], GetFileModel(DLGResourceFileType.Rsc));
        }

        #endregion

        #region Design view focus

        /// <summary>
        /// Retries the locked files: once readable again they are reloaded and unlocked.
        /// </summary>
        public void Activated()
        {
            if (!HandleResources || WorkspaceInfo == null)
                return;
            // Only locked files are retried; a successful ReadFile clears the lock and applies the
            // file's values to the widgets.
            if (_lockReasons[(int)DLGResourceFileType.Nls] != null)
                ReadFile(DLGResourceFileType.Nls, true);
            if (_lockReasons[(int)DLGResourceFileType.Rsc] != null)
                ReadFile(DLGResourceFileType.Rsc, true);
        }

        /// <summary>
        /// Writes the changes not yet on disk, so the files are up to date while the user is elsewhere.
        /// </summary>
        public void LostFocus()
        {
            // Unforced, so a file whose text and path match the last sync is not rewritten.
            if (HandleResources && WorkspaceInfo != null)
                WriteFiles(false);
        }

        #endregion

        #region Files

        private void _document_UpdatePerformed(object sender, EventArgs e)
        {
            // The history below is recorded even while handling is off.
            if (HandleResources)
                WriteFiles(false);
            // Drops the redo branch: with 4 entries and index 1, entries 2 and 3 go, the new state
            // becomes entry 2 and the index becomes 2.
            _history.RemoveRange(_historyIndex + 1, _history.Count - _historyIndex - 1);
            _history.Add(CurrentTexts());
            _historyIndex++;
        }

        private DLGResourceFile GetFileModel(DLGResourceFileType iType)
        {
            if (iType == DLGResourceFileType.Nls)
                return _dialogModel.ResourceController.NlsFileModel;
            return _dialogModel.ResourceController.RscFileModel;
        }

        private string GetFilePath(DLGResourceFileType iType)
        {
            string path = ResourceFullPath;
            // Throws when there is no workspace; ReadFile and WriteFile catch this and turn it
            // into a lock reason.
            if (path == null)
                throw new InvalidOperationException("No workspace to hold the resource files");
            // The class name names the files, e.g. class name X gives X.CATNls and X.CATRsc.
            return Path.Combine(path, _dialogModel.ClassName + (iType == DLGResourceFileType.Nls ? ".CATNls" : ".CATRsc"));
        }

        /// <summary>
        /// Reads a file into its model (locks it when that fails), and applies its values to the widgets when asked;
        /// answers whether a widget changed.
        /// </summary>
        private bool ReadFile(DLGResourceFileType iType, bool iApplyToWidgets)
        {
            string path = null;
            // Stays "" when GetFilePath throws, so the lock message then names no file.
            string fileName = "";
            try
            {
                path = GetFilePath(iType);
                fileName = Path.GetFileName(path);
                DLGResourceFileFormat.Read(path, GetFileModel(iType));
            }
            catch (Exception e)
            {
                _lockReasons[(int)iType] = "The resource file " + fileName + " can not be read: " + e.Message;
                // A failed read reports no widget change.
                return false;
            }
            _lockReasons[(int)iType] = null;
            // The synced text is the re-serialized model, not the raw file, so an unchanged model
            // is not written back even if the file's own formatting differs.
            _syncedTexts[(int)iType] = DLGResourceFileFormat.ToText(GetFileModel(iType));
            _syncedPaths[(int)iType] = path;
            // Short-circuits: widgets are touched only when iApplyToWidgets is true.
            return iApplyToWidgets && ApplyToWidgets(iType);
        }

        private void WriteFiles(bool iForce)
        {
            WriteFile(DLGResourceFileType.Nls, iForce);
            WriteFile(DLGResourceFileType.Rsc, iForce);
        }

        private void WriteFile(DLGResourceFileType iType, bool iForce)
        {
            // A locked file is never written, so a file that could not be read is not overwritten
            // with model content.
            if (_lockReasons[(int)iType] != null)
                return;
            string text = DLGResourceFileFormat.ToText(GetFileModel(iType));
            string fileName = "";
            try
            {
                string path = GetFilePath(iType);
                fileName = Path.GetFileName(path);
                // the root widget's name names the files: once renamed, they are written under the new name
                if (!iForce && text == _syncedTexts[(int)iType] && path == _syncedPaths[(int)iType])
                    return;
                DLGResourceFileFormat.Write(path, text);
                _syncedTexts[(int)iType] = text;
                _syncedPaths[(int)iType] = path;
            }
            catch (Exception e)
            {
                // A failed write locks the file; later writes skip it until Activated rereads it
                // successfully.
                _lockReasons[(int)iType] = "The resource file " + fileName + " can not be written: " + e.Message;
            }
        }

        #endregion

        #region Widgets

        private DLGWidget RootWidget
        {
            // Null when there is no design model; ApplyToWidgets and CreateDialogKeyNames then
            // receive a null root.
            get { return _dialogModel.DesignModel == null ? null : _dialogModel.DesignModel.RootWidget; }
        }

        /// <summary>
        /// Gives the widgets the values their keys hold in the file; answers whether a widget changed.
        /// </summary>
        private bool ApplyToWidgets(DLGResourceFileType iType)
        {
            bool changed = false;
            DLGResourceFile file = GetFileModel(iType);
            foreach (DLGWidget widget in DLGExplorationVisitor.GetWidgets(RootWidget))
            {
                foreach (string propertyName in DLGResourceTools.GetResourceProperties(iType))
                {
                    // Properties the widget does not have as strings are skipped.
                    PropertyInfo property = DLGResourceTools.GetStringProperty(widget, propertyName);
                    if (property == null)
                        continue;
                    DLGResourceKey item = file.GetResourceItemWithKey(DLGResourceTools.GetKey(widget, iType, propertyName));
                    // Keys missing from the file leave the widget's value as it is; only values
                    // that differ count as a change.
                    if (item != null && item.Value != (string)property.GetValue(widget, null))
                    {
                        widget.UpdateModelValue(propertyName, item.Value);
                        changed = true;
                    }
                }
            }
            return changed;
        }

        #endregion
    }
}
