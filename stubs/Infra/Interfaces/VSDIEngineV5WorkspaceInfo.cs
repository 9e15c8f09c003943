// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIEngineV5WorkspaceInfo
    {
        string WorkspacePath { get; }
        string FrameworkName { get; }
        string[] Concatenation { get; }
    }
}
