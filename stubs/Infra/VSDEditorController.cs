// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Collections.Generic;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Infra
{
    // Undo/redo by snapshots of the document taken at each model change, and the code views shown on request.
    public class VSDEditorController : VSDIEngineEditorController
    {
        private VSDDocumentHandler _documentHandler;
        private List<string> _snapshots = new List<string>();
        private int _current = -1;
        private bool _reloading;

        public VSDEditorController(VSDDocumentHandler iDocumentHandler)
        {
            _documentHandler = iDocumentHandler;
        }

        public event EventHandler ModelChanged;
        public event EventHandler CodeViewShown;

        public VSDIExtensionCodeController ShownView { get; private set; }
        public string ShownMemberName { get; private set; }

        public string ShownCode
        {
            get { return ShownView == null ? null : ShownView.GetCodeEditorModel().Text; }
        }

        public bool CanUndo
        {
            get { return _current > 0; }
        }

        public bool CanRedo
        {
            get { return _current >= 0 && _current < _snapshots.Count - 1; }
        }

        // Takes the first snapshot, once the document is open.
        public void Start()
        {
            _snapshots.Clear();
            _snapshots.Add(_documentHandler.Document.Save().ToXml());
            _current = 0;
        }

        public void OnModelChanged(VSDIExtensionDesignController iSender)
        {
            if (_reloading || _current < 0)
                return;
            _snapshots.RemoveRange(_current + 1, _snapshots.Count - _current - 1);
            _snapshots.Add(_documentHandler.Document.Save().ToXml());
            _current++;
            Changed();
        }

        public void DiscardUndoRedo()
        {
            if (_current < 0)
                return;
            string current = _snapshots[_current];
            _snapshots.Clear();
            _snapshots.Add(current);
            _current = 0;
            _documentHandler.OnStateChanged();
        }

        public void Undo()
        {
            if (CanUndo)
                Reload(_current - 1, VSDReloadCause.UndoChanged);
        }

        public void Redo()
        {
            if (CanRedo)
                Reload(_current + 1, VSDReloadCause.RedoChanged);
        }

        public void ShowCodeView(string iMemberName, string iViewName)
        {
            VSDIExtensionDocument document = _documentHandler.Document;
            VSDIExtensionCodeController view = iViewName == "Header" ? document.GetCodeHeaderView() : document.GetCodeImplementView();
            if (view == null)
                return;
            ShownView = view;
            ShownMemberName = iMemberName;
            if (CodeViewShown != null)
                CodeViewShown(this, EventArgs.Empty);
        }

        private void Reload(int iSnapshot, VSDReloadCause iCause)
        {
            _current = iSnapshot;
            _reloading = true;
            try
            {
                _documentHandler.Document.Reload(VSDModelObject.FromXml(_snapshots[_current]), iCause);
            }
            finally
            {
                _reloading = false;
            }
            Changed();
        }

        private void Changed()
        {
            _documentHandler.Changed();
            if (ModelChanged != null)
                ModelChanged(this, EventArgs.Empty);
        }
    }
}
