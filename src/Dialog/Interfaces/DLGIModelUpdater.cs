using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Interfaces
{
    /// <summary>
    /// Service running a command as one update of the model.
    /// </summary>
    public interface DLGIModelUpdater
    {
        void PerformAction(VSDICommand iAction);
    }
}
