/*
 * Places a new widget in a dialog: it is either built by type through the widget factory or given
 * ready-made, then follows the mouse and is dropped into the container and grid cells under it.
 * Mouse moves refresh the preview and anchors. On a layout container, a click fixes the first cell
 * and the release fixes the second; a non-layout container takes the widget on the first click.
 * FinishCreation commits the layout, adds the widget, runs DLGCreateAction for its name and ends
 * the model update.
 */
using System;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    #region Create
    internal class DLGCreationCommand : DLGBaseCreateMoveCommand, DLGIDesignCommand
    {
        private string _widgetType;	
        public string WidgetType
        {
            get { return _widgetType; }
        }

        // True if the command has been called with a mouse down event
        private bool _mouseDownOnCreation = false;

        public DLGCreationCommand(DLGDesignController iDesignController, string iWidgetType) :
            base(iDesignController)
        {
            _widgetType = iWidgetType;
            CreateWidget();
            _tempWidgetData.FirstPointSet = false;

            // The left button is already held, as when the command starts from a drag, so the next
            // mouse up must also do the first-click work.
            if ((Control.MouseButtons & MouseButtons.Left) != 0)
                _mouseDownOnCreation = true;
            else
                _mouseDownOnCreation = false;
        }

        public DLGCreationCommand(DLGDesignController iDesignController, DLGWidget iWidget) :
            base(iDesignController)
        {
            _widgetType = iWidget.WidgetType;
            _tempWidgetData.TempWidget = iWidget;
            _tempWidgetData.FirstPointSet = false;

            if ((Control.MouseButtons & MouseButtons.Left) != 0)
                _mouseDownOnCreation = true;
            else
                _mouseDownOnCreation = false;
        }

        private void CreateWidget()
        {
            //--Ask the factory to create the good widget
            DLGWidget currWidget = DLGWidgetFactory.CreateWidget(_widgetType, _designController.DialogModel, true);
            if (currWidget == null) 
            {
                // Cancel closes the model update opened by the base constructor before the
                // exception leaves.
                this.Cancel();    // To have again focus on this command
                string strMess = VSDGlobalResourceHandler.GetMessage("IDDDesignerMsg", "UnknownToolboxItem", _widgetType);
                throw new NotSupportedException( strMess);
            }
            //-- a tab container must contain at least one page
            if (currWidget.Behavior == DLGBehaviorType.TabContainer)
            {
                DLGTabContainer tabCont = (DLGTabContainer) currWidget;
                tabCont.AddPage();
            }
            currWidget.OnCreate();
            _tempWidgetData.TempWidget = currWidget;
        }

        public CommandResult OnMouseMove(Point iPosition)
        {
            UpdateLayoutState(iPosition);
            UpdateAnchors();
            _designController.Refresh();
            return CommandResult.Continue;
        }

        /// <summary>
        /// A widget spanning more than one cell is stretched: for example, Width 3 sets
        /// AttachedToRight, while a one-cell widget takes its CreateAttachedToRight default. The
        /// same rule applies vertically with Height.
        /// </summary>
        private void UpdateAnchors()
        {
            if (_tempWidgetData.TempWidget != null)
            {
                DLGWidget temp = _tempWidgetData.TempWidget;
                DLGGridLayoutConstraint constraint = _tempWidgetData.TempWidget.LayoutConstraint;
                
                // Horizontal and Vertical anchors update
                if (constraint.Width > 1)
                {
                    constraint.Anchor.AttachedToRight = true;
                }
                else
                {
                    constraint.Anchor.AttachedToRight = temp.CreateAttachedToRight;
                }

                if (constraint.Height > 1)
                {
                    constraint.Anchor.AttachedToBottom = true;
                }
                else
                {
                    constraint.Anchor.AttachedToBottom = temp.CreateAttachedToBottom;
                }
            }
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
            UpdateAnchors();

            CommandResult cr;
            // The release does the first-click work. On a non-layout container that finishes the
            // command; on a layout container it sets the first point with Position2 on the same
            // cell, so the block below places the widget on that single cell at once.
            if (_mouseDownOnCreation)
            {
                cr = HandleMouseDown(iPosition);
                if (cr == CommandResult.Done)
                {
                    return CommandResult.Done;
                }
                else
                {
                    _designController.UpdateLayout();
                }
            }

            // After a normal click, UpdateLayoutState above has set Position2 from the release
            // point, completing the span; an overlapping drop keeps the command running.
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
            // Children are previewed through their drawing constraints; copying them into the
            // layout constraints keeps that previewed arrangement.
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
                    // A position that falls before a row or column inserts a new one there, and
                    // the second insert is skipped when both corners name the same line. For
                    // example, if both are BeforeRow with Row 2, one row is inserted at 2, not
                    // two.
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

            // DLGCreateAction gets the new widget's name and runs while the model update is still
            // open.
            DLGCreateAction action = new DLGCreateAction(_designController.DialogModel, _designController.SelectedWidget.Name);
            action.Do();

            _designController.Refresh();
            // Closes the update begun in the base constructor.
            _designController.DialogModel.EndUpdate();
        }
        public CommandResult Cancel()
        {
            // A container temp widget is also removed from the design model; any other temp widget
            // is dropped along with the cleared temp data.
            if (_tempWidgetData.TempWidget != null && _tempWidgetData.TempWidget.IsContainer)
            {
                DLGContainer child = (DLGContainer) _tempWidgetData.TempWidget;
                _designController.DesignModel.RemoveWidget(child);
            }
            this.BaseCancel();
            // Done tells the caller this command is finished.
            return CommandResult.Done;
        }
        public bool IsActive()
        {
            return true;
        }
    }
    #endregion
}
