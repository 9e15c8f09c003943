// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System.Windows.Forms;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public class VSDButton : Button
    {
    }
}
