// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIExtensionController
    {
        void Activated();
        void LostFocus();
    }
}
