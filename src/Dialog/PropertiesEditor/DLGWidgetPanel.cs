using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.PropertiesEditor
{
    /// <summary>
    /// The widget definition tab (a full licence document): a view of the designed widget the document exports.
    /// </summary>
    internal class DLGWidgetPanel : DLGPropertyGridTab
    {
        public DLGWidgetPanel(VSDIEngineServiceProvider iServiceProvider, DLGDialogModel iDialogModel)
            : base(iDialogModel)
        {
        }

        public override string Name
        {
            get { return "Widget Definition"; }
        }

        protected override object ShownObject
        {
            get { return _dialogModel.DesignModel == null ? null : _dialogModel.DesignModel.RootWidget; }
        }
    }
}
