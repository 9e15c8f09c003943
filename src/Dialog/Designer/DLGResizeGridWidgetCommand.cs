/*
 * Resizes a widget inside a grid layout container by dragging one of its edges or corners across
 * grid cells. OnMouseDown must run first: it opens a model update, takes the widget out of its
 * container, leaves a placeholder holding the original cell span, and records a fixed opposite
 * corner in DesignerData.Position. Each OnMouseMove turns the mouse position into the grid cell of
 * the moving corner and stores it in DesignerData.Position2. OnMouseUp either commits the drawing
 * constraints, inserting rows or columns where asked, or rolls everything back through Cancel;
 * both paths put the widget back in place of the placeholder.
 */
using System.Windows.Forms;
using System.Drawing;

using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// A command that resizes a widget with positions into a grid
    /// </summary>
    internal class DLGResizeGridWidgetCommand : DLGIDesignCommand
    {
        /// <summary>
        /// Pixels by which the tracked point is pushed inward from the dragged edge; the offset
        /// itself is computed in OnMouseDown.
        /// </summary>
        private const int _resizingDecal = 10;

        private DLGDesignController _designController;
        private DLGResizeDirection _direction;

        private DLGLayoutContainer _parentContainer;
        private DLGGridLayoutConstraint _originalConstraint;
        private DLGWidget _selectedWidget;
        /// <summary>
        /// Offset added to every later mouse position, so the grid lookup tracks a point near the
        /// dragged edge rather than the cursor itself.
        /// </summary>
        private Point _decal;
        /// <summary>
        /// Grid cell of the dragged corner at mouse down; SetBorderPosition keeps its row or column
        /// for any axis that is not being resized.
        /// </summary>
        private DLGTempGridPosition _defaultGridPos2;
        /// <summary>
        /// Placeholder carrying the original constraint and size, so the widget's cells stay
        /// occupied while the widget itself is out of the container.
        /// </summary>
        private DLGWidget _voidWidget;


       /// <summary>
       /// 
       /// Constructs a command that will resize the gridded widget of the container.
       /// 
       /// </summary>
       /// <param name="iDesignController">the controller of the designer window</param>
       /// <param name="iDirection">the direction od the resizing</param>
        public DLGResizeGridWidgetCommand( DLGDesignController iDesignController, DLGResizeDirection iDirection )
        {
            // Only stores its arguments; all per-drag state is set in OnMouseDown, which must run
            // before the other handlers.
            _designController = iDesignController;
            _direction = iDirection;
        }

       
        /// <summary>
        /// 
        /// Called when the mouse is moved
        /// 
        /// </summary>
        /// <param name="iPosition">the position of the mouse</param>
        /// <returns> should be always Continue</returns>
        public CommandResult OnMouseMove(Point iPosition)
        {
            // Recomputes DesignerData.Position2 from the new mouse position before redrawing.
            SetBorderPosition(iPosition);
            _designController.Refresh();
            return CommandResult.Continue;
        }
                
       
        /// <summary>
        /// 
        /// Called when the left button is pressed
        /// 
        /// </summary>
        /// <param name="iPosition">the position of the mouse</param>
        /// <returns> should be always Continue</returns>
        public CommandResult OnMouseDown(Point iPosition)
        {
            // Returning Done here leaves no update open and changes nothing, and the selection
            // command then drops this command.
            if (_designController.SelectedWidget.ParentContainer == null)
                return CommandResult.Done;

            if (!_designController.SelectedWidget.ParentContainer.IsLayoutContainer)
                return CommandResult.Done;

            // Closed by exactly one of EndUpdate or CancelUpdate, either in OnMouseUp or in
            // Cancel.
            _designController.DialogModel.BeginUpdate();

            _designController.InCommand = true;

            _parentContainer = (DLGLayoutContainer)_designController.SelectedWidget.ParentContainer;
            _designController.DesignerData.Container = _parentContainer;

            _selectedWidget = _designController.SelectedWidget;

            _designController.DesignerData.TempWidget = _selectedWidget;

            // The widget is taken out before the placeholder with the same constraint is added, so
            // the two never sit in the container together.
            _parentContainer.RemoveChild(_selectedWidget);

            // Field-by-field copy kept for Cancel and for the change test in OnMouseUp.
            _originalConstraint = new DLGGridLayoutConstraint();
            DLGGridLayoutConstraint c = _selectedWidget.LayoutConstraint;
            _originalConstraint.Col = c.Col;
            _originalConstraint.Row = c.Row;
            _originalConstraint.Width = c.Width;
            _originalConstraint.Height = c.Height;
            _originalConstraint.Anchor = c.Anchor;

            _voidWidget = DLGWidgetFactory.CreateVoidWidget();
            _voidWidget.LayoutConstraint = _originalConstraint;

            _voidWidget.SetMinimalSize(_selectedWidget.CurrentSize);

            _parentContainer.AddChild(_voidWidget);

            int row;
            int col;

            // Fixed corner: the side opposite each dragged edge. Example: Col 2 and Width 3
            // dragged left gives column 4; dragged right, or not dragged horizontally, gives
            // column 2.
            if (_direction.Left)
                col = c.Col + c.Width - 1;
            else if (_direction.Right)
                col = c.Col;
            else
                col = c.Col;

            if (_direction.Up)
                row = c.Row + c.Height - 1;
            else if (_direction.Down)
                row = c.Row;
            else
                row = c.Row;

            _designController.DesignerData.Position = new DLGTempGridPosition( row, col, false, false );

            // Moving corner starts on the dragged edges; on an axis not being resized it is the
            // far end, so with Col 2 and Width 3 the pair still spans columns 2 to 4.
            if (_direction.Left)
                col = c.Col;
            else if (_direction.Right)
                col = c.Col + c.Width - 1;
            else
                col = c.Col + c.Width - 1;

            if (_direction.Up)
                row = c.Row;
            else if (_direction.Down)
                row = c.Row + c.Height - 1;
            else
                row = c.Row + c.Height - 1;

            _defaultGridPos2 = new DLGTempGridPosition( row, col, false, false );

            _decal = new Point();

            // Places the tracked point 10 pixels inside the dragged edge, whatever the grab
            // offset. Example: left edge at X 100 and mouse at 98 give 12, so the first lookup
            // uses X 110. An axis that is not dragged keeps an offset of 0.
            if (_direction.Left)
                _decal.X = _selectedWidget.FullDrawingPosition.Left - iPosition.X + _resizingDecal;
            else if (_direction.Right)
                _decal.X = _selectedWidget.FullDrawingPosition.Right - iPosition.X - _resizingDecal;

            if (_direction.Up)
                _decal.Y = _selectedWidget.FullDrawingPosition.Top - iPosition.Y + _resizingDecal;
            else if (_direction.Down)
                _decal.Y = _selectedWidget.FullDrawingPosition.Bottom - iPosition.Y - _resizingDecal;

            SetBorderPosition( iPosition );
            _designController.Refresh();

            return CommandResult.Continue;
        }


       /// <summary>
       /// 
       /// Called when the mouse button is released
       /// 
       /// </summary>
       /// <param name="iPosition">the position of the mouse</param>
       /// <returns> should be always Done when the command is really applied</returns>
       public CommandResult OnMouseUp( Point iPosition )
        {
            // Overlap is read from DesignerData, not computed here; an overlapping result undoes
            // the whole resize.
            if( _designController.DesignerData.Overlap )
            {
                Cancel();
                return CommandResult.Done;
            }

            // Compares the widget's current constraint with the copy taken at mouse down; if
            // nothing differs, nothing is committed.
            bool l_RowOrColChanged = false;
            if( _selectedWidget.LayoutConstraint.Row != _originalConstraint.Row )
                l_RowOrColChanged = true;
            if( _selectedWidget.LayoutConstraint.Col != _originalConstraint.Col )
                l_RowOrColChanged = true;
            if( _selectedWidget.LayoutConstraint.Width != _originalConstraint.Width )
                l_RowOrColChanged = true;
            if( _selectedWidget.LayoutConstraint.Height != _originalConstraint.Height )
                l_RowOrColChanged = true;

            if( l_RowOrColChanged )
            {
                // the drawing constraints are used to display the widget at the end of the OnMouseMove.
                foreach( DLGWidget w in _parentContainer.DisplayedChildren )
                {
                    w.LayoutConstraint = w.DrawingConstraint;
                }

                DLGGridResizableModel l_GridResizableModel = _designController.SelectedLayoutManager.GridResizableModel;

                DLGTempGridPosition l_TempPos1 = _designController.DesignerData.Position;
                DLGTempGridPosition l_TempPos2 = _designController.DesignerData.Position2;


                // Rows and columns are inserted only where a position asks for one; the second
                // insert is skipped when both ask for the same index, so that index is not
                // inserted twice.
                if( l_TempPos1.BeforeRow )
                    l_GridResizableModel.InsertRow( l_TempPos1.Row );

                if( l_TempPos2.BeforeRow && !( l_TempPos1.BeforeRow && l_TempPos1.Row==l_TempPos2.Row ) )
                    l_GridResizableModel.InsertRow( l_TempPos2.Row );

                if( l_TempPos1.BeforeCol )
                    l_GridResizableModel.InsertCol( l_TempPos1.Col );

                if( l_TempPos2.BeforeCol && !( l_TempPos1.BeforeCol && l_TempPos1.Col==l_TempPos2.Col) )
                    l_GridResizableModel.InsertCol( l_TempPos2.Col );
            }

            // Swaps the placeholder back out for the widget on both the commit path and the
            // no-change path.
            _parentContainer.RemoveChild(_voidWidget);
            _parentContainer.AddChild(_selectedWidget);
            _designController.DesignerData.Clear();

            // Finaly select the widget because its constraint may has changed
            _designController.SelectedWidget = _selectedWidget;

            _designController.InCommand = false;

            // An unchanged resize cancels the update, so it leaves no model change.
            if( l_RowOrColChanged )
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


       /// <summary>
       /// 
       /// Cancels the current command
       /// 
       /// </summary>
       /// <returns>Done</returns>
        public CommandResult Cancel()
        {
            // The constraint is restored before the widget is re-added, so it returns to its
            // original cells.
            _selectedWidget.LayoutConstraint = _originalConstraint;

            _parentContainer.RemoveChild(_voidWidget);
            _parentContainer.AddChild(_selectedWidget);
            _designController.DesignerData.Clear();

            _designController.InCommand = false;

            _designController.DialogModel.CancelUpdate();
            _designController.Refresh();

            return CommandResult.Done;
        }


        /// <returns>true</returns>
        public bool IsActive()
        {
            // Stays active for as long as it exists; the selection command discards it once a
            // handler returns Done.
            return true;
        }


        /// <summary>
        /// Builds DesignerData.Position2 from the mouse: the dragged row or column follows the grid
        /// cell under the offset point but is clamped so it never passes the fixed corner; other
        /// axes keep _defaultGridPos2.
        /// </summary>
        private void SetBorderPosition(Point iPosition)
        {
            DLGTempGridPosition l_RowCol1 = _designController.DesignerData.Position;

            Point newPos = new Point( iPosition.X + _decal.X, iPosition.Y + _decal.Y );
            DLGTempGridPosition l_RowCol2 = _parentContainer.LayoutManager.FindPositionOnContainer( newPos );
            int row, col;
            bool beforeRow = false, beforeCol = false;

            row = _defaultGridPos2.Row;
            col = _defaultGridPos2.Col;

            // Left accepts the fixed column itself and carries its BeforeCol flag; Right needs a
            // strictly greater column, and on a tie keeps the fixed column with BeforeCol false.
            // Example: with fixed column 4, a lookup of column 6 while dragging left gives 4.
            if( _direction.Left )
            {
                if( l_RowCol2.Col <= l_RowCol1.Col )
                {
                    col = l_RowCol2.Col;
                    beforeCol = l_RowCol2.BeforeCol;
                }
                else
                    col = l_RowCol1.Col;
            }
            else if( _direction.Right )
            {
                if( l_RowCol2.Col > l_RowCol1.Col )
                {
                    col = l_RowCol2.Col;
                    beforeCol = l_RowCol2.BeforeCol;
                }
                else
                    col = l_RowCol1.Col;
            }

            // Rows follow the same rule: Up accepts rows up to the fixed one, Down only rows past
            // it.
            if( _direction.Up )
            {
                if( l_RowCol2.Row <= l_RowCol1.Row )
                {
                    row = l_RowCol2.Row;
                    beforeRow = l_RowCol2.BeforeRow;
                }
                else
                    row = l_RowCol1.Row;
            }
            else if( _direction.Down )
            {
                if( l_RowCol2.Row > l_RowCol1.Row )
                {
                    row = l_RowCol2.Row;
                    beforeRow = l_RowCol2.BeforeRow;
                }
                else
                    row = l_RowCol1.Row;
            }

            _designController.DesignerData.Position2 = new DLGTempGridPosition( row, col, beforeRow, beforeCol );
        }
    }
}
