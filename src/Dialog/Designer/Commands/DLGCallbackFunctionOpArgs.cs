/*
 * Holds the arguments of a callback function operation: the function name and, when the operation
 * needs one, a new name. Both values are read-only once the object is built.
 */
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer.Commands
{
	/// <summary>
	/// Description of DLGCallbackFunctionOpArgs.
	/// </summary>
	internal class DLGCallbackFunctionOpArgs : DLGCommandExecutionArgs
	{
		private string _callbackFunction;
		
		/// <summary>
		/// This stays null when the one-argument constructor is used, so readers must allow for a
		/// missing name.
		/// </summary>
		private string _newName;
		
		public string CallbackFunction
		{
			get { return _callbackFunction; }
		}
		
		public string NewName
		{
			get { return _newName; }
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public DLGCallbackFunctionOpArgs(string iCallbackFunction)
		{
			_callbackFunction = iCallbackFunction;
		}

		/// <summary>
		/// Second Constructor
		/// </summary>
		public DLGCallbackFunctionOpArgs(string iCallbackFunction, string iNewName)
		{
			_callbackFunction = iCallbackFunction;
			_newName = iNewName;
		}
	}
}
