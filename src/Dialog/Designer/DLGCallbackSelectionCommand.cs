using System;
using System.Drawing;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Designer.Commands;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	/// <summary>
	/// Description of DLGCallbackSelectionCommand.
	/// </summary>
	internal class DLGCallbackSelectionCommand : DLGIDesignCommand
	{
		/// <summary>
		/// Design command that turns clicks in the callback designer into widget selection.
		/// </summary>
		private DLGCallbackDesignController _callbackEditor;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public DLGCallbackSelectionCommand(DLGCallbackDesignController iCallbackEditor)
		{
			_callbackEditor = iCallbackEditor;
		}
		
		/// <summary>
		/// Mouse move on the Callback Designer
		/// </summary>
		public CommandResult OnMouseMove(Point iPosition)
		{
			// No specific handling here
			return CommandResult.Continue;
		}
		
		/// <summary>
		/// Mouse down on the Callback Designer
		/// </summary>
		public CommandResult OnMouseDown(Point iPosition)
		{
			// Select the widget under the mouse
			DLGWidget lSelectedWidget = DLGExplorationVisitor.GetSelectedWidget(_callbackEditor.RootWidget, iPosition);
			// The selection is replaced on every click, so a click where GetSelectedWidget finds
			// nothing sets it to null.
			_callbackEditor.SelectedWidget = lSelectedWidget;
			
			// Special handling if this is a tabcontainer and the mouse
			//  is on the tab selection area
			if (lSelectedWidget != null &&
			    _callbackEditor.SelectedWidget.Behavior == DLGBehaviorType.TabContainer)
			{
				// The null check above must come first, and the cast throws if a widget reports
				// TabContainer behavior without being a DLGTabContainer.
				DLGTabContainer lTabContainer = (DLGTabContainer) lSelectedWidget;
				
				// Only a click on the tab selection area switches pages; a click elsewhere in the
				// container just selects it.
				if (lTabContainer.IsSelectPageNoCreation(iPosition))
				{
					lTabContainer.SelectTabPageNoCreation(iPosition);
					// Must update the designer
					_callbackEditor.Redraw();
				}
			}
			
			// Every handler in this command returns Continue.
			return CommandResult.Continue;
		}
		
		/// <summary>
		/// Mouse up on the Callback Designer
		/// </summary>
		public CommandResult OnMouseUp(Point iPosition)
		{
			// No action
			return CommandResult.Continue;
		}
		
		/// <summary>
		/// Cancel
		/// </summary>
		public CommandResult Cancel()
		{
			// No action
			return CommandResult.Continue;
		}
		
		/// <summary>
		/// Check if something is selected
		/// </summary>
		public Boolean IsActive()
		{
			return false;
		}
	}
}
