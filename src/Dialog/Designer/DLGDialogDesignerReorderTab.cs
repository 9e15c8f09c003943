/*
 * Drags a tab page to a new index inside a tab container, moving the page live as the mouse moves.
 * The press opens a model update and records the starting index; the release commits the update
 * only if the page moved, and otherwise cancels it.
 */
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	#region Reorder Tab
	internal class DLGReorderTabCommand : DLGIDesignCommand
	{
		private DLGDesignController _designController;
		private DLGTabContainer _tabContainer;
		private int _startTabPos;
		private int _curTabPos;

		public DLGReorderTabCommand(DLGDesignController iDesignController, DLGTabContainer iTabContainer)
		{
			_designController = iDesignController;
			_tabContainer = iTabContainer;
		}

		public CommandResult OnMouseMove(Point iPosition)
		{
			int newTabPos = _tabContainer.GetSelectedPage(iPosition);
			if (newTabPos != _curTabPos)
			{
				// Moving from the last tracked index keeps _curTabPos on the page being dragged.
				_tabContainer.MovePage(_curTabPos, newTabPos);
				_curTabPos = newTabPos;
				_designController.Refresh();
			}
			return CommandResult.Continue;
		}

		public CommandResult OnMouseDown(Point iPosition)
		{
			_designController.DialogModel.BeginUpdate();
			_startTabPos = _tabContainer.GetSelectedPage(iPosition);
			_curTabPos = _startTabPos;
			return CommandResult.Continue;
		}

		public CommandResult OnMouseUp(Point iPosition)
		{
			_designController.InCommand = false;
			// With no net change, the update is cancelled rather than ended.
			if (_curTabPos != _startTabPos)
			{
				_designController.Refresh();
				_designController.DialogModel.EndUpdate();
			}
			else
			{
				_designController.DialogModel.CancelUpdate();
			}
			return CommandResult.Done;
		}

		public CommandResult Cancel()
		{
			// Put the page back at its starting index before discarding the update.
			if (_startTabPos != _curTabPos)
				_tabContainer.MovePage(_curTabPos, _startTabPos);
			_designController.InCommand = false;
			_designController.DialogModel.CancelUpdate();
			return CommandResult.Done;
		}
		public bool IsActive()
		{
			return true;
		}

	}
	#endregion
}
