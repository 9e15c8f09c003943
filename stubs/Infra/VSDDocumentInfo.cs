// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System.IO;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Infra
{
    public class VSDDocumentInfo : VSDIEngineDocumentInfo, VSDIEngineV5WorkspaceInfo
    {
        private string _fileName;

        public VSDDocumentInfo(string iFileName)
        {
            _fileName = Path.GetFullPath(iFileName);
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public string FileTitle
        {
            get { return Path.GetFileNameWithoutExtension(_fileName); }
        }

        public string WorkspacePath
        {
            get { return Path.GetDirectoryName(_fileName); }
        }

        public string FrameworkName
        {
            get { return ""; }
        }

        public string[] Concatenation
        {
            get { return new string[] { WorkspacePath }; }
        }
    }
}
