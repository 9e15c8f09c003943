using System;

namespace com.quavanex.alsavel.codegen.Dialog.Interfaces
{
    /// <summary>
    /// Service running a method on the designer's UI thread.
    /// </summary>
    public interface DLGIMethodInvokeService
    {
        void Invoke(Delegate iMethod);

        bool InvokeRequired { get; }
    }
}
