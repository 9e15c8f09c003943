// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIExtensionFactory
    {
        string ExtensionName { get; }
        void InitExtension(VSDIEngineServiceProvider iServiceProvider);
        VSDModelObject CreateNewInstance(VSDIEngineDocumentInfo iDocumentInfo);
        VSDIExtensionDocument OpenInstance(VSDModelObject ioNode, VSDIEngineServiceProvider iServiceProvider);
    }
}
