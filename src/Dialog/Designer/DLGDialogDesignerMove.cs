/*
 * Moves an existing widget to another container or grid position by dragging. The constructor
 * takes the widget out of its container and puts a void placeholder with the same size and grid
 * constraint in its place, so the old cells stay filled during the drag. Dropping adds the widget
 * to the target, removes the placeholder and runs DLGMoveAction to update its resource key names.
 * Cancel restores the constraint and puts the widget back.
 */
using System;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    #region Move
    internal class DLGMoveCommand : DLGBaseCreateMoveCommand, DLGIDesignCommand
    {
        private string _widgetType;
        private DLGContainer _originalContainer;
        /// <summary>
        /// Placeholder that holds the moved widget's original cells until the move finishes or is
        /// cancelled.
        /// </summary>
        private DLGWidget _voidWidget;

        public DLGMoveCommand(DLGDesignController iDesignController, DLGWidget iWidget) :
            base(iDesignController)
        {
            _widgetType = iWidget.WidgetType;
            _tempWidgetData.TempWidget = iWidget;
            _tempWidgetData.FirstPointSet = false;
            if (! _designController.CanBeMoved(iWidget))
            	throw new NotSupportedException();
            _originalContainer= iWidget.ParentContainer;
            // Stop tracking the original widget on the layout manager
            _tempWidgetData.TempWidget = iWidget;
            // Removing the widget stops the original container's layout manager from tracking it
            // while it is dragged.
            _originalContainer.RemoveChild(iWidget);
            _voidWidget = DLGWidgetFactory.CreateVoidWidget();
            _voidWidget.SetMinimalSize(iWidget.CurrentSize);

            // Render the void widget with the same geometry as the original one
            //
			DLGGridLayoutConstraint original = iWidget.LayoutData.LayoutConstraint;
			// The copy keeps the original's column, row, span and anchor. It serves both as the
			// placeholder's constraint and as OriginalGridConstraint, which restores anchors
			// during hover and the whole constraint on Cancel.
			DLGGridLayoutConstraint clone = new DLGGridLayoutConstraint();
			clone.Col = original.Col;
			clone.Row = original.Row;
			clone.Width = original.Width;
			clone.Height = original.Height;
			clone.Anchor= original.Anchor;
			
			_voidWidget.LayoutConstraint = clone;
			_tempWidgetData.OriginalGridConstraint = clone;
			_originalContainer.AddChild(_voidWidget);
        }

        public CommandResult OnMouseMove(Point iPosition)
        {
            UpdateLayoutState(iPosition);
            _designController.Refresh();
            return CommandResult.Continue;
        }
        
        public CommandResult OnMouseDown(Point iPosition)
        {
            CommandResult cr = HandleMouseDown(iPosition);
            _designController.Refresh();
            return cr;
        }
        
        private CommandResult HandleMouseUp(Point iPosition)
        {
            UpdateLayoutState(iPosition);
            _designController.UpdateLayout();
            // The release always does the first-click work. If no first point was set yet, a
            // non-layout target finishes here, and a layout target gets its first point on the
            // release cell, so the widget is placed below on that single cell unless it overlaps.
            CommandResult cr = HandleMouseDown(iPosition);
            
            if (cr == CommandResult.Done)
            {
                return CommandResult.Done;
            }
            else
            {
                _designController.UpdateLayout();
            }

            // An overlapping drop keeps the command running so the user can try another spot.
            if (_tempWidgetData.FirstPointSet)
            {
                if (_tempWidgetData.Overlap)
                {
                    return CommandResult.Continue;
                }
                else
                {
                    FinishCreation();
                    return CommandResult.Done;
                }
            }
            else
                return CommandResult.Continue;
        }
        public CommandResult OnMouseUp(Point iPosition)
        {
            CommandResult cr = HandleMouseUp(iPosition);
            _designController.Refresh();
            return cr;
        }
        protected override void FinishCreation()
        {
            _designController.InCommand = true;
            DLGContainer container = _tempWidgetData.Container;
            // Same commit of previewed child positions and row or column insertion as in creation.
            if (container.IsLayoutContainer || container.IsMenuContainer)
            {
                foreach (DLGWidget child in container.DisplayedChildren)
                {
                    child.LayoutConstraint = child.DrawingConstraint;
                }
                if (container.IsLayoutContainer)
                {
                    DLGGridResizableModel resize = _designController.SelectedLayoutManager.GridResizableModel;
                    DLGTempGridPosition position1 = _tempWidgetData.Position;
                    DLGTempGridPosition position2 = _tempWidgetData.Position2;
                    if (position1.BeforeRow)
                        resize.InsertRow(position1.Row);
                    if (position2.BeforeRow && !(position1.BeforeRow && position1.Row == position2.Row))
                        resize.InsertRow(position2.Row);
                    if (position1.BeforeCol)
                        resize.InsertCol(position1.Col);
                    if (position2.BeforeCol && !(position1.BeforeCol && position1.Col == position2.Col))
                        resize.InsertCol(position2.Col);

                }
            }
            container.AddChild(_tempWidgetData.TempWidget);
            _designController.SelectedWidget = _tempWidgetData.TempWidget;

            _tempWidgetData.Clear();
            _designController.InCommand = false;
            // The placeholder is removed only after the widget is in the target, which may be the
            // original container.
            _originalContainer.RemoveChild(_voidWidget);
            
			// Keys are updated only when the container names differ, so a move inside one
			// container leaves the resources unchanged.
			DLGMoveAction action = new DLGMoveAction(_designController.DialogModel, 	
											_designController.SelectedWidget.Name,
											_originalContainer.Name,
											container.Name);
			action.Do();

            _designController.Refresh();
            _designController.DialogModel.EndUpdate();
        }
        public CommandResult Cancel()
        {
            // restore original widget layout
            DLGWidget temp = _tempWidgetData.TempWidget;
            // Restore the full original constraint, since hovering may have changed the widget's
            // layout constraint.
            temp.LayoutConstraint= _tempWidgetData.OriginalGridConstraint;
            _originalContainer.RemoveChild(_voidWidget);
            // Re-adding the widget returns it to its container's layout manager once the
            // placeholder has left its cells.
            _originalContainer.AddChild(temp);
            
			this.BaseCancel();
			return CommandResult.Done;
		}
        
        public bool IsActive()
        {
            return true;
        }
    }
    #endregion
}
