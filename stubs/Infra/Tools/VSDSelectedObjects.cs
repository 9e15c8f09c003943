// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System.Collections;

namespace com.quavanex.alsavel.codegen.Infra.Tools
{
    public class VSDSelectedObjects
    {
        public ICollection SelectedObjects { get; set; }
        public ICollection SelectableObjects { get; set; }
    }
}
