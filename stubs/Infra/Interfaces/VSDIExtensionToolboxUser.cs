// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using com.quavanex.alsavel.codegen.Infra.Tools;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIExtensionToolboxUser
    {
        VSDToolboxItem[] GetToolboxItems();
        void ToolboxSelectionChanged(VSDDataObject iItem);
        void SetToolboxController(VSDIEngineToolboxChange iController);
    }
}
