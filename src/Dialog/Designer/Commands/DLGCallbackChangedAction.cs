/*
 * Changes the name of one widget callback in the dialog model, then refreshes the callback
 * designer. Do finds the widget by its name, passes the callback name and new value to the model's
 * callback controller, and has the designer rebuild its callback list before recording that the
 * model changed.
 */
using System;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Commands;
using com.quavanex.alsavel.codegen.Dialog.Designer;

namespace com.quavanex.alsavel.codegen.Dialog.Designer.Commands
{
	/// <summary>
	/// Description of DLGCallbackChangedAction.
	/// </summary>
	internal class DLGCallbackChangedAction : VSDICommand
	{
		private DLGCallbackDesignController _callbackDesign;
		/// <summary>
		/// Both the widget lookup and the callback update go through this model, so it must hold
		/// the widget named by _widgetName when Do runs.
		/// </summary>
		private DLGDialogModel _dialogModel;
		
		private string _widgetName;
		private string _callbackName;
		private string _oldValue;
		private string _newValue;
		
		private Boolean _modelChanged;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public DLGCallbackChangedAction(DLGCallbackDesignController iCallbackDesign,
		                           DLGDialogModel iDialogModel,
		                           string iWidgetName,
		                           string iCallbackName,
		                           string iOldValue,
		                           string iNewValue)
		{
			_callbackDesign = iCallbackDesign;
			_dialogModel = iDialogModel;
			_widgetName = iWidgetName;
			_callbackName = iCallbackName;
			_oldValue = iOldValue;
			_newValue = iNewValue;
			
			_modelChanged = false;
		}
		
		public void Do()
		{
			// Find the associated widget
			DLGWidget lWidget = _dialogModel.DesignModel.FindWidget(_widgetName);
			// An unknown widget name stops here, before the model or the designer is touched, so
			// ModelChanged stays false.
			if (lWidget == null) 
				throw new ArgumentException();
			
			// Update the widget callback
			_dialogModel.CallbackController.UpdateCallbackName(lWidget, _callbackName, _newValue);
			
			// Update the designer from model
			_callbackDesign.UpdateCallbacksList();
			// This is set only after the update and the refresh both return, so an exception from
			// either leaves it false.
			_modelChanged = true;
		}
		
		public void Undo()
		{
			// Rollback not supported anyway
		}
		
		public void Redo()
		{
			// Rollback not supported anyway
		}
		
		public Boolean Undoable
		{
			get { return true; }
		}
		
		public Boolean ModelChanged
		{
			get { return _modelChanged; }
		}
	}
}
