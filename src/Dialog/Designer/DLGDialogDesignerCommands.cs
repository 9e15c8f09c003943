/*
 * Shared mouse handling for the create and move designer commands, which place a temporary widget
 * kept in the controller's DesignerData into a container. The constructor opens a model update; it
 * is closed either by the derived FinishCreation, which ends it, or by BaseCancel, which cancels
 * it. Placement runs in two phases keyed on FirstPointSet: before the first click,
 * UpdateLayoutState tracks the container and grid cell under the mouse, and after it only the
 * second corner Position2 follows the mouse.
 */
using System.Drawing;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    #region CREATE & MOVE common code
    /// <summary>
    /// Derived classes supply FinishCreation, which must add the temp widget to Container and end
    /// the model update opened here.
    /// </summary>
    internal abstract class DLGBaseCreateMoveCommand
    {
        // These functions must be reimplemented in the
        // the derived classes
        //
        protected abstract void FinishCreation();

        protected DLGDesignController _designController;
        protected DLGMenuContainer _selectedMenu; // To remove the auto down lately
        protected DLGWidgetEditionData _tempWidgetData;
        protected DLGBaseCreateMoveCommand(DLGDesignController iDesignController)
        {
            _designController = iDesignController;
            // Paired with EndUpdate in FinishCreation or CancelUpdate in BaseCancel.
            _designController.DialogModel.BeginUpdate();
            
            _tempWidgetData = _designController.DesignerData;
            _tempWidgetData.FirstPointSet = false;
            _selectedMenu = null;
        }

        protected void UpdateLayoutState(Point iPosition)
        {
            // Update the temp widget data according
            // to the layout position under mouse
            //
            if (!_tempWidgetData.FirstPointSet)
            {
                // First phase: the container under the mouse is looked up from the root widget on
                // every call, so the target follows the cursor.
                DLGContainer container = DLGExplorationVisitor.FindContainer(_designController.RootWidget, iPosition);
                if (_selectedMenu != null)
                {
                    _selectedMenu.IsDown = false;
                    _selectedMenu = null;
                }
                if (container != null && container.IsMenuContainer)
                {
                    DLGMenuContainer menu = (DLGMenuContainer) container;
                    menu.IsDown = true;
                    _selectedMenu = menu;
                }
                _tempWidgetData.Container = container;
                // Container stays null here, which makes HandleMouseDown ignore the click.
                if (container == null)
                {
                    return;	//--DO NOTHING, position not on valid panel
                }

                DLGTempGridPosition tempPosition = container.LayoutManager.FindPositionOnContainer(iPosition);
                _tempWidgetData.Container = container;
                DLGGridLayoutData curr = _tempWidgetData.TempWidget.LayoutData;
                // Reset anchors
                //
                if (_tempWidgetData.OriginalGridConstraint != null)
                {
                    // Restore the anchors of OriginalGridConstraint on both the layout and drawing
                    // constraints, undoing anchor changes made while the widget hovered elsewhere.
                    curr.LayoutConstraint.Anchor = _tempWidgetData.OriginalGridConstraint.Anchor;
                    curr.DrawingConstraint.Anchor = _tempWidgetData.OriginalGridConstraint.Anchor;
                }

                _tempWidgetData.Position = tempPosition;
            }
            else
            {
                //-------------------------- Second point in grid
                // The temp widget cannot be dropped on a non layout panel
                //
                if (!_tempWidgetData.Container.IsLayoutContainer)
                {
                    return;
                }

                DLGLayoutContainer container = (DLGLayoutContainer) _tempWidgetData.Container;
                // Second corner of the span; together with Position it gives the rectangle of
                // cells the widget will cover.
                _tempWidgetData.Position2 = container.LayoutManager.FindPositionOnContainer(iPosition);
            }
        }

        protected CommandResult HandleMouseDown(Point iPosition)
        {
            UpdateLayoutState(iPosition);
            _designController.UpdateLayout();

            string res;
            //--Error Case
            if (_tempWidgetData.Container != null)
            {
                // A temp widget that overlaps others cannot be placed, so the click is ignored and
                // the command stays active.
                if (_tempWidgetData.Overlap)
                {
                    return CommandResult.Continue; // Nothing to do.
                }
                else if (!_tempWidgetData.Container.CanAddChild(_tempWidgetData.TempWidget, out res))
		        {
		            // The container's refusal reason is shown and placement continues, so the user
		            // can pick another spot.
		            VSDMessaging.ShowMessage(res);
		            return CommandResult.Continue;
                }
                else if (!_tempWidgetData.FirstPointSet)
		        {
                    if (_tempWidgetData.Container != null)
                    {
                        if (!_tempWidgetData.Container.IsLayoutContainer)
                        {
                            // Non-layout containers need no second point, so the widget is placed
                            // at once.
                            FinishCreation();
                            return CommandResult.Done;
                        }
                        else
                        {
                            _tempWidgetData.FirstPointSet = true;
                            DLGLayoutContainer container = (DLGLayoutContainer)_tempWidgetData.Container;
                            // Start the span on the same cell as the first point; later
                            // second-phase calls move Position2.
                            _tempWidgetData.Position2 = container.LayoutManager.FindPositionOnContainer(iPosition);
                        }
                    }
		        }
            }
            return CommandResult.Continue;
        }

        /// <summary>
        /// Cancel the command.
        /// </summary>
        public void BaseCancel()
        {
            if (_selectedMenu != null) _selectedMenu.IsDown=false;
            _tempWidgetData.Clear();
            _designController.DialogModel.CancelUpdate();
        }
    }
    #endregion
}
