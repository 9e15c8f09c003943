using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.PropertiesEditor
{
    /// <summary>
    /// The types definition tab (a full licence document): a view of the model that defines the types.
    /// </summary>
    internal class DLGTypeEditor : DLGPropertyGridTab
    {
        public DLGTypeEditor(VSDIEngineServiceProvider iServiceProvider, DLGDialogModel iDialogModel)
            : base(iDialogModel)
        {
        }

        public override string Name
        {
            get { return "Types Definition"; }
        }

        protected override object ShownObject
        {
            get { return _dialogModel; }
        }
    }
}
