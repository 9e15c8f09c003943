namespace com.quavanex.alsavel.codegen.Dialog.Interfaces
{
    /// <summary>
    /// Service executing the commands the host sends to the designer (properties, callbacks, resource files).
    /// </summary>
    public interface DLGICommandExecutionService
    {
        void ExecuteCommand(DLGCommandType iCommandType, DLGCommandExecutionArgs iArguments);
    }
}
