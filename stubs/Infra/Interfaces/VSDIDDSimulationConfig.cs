// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public class VSDIDDSimulationConfig
    {
        public bool LightSimulation { get; set; }
        public string Concatenation { get; set; }
        public bool UseVirtualNLS { get; set; }
        public string MsgcatalogPath { get; set; }
    }
}
