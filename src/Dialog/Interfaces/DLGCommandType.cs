/*
 * Names the seven commands a host can pass to DLGICommandExecutionService: property and callback
 * edits, callback renames and deletions, and resource changes.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Interfaces
{
    /// <summary>
    /// The commands DLGICommandExecutionService executes.
    /// </summary>
    public enum DLGCommandType
    {
        UserChangedPropertyValueCmd,
        UserChangedCallbackValueCmd,
        CallbackFunctionRenamedCmd,
        CallbackFunctionDeletedCmd,
        NlsFileChanged,
        RscFileChanged,
        ResourceDocumentChanged
    }
}
