// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIExtensionPropertiesUser
    {
        void SelectionChanged(object iSelectedObject);
        void SetChangeSelectionRcv(VSDIEnginePropertiesController iController);
    }
}
