/*
 * Wraps one DLGBehaviorType value; only code in this assembly can create one, and the value never
 * changes afterwards.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model.ComponentModel
{
    public class DLGComponentBehavior
    {
        private DLGBehaviorType _model;

        internal DLGComponentBehavior(DLGBehaviorType iModel)
        {
            _model = iModel;
        }

        public DLGBehaviorType Model
        {
            get { return _model; }
        }
    }
}
