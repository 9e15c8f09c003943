/*
 * Read-only arguments naming the widget and the property or callback that changed, with its values
 * before and after, typed object so any property type fits.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Interfaces
{
    /// <summary>
    /// Arguments of a property or callback value changed by the user on a widget.
    /// </summary>
    public class DLGUserChangedPropertyArgs : DLGCommandExecutionArgs
    {
        private string _widgetName;
        private string _propertyName;
        private object _oldValue;
        private object _newValue;

        /// <summary>
        /// Stores the arguments as passed: nothing checks for null or that the old and new values
        /// differ.
        /// </summary>
        public DLGUserChangedPropertyArgs(string iWidgetName, string iPropertyName, object iOldValue, object iNewValue)
        {
            _widgetName = iWidgetName;
            _propertyName = iPropertyName;
            _oldValue = iOldValue;
            _newValue = iNewValue;
        }

        public string WidgetName
        {
            get { return _widgetName; }
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        public object OldValue
        {
            get { return _oldValue; }
        }

        public object NewValue
        {
            get { return _newValue; }
        }
    }
}
