namespace com.quavanex.alsavel.codegen.Dialog.Interfaces
{
    /// <summary>
    /// Base of the arguments given with a command to DLGICommandExecutionService.
    /// </summary>
    public abstract class DLGCommandExecutionArgs
    {
    }
}
