using System;
using System.Windows.Forms;
using System.Drawing;

using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// The command used for the selection and displacement in the designer window.
    /// This command displaces the command manager to the appropriate subcommand.
    /// </summary>

    internal class DLGSelectionCommand : DLGIDesignCommand
    {
        /// <summary>
        /// The distance is Manhattan. For example, 4 px right plus 3 px down gives 7, which exceeds
        /// 6 and turns a prepared move, resize or tab reorder into a real subcommand. Shorter
        /// travel keeps the gesture a plain click.
        /// </summary>
        private const int _minMoveDist = 6;

        private DLGDesignController _designController;
        private DLGResizeDirection _direction;

        private Point _commandStartPoint;
        private bool _canResize;
        private bool _canDisplace;

        private DLGSelectionSubCommandType _preparedCommand = DLGSelectionSubCommandType.Selection;
        private DLGWidget _preSelectedWidget;

        private DLGIDesignCommand _subCommand = null;
        private Point _oldMousePos;

        private DLGTabContainer _selectedTabContainer;

        // Used to deal with graphical aliases
        private DLGWidget _movedWidget;

        public DLGSelectionCommand(DLGDesignController iDesignController)
        {
            _designController = iDesignController;
            _canResize = false;
            _canDisplace = false;
            _preSelectedWidget = null;
            _oldMousePos = new Point();
            _designController.DrawingSurface.CtrlDown += new DLGEmptyHandler( DrawingSurface_CtrlDown );
            _designController.DrawingSurface.CtrlUp += new DLGEmptyHandler( DrawingSurface_CtrlUp );
        }

        /// <summary>
        /// When Ctrl is pressed during a move, the move is cancelled and a clone of the moved
        /// widget is placed by a creation command instead. Replaying the last mouse position shows
        /// the clone at once.
        /// </summary>
        void DrawingSurface_CtrlDown()
        {
            // If we are in the process of moving the widget,
            // and the Ctrl key has been depressed,
            // we should create a graphical alias for the moved widget to replace it.
            if( _subCommand is DLGMoveCommand )
            {
                _subCommand.Cancel();
                _designController.SelectedWidget = null;

                DLGWidget l_Widget = DLGWidgetFactory.CloneWidget( _movedWidget, _designController.DialogModel );
                _subCommand = new DLGCreationCommand( _designController, l_Widget );
                _subCommand.OnMouseMove( _oldMousePos );

                _designController.ChangeCursor( Cursors.Arrow );
            }
        }

        /// <summary>
        /// When Ctrl is released, the clone is dropped and the original widget is moved again from
        /// the current mouse position.
        /// </summary>
        void DrawingSurface_CtrlUp()
        {
            // if we are moving a graphical alias and the ctrl key is released
            // cancel the alias and create a real move :
            if( _subCommand is DLGCreationCommand )
            {
                _subCommand.Cancel();
                _subCommand = new DLGMoveCommand( _designController, _movedWidget );
                _subCommand.OnMouseMove( _oldMousePos );

                _designController.ChangeCursor( Cursors.SizeAll );
            }
        }


        /// <summary>
        /// 
        /// Called when the mouse is moved
        /// 
        /// </summary>
        /// <param name="iPosition">Mouse position</param>
        /// <returns>should be always Continue</returns>
        public CommandResult OnMouseMove(Point iPosition)
        {
            // To avoid flooding of the event, we do nothing, if the position hasn't changed.
            
            if (_oldMousePos.X == iPosition.X && _oldMousePos.Y == iPosition.Y)
                return CommandResult.Continue;

            _oldMousePos = iPosition;

            if (_preparedCommand != DLGSelectionSubCommandType.Selection)
            { // if we have prepared a subcommand 
                int length = Math.Abs(iPosition.X - _commandStartPoint.X) + Math.Abs(iPosition.Y - _commandStartPoint.Y);

                if (length > _minMoveDist)
                { // respect a minimum length before create the subcommand
                    if (_preparedCommand == DLGSelectionSubCommandType.Move)
                    {
                        // When design is not allowed, the message is shown and the preparation is
                        // still reset below, so it appears once per drag.
                        if (!_designController.DesignAllowed)
                        {
                            VSDMessaging.ShowNLSErrorMessage( "IDDDesignerMsg", "DesignOperationNotAllowed" );
                        }
                        else
                        { // created a move command
                            _movedWidget = _designController.SelectedWidget;

                            // If Ctrl is already held when the drag starts, the drag begins
                            // directly as a copy.
                            if( _designController.DrawingSurface.CtrlKeyDown )
                            {
                                DLGWidget l_Widget = DLGWidgetFactory.CloneWidget( _designController.SelectedWidget, _designController.DialogModel );
                                _designController.SelectedWidget = null;
                                _subCommand = new DLGCreationCommand( _designController, l_Widget );
                            }
                            else
                            {
                                _subCommand = new DLGMoveCommand(_designController, _designController.SelectedWidget);
                            }
                        }
                    }
                    else if (_preparedCommand == DLGSelectionSubCommandType.Resize)
                    {// created a resize command
                        // The press was consumed here, so the new command gets it replayed at the
                        // original point. Done means it refused to start, for example when the
                        // widget has no layout parent, and it is dropped.
                        _subCommand = new DLGResizeGridWidgetCommand(_designController, _direction);
                        if (_subCommand.OnMouseDown(_commandStartPoint) == CommandResult.Done)
                            _subCommand = null;
                    }
                    else if (_preparedCommand == DLGSelectionSubCommandType.ReorderTab)
                    {
                        _subCommand = new DLGReorderTabCommand(_designController, _selectedTabContainer);
                        if (_subCommand.OnMouseDown(_commandStartPoint) == CommandResult.Done)
                            _subCommand = null;
                    }

                    // Preparation is reset on every branch, so at most one subcommand is created
                    // per press.
                    _preSelectedWidget = null;
                    _preparedCommand = DLGSelectionSubCommandType.Selection;
                }
            }

            if (_subCommand != null)
            { // in a subcommade, let it Move
                _subCommand.OnMouseMove(iPosition);
            }
            else if (_preparedCommand == DLGSelectionSubCommandType.Selection)
            { // update the state only if in simple selection mode
                UpdateState(iPosition);
            }

            return CommandResult.Continue;
        }


        /// <summary>
        /// 
        /// Called when the left button of the mouse is pressed
        /// 
        /// </summary>
        /// <param name="iPosition">the position of the mouse</param>
        /// <returns>should be always Continue</returns>
        public CommandResult OnMouseDown(Point iPosition)
        {
            _preSelectedWidget = null;
            _preparedCommand = DLGSelectionSubCommandType.Selection;

            // While a subcommand runs, it receives the press and nothing else is processed.
            if (_subCommand != null)
            { // in a subcommade, let it fire the event
                if (_subCommand.OnMouseDown(iPosition) == CommandResult.Done)
                { // except if the subcommand returns that it is done.
                    _subCommand = null;
                }

                return CommandResult.Continue;
            }

            if (_designController.AnchorController != null)
            {// in anchor edition
                // is the click in the zone of the anchor controller ?
                if (_designController.AnchorController.IsOnAnchorsController(iPosition))
                {// in this case we manage the event
                    // The update is kept only when the anchor controller reports a change;
                    // otherwise it is cancelled.
                    _designController.DialogModel.BeginUpdate();

                    if (_designController.AnchorController.OnClick(iPosition) == true)
                    {
                        _designController.Refresh();
                        _designController.DialogModel.EndUpdate();
                    }
                    else
                    {
                        _designController.DialogModel.CancelUpdate();
                    }

                    return CommandResult.Continue;
                }
                else
                { // stop the anchor edition
                    _designController.AnchorController = null;
                }
            }

            // _canResize comes from the last hover update, so a handle wins over selecting the
            // widget lying beneath it.
            if (_canResize)
            {// User click in a resizable widget ...

                _preparedCommand = DLGSelectionSubCommandType.Resize;
                _commandStartPoint = iPosition;

                return CommandResult.Continue;
            }

            // To improve visibility, we look for a selectable widget at the position,
            // that can be selected or changed

            DLGWidget l_Widget = DLGExplorationVisitor.GetSelectedWidget(_designController.RootWidget, iPosition);
            if (l_Widget != null)
            {
                // A Ctrl-click on a widget that is already selected defers its deselection until
                // release, so that a Ctrl-drag can still copy it. An unselected widget is added at
                // once.
                if (_designController.CtrlKeyDown)
                {
                    bool l_IsWidgetSelected = _designController.SelectedWidgetsList.Contains(l_Widget);
                    if (!l_IsWidgetSelected)
                    {
                        _designController.ToggleWidgetSelection(l_Widget);
                    }
                    else
                    {
                        _preSelectedWidget = l_Widget;
                    }
                }
                else
                {
                    _designController.SelectedWidget = l_Widget;
                }

                if (( _designController.SelectedWidget != null ) && ( !_designController.HasMultipleSelection ))
                {
                    // A click on a tab header selects that page and prepares a reorder. Returning
                    // early keeps a move from being prepared.
                    if (_designController.SelectedWidget.Behavior == DLGBehaviorType.TabContainer)
                    {
                        DLGTabContainer l_TabContainer = (DLGTabContainer)_designController.SelectedWidget;
                        if (l_TabContainer.IsSelectPage(iPosition))
                        {
                            l_TabContainer.SelectTabPage(iPosition);
                            _designController.Refresh();

                            _selectedTabContainer = l_TabContainer;
                            _preparedCommand = DLGSelectionSubCommandType.ReorderTab;
                            _commandStartPoint = iPosition;

                            return CommandResult.Continue;
                        }
                    }
                }
            }

            UpdateState(iPosition);

            if (_canResize)
            {// change the mouse event according to the action of the mouse
                _preparedCommand = DLGSelectionSubCommandType.Resize;
                _commandStartPoint = iPosition;
            }

            // UpdateState returns as soon as it allows a resize, so at most one of these two flags
            // is set.
            if (_canDisplace)
            {
                _preparedCommand = DLGSelectionSubCommandType.Move;
                _commandStartPoint = iPosition;
            }

            return CommandResult.Continue;
        }

       /// <summary>
       /// 
       /// Called when the left button of the mouse is released
       /// 
       /// </summary>
       /// <param name="iPosition">the position of the mouse</param>
       /// <returns>should be always Continue</returns>
        public CommandResult OnMouseUp(Point iPosition)
        {
            _preparedCommand = DLGSelectionSubCommandType.Selection;

            // Deselection happens only if the button is released over the same widget.
            if (_preSelectedWidget != null)
            {
                DLGWidget l_Widget = DLGExplorationVisitor.GetSelectedWidget(_designController.RootWidget, iPosition);
                if (l_Widget == _preSelectedWidget)
                {
                    _designController.ToggleWidgetSelection(_preSelectedWidget);
                }

                // work done, clear the preSelection
                _preSelectedWidget = null;
            }

            if (_subCommand != null)
            {
                if (_subCommand.OnMouseUp(iPosition) == CommandResult.Done)
                { // except if the subcommand returns that it is done.
                    _subCommand = null;
                    UpdateState(iPosition);
                }
            }

            return CommandResult.Continue;
        }

       /// <summary>
       /// 
       /// Cancel the current subcommand
       /// 
       /// </summary>
       /// <returns>Continue</returns>
        public CommandResult Cancel()
        {
            _preparedCommand = DLGSelectionSubCommandType.Selection;
            
            if (_subCommand != null)
            {
                _subCommand.Cancel();
                _subCommand = null;
            }

            return CommandResult.Continue;
        }


        /// <returns>true while a subcommand is running</returns>
        public bool IsActive()
        {
            return (_subCommand != null);
        }


       /// <summary>
       /// update the state of the widgets and the cursor action at the mouse position
       /// </summary>
       /// <param name="iPosition"></param>
        private void UpdateState(Point iPosition)
        {
            Cursor l_newCursor = Cursors.Default;

            _canResize = false;
            _canDisplace = false;
            // With several widgets selected, neither resize nor move is offered and the cursor is
            // left unchanged.
            _direction = null;

            if( _designController.HasMultipleSelection )
                return;

            // test resize before test selection, to have more chance to resize
            if( _designController.WidgetGridController != null && _designController.CanBeResized(_designController.SelectedWidget) )
            {
                DLGResizeDirection l_direction = _designController.WidgetGridController.SelectedDirectionFromPosition(iPosition);
                if (l_direction != null)
                {
                    // Diagonal handles map to the diagonal cursors, and single edges map to
                    // horizontal or vertical ones.
                    if ((l_direction.Left && l_direction.Up) || (l_direction.Right && l_direction.Down))
                    {
                        l_newCursor = Cursors.SizeNWSE;
                    }
                    else if ((l_direction.Left && l_direction.Down) || (l_direction.Right && l_direction.Up))
                    {
                        l_newCursor = Cursors.SizeNESW;
                    }
                    else if (l_direction.Left || l_direction.Right)
                    { 
                        l_newCursor = Cursors.SizeWE;
                    }
                    else
                    {
                        l_newCursor = Cursors.SizeNS;
                    }

                    _canResize = true;
                    _direction = l_direction;
                    _designController.ChangeCursor(l_newCursor);
                    return;
                }
            }

            DLGWidget l_Widget = DLGExplorationVisitor.GetSelectedWidget(_designController.RootWidget, iPosition);
            // Over a tab header the default cursor is shown and moving is not offered, since a
            // press there reorders tabs.
            if ((l_Widget != null) && (l_Widget.Behavior == DLGBehaviorType.TabContainer))
            {
                DLGTabContainer l_TabContainer = (DLGTabContainer)l_Widget;
                if (l_TabContainer.IsSelectPage(iPosition))
                {
                    _designController.ChangeCursor(Cursors.Default);
                    return;
                }
            }

            if (_designController.SelectedWidget != null)
            {
                // Moving is offered only while hovering the widget that is already selected.
                if (l_Widget == _designController.SelectedWidget)
                {
                    if (_designController.CanBeMoved(l_Widget))
                    {
                        _canDisplace = true;
                        l_newCursor = Cursors.SizeAll;
                    }
                }
            }

            _designController.ChangeCursor(l_newCursor);
        }
        


        /// <summary>
        /// subcommand type for the command manager
        /// 
        /// Selection : select or deselect widgets
        /// Move : displaces or copy the widget
        /// Resize : resizes the widget
        /// </summary>
        private enum DLGSelectionSubCommandType
        {
            Selection,
            Move,
            Resize,
            /// <summary>
            /// Dragging a tab page header of a tab container.
            /// </summary>
            ReorderTab
        }
    }
}
