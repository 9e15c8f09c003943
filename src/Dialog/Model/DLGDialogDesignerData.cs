/*
 * Holds the shared descriptive model; it is created only inside this assembly and its model cannot
 * be replaced afterwards.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public class DLGDialogDesignerData
    {
        private DLGDescriptiveModel _descriptiveModel;

        internal DLGDialogDesignerData(DLGDescriptiveModel iDescriptiveModel)
        {
            _descriptiveModel = iDescriptiveModel;
        }

        public DLGDescriptiveModel DescriptiveModel
        {
            get { return _descriptiveModel; }
        }
    }
}
