/*
 * The document kinds a DLGDocumentCreationData carries.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public enum DLGDocumentType
    {
        DesignedWidget,
        WrappedWidget,
        TypeDefinition
    }
}
