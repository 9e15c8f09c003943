// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Infra.Plugin.Addin
{
    public class VSDCustoSwitcherService : VSDICustoSwitcherService
    {
        public VSDAddinAuthorizationLevel GetAuthorizationLevelSwitcher()
        {
            return VSDAddinAuthorizationLevel.Standard;
        }

        public void SimulateSwitcher(string iFileName, VSDIDDSimulationConfig iConfig)
        {
            VSDMessaging.ShowMessage("Simulation of " + iFileName
                + "\nLight mode: " + iConfig.LightSimulation
                + "\nVirtual NLS: " + iConfig.UseVirtualNLS
                + "\nConcatenation: " + iConfig.Concatenation
                + "\nMessage catalogues: " + iConfig.MsgcatalogPath);
        }
    }
}
