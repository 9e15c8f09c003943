/*
 * Carries the choices for creating a document: its type and an optional design base class, both
 * fixed at construction, plus resource settings that can be changed afterward.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public class DLGDocumentCreationData
    {
        private DLGDocumentType _documentType;
        private string _designBaseClass;
        private bool _handleResources;
        private string _moduleResources;

        /// <summary>
        /// Leaves the design base class null.
        /// </summary>
        public DLGDocumentCreationData(DLGDocumentType iDocumentType)
            : this(iDocumentType, null)
        {
        }

        public DLGDocumentCreationData(DLGDocumentType iDocumentType, string iDesignBaseClass)
        {
            _documentType = iDocumentType;
            _designBaseClass = iDesignBaseClass;
        }

        public DLGDocumentType DocumentType
        {
            get { return _documentType; }
        }

        public string DesignBaseClass
        {
            get { return _designBaseClass; }
        }

        /// <summary>
        /// False until set.
        /// </summary>
        public bool HandleResources
        {
            get { return _handleResources; }
            set { _handleResources = value; }
        }

        /// <summary>
        /// Null until set.
        /// </summary>
        public string ModuleResources
        {
            get { return _moduleResources; }
            set { _moduleResources = value; }
        }
    }
}
