// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Windows.Forms;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIExtensionWizard
    {
        void GetWizardContent(Panel iContentPanel);
        object FinishClicked();
        event EventHandler NextStateChanged;
    }
}
