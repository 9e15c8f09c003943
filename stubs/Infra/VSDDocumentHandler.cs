// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.IO;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Infra
{
    public class VSDDocumentHandler : VSDIEngineDocumentHandler
    {
        private string _fileName;
        private bool _saved;

        public VSDDocumentHandler(string iFileName)
        {
            _fileName = iFileName;
            _saved = File.Exists(iFileName);
        }

        public event EventHandler Closed;

        // raised on each save, change and discard of the undo/redo history
        public event EventHandler StateChanged;

        public VSDIExtensionDocument Document { get; set; }

        public bool IsSaved()
        {
            return _saved;
        }

        public void Changed()
        {
            _saved = false;
            OnStateChanged();
        }

        public void Save()
        {
            File.WriteAllText(_fileName, Document.Save().ToXml());
            _saved = true;
            OnStateChanged();
        }

        internal void OnStateChanged()
        {
            if (StateChanged != null)
                StateChanged(this, EventArgs.Empty);
        }

        public void Close()
        {
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }
    }
}
