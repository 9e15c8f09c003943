// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIExtensionDocument
    {
        VSDIExtensionDesignController GetDesignView();
        VSDIExtensionCodeController GetCodeHeaderView();
        VSDIExtensionCodeController GetCodeImplementView();
        VSDModelObject Save();
        void Reload(VSDModelObject iContentNode, VSDReloadCause iReloadCause);
    }
}
