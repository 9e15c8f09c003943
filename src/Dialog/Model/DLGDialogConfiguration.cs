/*
 * Two switches, code generation and simulation, both on until set otherwise; nothing here reacts
 * when they change.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public class DLGDialogConfiguration
    {
        private bool _useCodeGeneration = true;
        private bool _useSimulation = true;

        public bool UseCodeGeneration
        {
            get { return _useCodeGeneration; }
            set { _useCodeGeneration = value; }
        }

        public bool UseSimulation
        {
            get { return _useSimulation; }
            set { _useSimulation = value; }
        }
    }
}
