// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIEngineEditorController
    {
        void OnModelChanged(VSDIExtensionDesignController iSender);
        void DiscardUndoRedo();
        void ShowCodeView(string iMemberName, string iViewName);
    }
}
