/*
 * Interprets pointer positions over a dialog's grid layout in the designer and turns them into
 * layout edits in the margins around the root widget. UpdateSelection first decides which layout
 * container the placed widget or the current selection belongs to. FindGridPosition and
 * UpdateGridResizableState then dispatch on the resulting controller type. In container mode, a
 * position beside a row or column toggles its resizable flag in the grid model. In widget mode,
 * span data merged by GetFirstWidgetData and GetNextWidgetData drives toggling the last spanned
 * row or column and the widget edge attachments. The Find methods store their results in shared
 * fields that the Update methods and the accessors read back.
 */
using System.Drawing;

using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
   /// <summary>
   /// Layout Mode Controller.
   /// </summary>
   internal class DLGLayoutController
   {
      #region Members

      private DLGDesignController _designController;
      private DLGDesignModel _designModel;

      /// <summary>
      /// Row index found by the last Find call, or -1 when nothing was hit; in widget mode it is
      /// set to 0 only as a marker that the pointer lies inside the merged row span.
      /// </summary>
      private int _selectedRow;
      /// <summary>
      /// Column counterpart of _selectedRow: -1 for no hit, and in widget mode 0 marks a pointer
      /// inside the merged column span.
      /// </summary>
      private int _selectedCol;
      /// <summary>
      /// True when the pointer is within 5 pixels of a grid line rather than inside a row or column
      /// band; FindGridLayoutPosition sets it for column lines as well as row lines.
      /// </summary>
      private bool _beforeRow;
      /// <summary>
      /// Left Empty until UpdateSelection finds a layout container; this value drives the dispatch
      /// in FindGridPosition and UpdateGridResizableState.
      /// </summary>
      private DLGLayoutControllerType _controllerType;
      private DLGLayoutContainer _selectedContainer;

      /// <summary>
      /// Horizontal merge state: it stays true only while every merged widget starts and ends in
      /// the same columns, and the column and left/right fields below are updated only while it is
      /// true.
      /// </summary>
      private bool _useHorizontalResizing;
      private int _firstWidgetCol;
      private int _lastWidgetCol;
      private bool _widgetColResizable;
      private bool _widgetAttachedToLeft;
      private bool _widgetAttachedToRight;

      /// <summary>
      /// Vertical merge state, mirroring the horizontal one with rows and top/bottom attachments.
      /// </summary>
      private bool _useVerticalResizing;
      private int _firstWidgetRow;
      private int _lastWidgetRow;
      private bool _widgetRowResizable;
      private bool _widgetAttachedToTop;
      private bool _widgetAttachedToBottom;

      /// <summary>
      /// Edge band hit by FindWidgetPosition, or None when the pointer is in no attachment band.
      /// </summary>
      private DLGWidgetAttachmentType _selectedAttachment;

      #endregion Members

      #region Accessors

      /// <summary>
      /// The type of the controller.
      /// </summary>
      public DLGLayoutControllerType ControllerType
      {
         get { return _controllerType; }
      }

      /// <summary>
      /// The selected row index.
      /// </summary>
      public int SelectedRow
      {
         get { return _selectedRow; }
      }

      /// <summary>
      /// The selected col index.
      /// </summary>
      public int SelectedCol
      {
         get { return _selectedCol; }
      }

      /// <summary>
      /// True if the mouse is before the row.
      /// </summary>
      public bool BeforeRow
      {
         get { return _beforeRow; }
      }

      /// <summary>
      /// True if the widget can be resized horizontally.
      /// </summary>
      public bool UseHorizontalResizing
      {
         get { return _useHorizontalResizing; }
      }

      /// <summary>
      /// The index of the first widget col.
      /// </summary>
      public int FirstWidgetCol
      {
         get { return _firstWidgetCol; }
      }

      /// <summary>
      /// The index of the last widget col.
      /// </summary>
      public int LastWidgetCol
      {
         get { return _lastWidgetCol; }
      }

      /// <summary>
      /// True if the widget col can be resized.
      /// </summary>
      public bool WidgetColResizable
      {
         get { return _widgetColResizable; }
      }

      /// <summary>
      /// True if the widget is attached to left.
      /// </summary>
      public bool WidgetAttachedToLeft
      {
         get { return _widgetAttachedToLeft; }
      }

      /// <summary>
      /// True if the widget is attached to right.
      /// </summary>
      public bool WidgetAttachedToRight
      {
         get { return _widgetAttachedToRight; }
      }

      /// <summary>
      /// True if the widget can be resized vertically.
      /// </summary>
      public bool UseVerticalResizing
      {
         get { return _useVerticalResizing; }
      }

      /// <summary>
      /// The index of the first widget row.
      /// </summary>
      public int FirstWidgetRow
      {
         get { return _firstWidgetRow; }
      }

      /// <summary>
      /// The index of the last widget row.
      /// </summary>
      public int LastWidgetRow
      {
         get { return _lastWidgetRow; }
      }

      /// <summary>
      /// True if the widget row can be resized.
      /// </summary>
      public bool WidgetRowResizable
      {
         get { return _widgetRowResizable; }
      }

      /// <summary>
      /// True if the widget is attached to top.
      /// </summary>
      public bool WidgetAttachedToTop
      {
         get { return _widgetAttachedToTop; }
      }

      /// <summary>
      /// True if the widget is attached to bottom.
      /// </summary>
      public bool WidgetAttachedToBottom
      {
         get { return _widgetAttachedToBottom; }
      }

      /// <summary>
      /// The parent container, if any.
      /// </summary>
      public DLGLayoutContainer SelectedContainer
      {
         get { return _selectedContainer; }
      }

      /// <summary>
      /// The selected attachment.
      /// </summary>
      public DLGWidgetAttachmentType SelectedAttachment
      {
         get { return _selectedAttachment; }
      }

      /// <summary>
      /// The selected layout manager.
      /// </summary>
      public DLGGridLayoutManager SelectedLayoutManager
      {
         // Null whenever no layout container is selected, so callers must check the result before
         // using it.
         get { return _selectedContainer == null ? null : _selectedContainer.LayoutManager; }
      }

      #endregion Accessors

      #region Constructor

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="iDesignController">The controller.</param>
      public DLGLayoutController(DLGDesignController iDesignController)
      {
         _designController = iDesignController;
         // The design model reference is taken once here, and positions are later measured against
         // its root widget.
         _designModel = _designController.DesignModel;
      }

      #endregion Constructor

      #region Methods

      /// <summary>
      /// Update the selection.
      /// </summary>
      public void UpdateSelection()
      {
         // Reset first, so every early return below leaves the controller Empty with no container.
         _controllerType = DLGLayoutControllerType.Empty;
         _selectedContainer = null;

         // A widget being placed takes priority over the current selection, and its target
         // container comes from the designer data.
         if (_designController.DesignerData.TempWidget != null)
         {
            DLGContainer containerFound = _designController.DesignerData.Container;
            if ((containerFound != null) && (containerFound is DLGLayoutContainer))
            {
               _selectedContainer = (DLGLayoutContainer) containerFound;
               _controllerType = DLGLayoutControllerType.Container;
            }
         }
         else if (_designController.SelectedWidget != null)
         {
            // For a multiple selection, a container is chosen only when every selected widget has
            // the same layout-container parent; one mismatch, or an empty list, leaves the
            // controller Empty.
            if (_designController.HasMultipleSelection)
            {
               if (_designController.SelectedWidgetsList.Count == 0) return;

               DLGWidget widget = _designController.SelectedWidgetsList[0];
               DLGContainer containerFound = widget.ParentContainer;
               if ((containerFound == null) || !(containerFound is DLGLayoutContainer)) return;
               foreach (DLGWidget selectedWidget in _designController.SelectedWidgetsList)
               {
                  if (selectedWidget.ParentContainer != containerFound) return;
               }

               _controllerType = DLGLayoutControllerType.Container;
               _selectedContainer = (DLGLayoutContainer)containerFound;
            }
            else if (_designController.SelectedWidget is DLGLayoutContainer)
            {
               // A selected layout container is itself the container to edit.
               _selectedContainer = (DLGLayoutContainer)_designController.SelectedWidget;
               _controllerType = DLGLayoutControllerType.Container;
            }
            else
            {
               // Any other single widget selects its parent, provided that parent is a layout
               // container.
               DLGContainer containerFound = _designController.SelectedWidget.ParentContainer;
               if ((containerFound == null) || !(containerFound is DLGLayoutContainer)) return;
               _controllerType = DLGLayoutControllerType.Container;
               _selectedContainer = (DLGLayoutContainer)containerFound;
            }
         }
      }

      /// <summary>
      /// Initialize the data with the first widget.
      /// </summary>
      /// <param name="iWidget">The widget.</param>
      private void GetFirstWidgetData(DLGWidget iWidget)
      {
         // Requires _selectedContainer to be set, because the resizable checks below query its
         // grid model.
         DLGGridLayoutConstraint layoutConstraint = iWidget.LayoutConstraint;

         _useHorizontalResizing = true;
         _firstWidgetCol = layoutConstraint.Col;
         // Last spanned column: a widget at Col 2 with Width 3 covers columns 2, 3 and 4, so this
         // value is 4.
         _lastWidgetCol = layoutConstraint.Col + layoutConstraint.Width - 1;
         _widgetAttachedToLeft = layoutConstraint.Anchor.AttachedToLeft;
         _widgetAttachedToRight = layoutConstraint.Anchor.AttachedToRight;
         // A constant-width anchor makes the column not resizable regardless of the grid;
         // otherwise the grid model's flag for the last spanned column decides.
         if (layoutConstraint.Anchor.ConstantWidth)
         {
            _widgetColResizable = false;
         }
         else
         {
            _widgetColResizable = _selectedContainer.GridModel.IsColResizable(_lastWidgetCol);
         }

         _useVerticalResizing = true;
         _firstWidgetRow = layoutConstraint.Row;
         // Same span rule vertically: Row 1 with Height 2 gives last row 2.
         _lastWidgetRow = layoutConstraint.Row + layoutConstraint.Height - 1;
         _widgetAttachedToTop = layoutConstraint.Anchor.AttachedToTop;
         _widgetAttachedToBottom = layoutConstraint.Anchor.AttachedToBottom;
         if (layoutConstraint.Anchor.ConstantHeight)
         {
            _widgetRowResizable = false;
         }
         else
         {
            _widgetRowResizable = _selectedContainer.GridModel.IsRowResizable(_lastWidgetRow);
         }
      }

      /// <summary>
      /// Merge the data with the next widgets.
      /// </summary>
      /// <param name="iWidget">The widget.</param>
      private void GetNextWidgetData(DLGWidget iWidget)
      {
         // Folds one more widget into the state set by GetFirstWidgetData; each flag can only go
         // from true to false, so the result describes what the whole selection shares.
         DLGGridLayoutConstraint layoutConstraint = iWidget.LayoutConstraint;

         if (_useHorizontalResizing)
         {
            // A different start or end column turns horizontal editing off for the whole
            // selection, and the column flags are no longer updated.
            if (_firstWidgetCol != layoutConstraint.Col)
            {
               _useHorizontalResizing = false;
            }
            else if (_lastWidgetCol != layoutConstraint.Col + layoutConstraint.Width - 1)
            {
               _useHorizontalResizing = false;
            }
            else
            {
               // Attachments are ANDed: the merged flag stays true only if every widget is
               // attached on that side.
               if (_widgetAttachedToLeft)
               {
                  _widgetAttachedToLeft = layoutConstraint.Anchor.AttachedToLeft;
               }
               if (_widgetAttachedToRight)
               {
                  _widgetAttachedToRight = layoutConstraint.Anchor.AttachedToRight;
               }
               if (_widgetColResizable)
               {
                  if (layoutConstraint.Anchor.ConstantWidth)
                  {
                     _widgetColResizable = false;
                  }
                  else
                  {
                     _widgetColResizable = _selectedContainer.GridModel.IsColResizable(_lastWidgetCol);
                  }
               }
            }
         }

         // The vertical merge mirrors the horizontal one, using rows, heights and top/bottom
         // attachments.
         if (_useVerticalResizing)
         {
            if (_firstWidgetRow != layoutConstraint.Row)
            {
               _useVerticalResizing = false;
            }
            else if (_lastWidgetRow != layoutConstraint.Row + layoutConstraint.Height - 1)
            {
               _useVerticalResizing = false;
            }
            else
            {
               if (_widgetAttachedToTop)
               {
                  _widgetAttachedToTop = layoutConstraint.Anchor.AttachedToTop;
               }
               if (_widgetAttachedToBottom)
               {
                  _widgetAttachedToBottom = layoutConstraint.Anchor.AttachedToBottom;
               }
               if (_widgetRowResizable)
               {
                  if (layoutConstraint.Anchor.ConstantHeight)
                  {
                     _widgetRowResizable = false;
                  }
                  else
                  {
                     _widgetRowResizable = _selectedContainer.GridModel.IsRowResizable(_lastWidgetRow);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Find the position in the grid layout.
      /// </summary>
      /// <param name="iPosition">The position.</param>
      private void FindGridLayoutPosition(Point iPosition)
      {
         // Reset the results so that an early return or a miss reports no row, no column and no
         // attachment.
         _selectedAttachment = DLGWidgetAttachmentType.None;
         _selectedRow = -1;
         _selectedCol = -1;
         _beforeRow = false;

         if (_selectedContainer == null) return;

         // Line positions come from the design controller's selected layout manager and are
         // compared in container coordinates, hence the subtraction of the container's drawing
         // origin below.
         DLGLayoutManager layoutManager = _designController.SelectedLayoutManager;
         int[] rowsPositions = layoutManager.DrawingRowsPositions;
         int[] colsPositions = layoutManager.DrawingColsPositions;

         Point position = iPosition;
         position.X = position.X - _selectedContainer.DrawingPosition.X;
         position.Y = position.Y - _selectedContainer.DrawingPosition.Y;

         // If we are in Horizontal grid part, look for row resizable.
         Rectangle rootPosition = _designModel.RootWidget.DrawingPosition;
         int nbRows = 0;
         int nbCols = 0;

         // Row lookup applies when the pointer is left of the root widget or in the 100-pixel
         // strip to its right; the column branch is tried only when this test fails.
         if ((iPosition.X < rootPosition.Left) || (iPosition.X > rootPosition.Right && iPosition.X < rootPosition.Right + 100))
         {
            nbRows = rowsPositions.Length - 1;
            if (position.Y > (rowsPositions[0] - 5))
            {
               for (int indexRow = 1; indexRow <= nbRows; indexRow++)
               {
                  if (position.Y < rowsPositions[indexRow - 1] + 5)
                  {
                     _beforeRow = true;
                     _selectedRow = indexRow - 1;
                     break;
                  }

                  if (position.Y < rowsPositions[indexRow] - 5)
                  {
                     _selectedRow = indexRow - 1;
                     break;
                  }
               }

               // After the loop only the final line remains; its index equals the row count, one
               // past the last real row.
               if (_selectedRow < 0)
               {
                  if (position.Y < rowsPositions[nbRows] + 5)
                  {
                     _beforeRow = true;
                     _selectedRow = nbRows;
                  }
               }
            }
         }

         // If we are in Vertical grid part, look for col resizable.
         else if (iPosition.Y < rootPosition.Top || (iPosition.Y > rootPosition.Bottom && iPosition.Y < rootPosition.Bottom + 100))
         {
            // Columns use the same 5-pixel line bands as rows, and _beforeRow marks a column line
            // here too.
            nbCols = colsPositions.Length - 1;
            if (position.X > (colsPositions[0] - 5))
            {
               for (int indexCol = 1; indexCol <= nbCols; indexCol++)
               {
                  if (position.X < colsPositions[indexCol - 1] + 5)
                  {
                     _beforeRow = true;
                     _selectedCol = indexCol - 1;
                     break;
                  }

                  if (position.X < colsPositions[indexCol] - 5)
                  {
                     _selectedCol = indexCol - 1;
                     break;
                  }
               }

               if (_selectedCol < 0)
               {
                  if (position.X < colsPositions[nbCols] + 5)
                  {
                     _beforeRow = true;
                     _selectedCol = nbCols;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Find the position in the widget.
      /// </summary>
      /// <param name="iPosition">The position.</param>
      private void FindWidgetPosition(Point iPosition)
      {
         _selectedAttachment = DLGWidgetAttachmentType.None;
         _selectedRow = -1;
         _selectedCol = -1;
         _beforeRow = false;

         if (_selectedContainer == null) return;

         DLGLayoutManager layoutManager = _designController.SelectedLayoutManager;
         int[] rowsPositions = layoutManager.DrawingRowsPositions;
         int[] colsPositions = layoutManager.DrawingColsPositions;

         Point position = iPosition;
         position.X = position.X - _selectedContainer.DrawingPosition.X;
         position.Y = position.Y - _selectedContainer.DrawingPosition.Y;

         // If we are in Horizontal grid part, look for attachment and constant size.
         Rectangle rootPosition = _designModel.RootWidget.DrawingPosition;
         int startPosition;
         int endPosition;
         // The row and column tests below are separate ifs, so near a corner of the root widget
         // both can run and the column test may replace the attachment chosen by the row test.
         if (iPosition.X < rootPosition.Left || (iPosition.X > rootPosition.Right && iPosition.X < rootPosition.Right + 100))
         {
            if (_useVerticalResizing)
            {
               // Span edges come from the merged first and last rows; the end edge is the line
               // after the last row, so the merged data must match this container's grid.
               startPosition = rowsPositions[_firstWidgetRow];
               endPosition = rowsPositions[_lastWidgetRow + 1];
               // With start 30 and end 90, Y in [35, 85) is inside the span, [5, 25) is the Top
               // band and [95, 115) is the Bottom band; the 5-pixel gaps around each edge select
               // nothing.
               if (position.Y >= startPosition + 5 && position.Y < endPosition - 5)
               {
                  _selectedRow = 0;
               }
               else if (position.Y >= startPosition - 20 - 5 && position.Y < startPosition - 5)
               {
                  _selectedAttachment = DLGWidgetAttachmentType.Top;
               }
               else if (position.Y >= endPosition + 5 && position.Y < endPosition + 20 + 5)
               {
                  _selectedAttachment = DLGWidgetAttachmentType.Bottom;
               }
            }
         }

         // If we are in Vertical grid part, look for attachment and constant size.
         if (iPosition.Y < rootPosition.Top || (iPosition.Y > rootPosition.Bottom && iPosition.Y < rootPosition.Bottom + 100))
         {
            if (_useHorizontalResizing)
            {
               // Columns use the same bands: inside the span marks the column, a 20-pixel band
               // left of the start edge selects Left, and a band right of the end edge selects
               // Right.
               startPosition = colsPositions[_firstWidgetCol];
               endPosition = colsPositions[_lastWidgetCol + 1];
               if (position.X >= startPosition + 5 && position.X < endPosition - 5)
               {
                  _selectedCol = 0;
               }
               else if (position.X >= startPosition - 20 - 5 && position.X < startPosition - 5)
               {
                  _selectedAttachment = DLGWidgetAttachmentType.Left;
               }
               else if (position.X >= endPosition + 5 && position.X < endPosition + 20 + 5)
               {
                  _selectedAttachment = DLGWidgetAttachmentType.Right;
               }
            }
         }
      }

      /// <summary>
      /// Find the grid position for the iPosition.
      /// </summary>
      /// <param name="iPosition">The position.</param>
      public void FindGridPosition(Point iPosition)
      {
         // Any type other than Container, including Empty, goes to the widget lookup, which
         // returns at once if no container is set.
         if (_controllerType == DLGLayoutControllerType.Container)
         {
            FindGridLayoutPosition(iPosition);
         }
         else
         {
            FindWidgetPosition(iPosition);
         }
      }

      /// <summary>
      /// Update the state for the iPosition.
      /// </summary>
      /// <param name="iPosition">The position.</param>
      private void UpdateGridLayoutState(Point iPosition)
      {
         // Only reached in Container mode, where UpdateSelection has always set
         // _selectedContainer.
         DLGLayoutManager layoutManager = _selectedContainer.LayoutManager;

         DLGGridResizableModel gridResizableModel = layoutManager.GridResizableModel;

         // Get the root widget position.
         Rectangle rootPosition = _designModel.RootWidget.DrawingPosition;

         FindGridLayoutPosition(iPosition);

         // Nothing is toggled while the pointer is on a grid line; only a position inside a row or
         // column band counts.
         if (_beforeRow == false)
         {
            if (_selectedCol >= 0)
            {
               // The column is toggled only within 8 pixels above or below the root widget, a band
               // narrower than the region used to find it, so positions farther out find a column
               // but change nothing.
               if ((iPosition.Y < rootPosition.Top && iPosition.Y > rootPosition.Top - 8) ||
                   (iPosition.Y > rootPosition.Bottom && iPosition.Y < rootPosition.Bottom + 8))
               {
                  // The toggle and the redraw are wrapped in one model update.
                  _designController.DialogModel.BeginUpdate();
                  gridResizableModel.ToggleResizableCol(_selectedCol);
                  _designController.Refresh();
                  _designController.DialogModel.EndUpdate();
               }
            }
            else if (_selectedRow >= 0)
            {
               // On vérifie ici qu'on n'a pas sélectionné une partie de la grille associée à une des
               // extrémités du root widget. Dans le cas où on traite le coin, on risque de prendre
               // la mauvaise partie de la grille, ce qui entraîne un plantage. Un peu bourrin, mais pas
               // le choix.
               if ((iPosition.X < rootPosition.Left && iPosition.X > rootPosition.Left - 8) ||
                   (iPosition.X > rootPosition.Right && iPosition.X < rootPosition.Right + 8))
               {
                  _designController.DialogModel.BeginUpdate();
                  gridResizableModel.ToggleResizableRow(_selectedRow);
                  _designController.Refresh();
                  _designController.DialogModel.EndUpdate();
               }
            }
         }
      }

      /// <summary>
      /// Update the grid state for the iPosition.
      /// </summary>
      /// <param name="iPosition">The position.</param>
      private void UpdateWidgetState(Point iPosition)
      {
         DLGLayoutManager layoutManager = _selectedContainer.LayoutManager;
         bool layoutUpdated = false;

         // Get the root widget position.
         Rectangle rootPosition = _designModel.RootWidget.DrawingPosition;

         // The merged span fields must already describe the selection, since FindWidgetPosition
         // reads them.
         FindWidgetPosition(iPosition);

         // The update is opened before it is known whether anything changes, and every path below
         // closes it with EndUpdate or CancelUpdate.
         _designController.DialogModel.BeginUpdate();

         // _selectedCol and _selectedRow hold the 0 marker here, meaning the pointer lies inside
         // the widget's span.
         if (_selectedCol >= 0)
         {
            if ((iPosition.Y < rootPosition.Top && iPosition.Y > rootPosition.Top - 8) ||
                (iPosition.Y > rootPosition.Bottom && iPosition.Y < rootPosition.Bottom + 8))
            {
               ToggleWidgetResizableCol();
               layoutUpdated = true;
            }
         }
         else if (_selectedRow >= 0)
         {
            if ((iPosition.X < rootPosition.Left && iPosition.X > rootPosition.Left - 8) ||
                (iPosition.X > rootPosition.Right && iPosition.X < rootPosition.Right + 8))
            {
               ToggleWidgetResizableRow();
               layoutUpdated = true;
            }
         }
         else
         {
            if (_selectedAttachment == DLGWidgetAttachmentType.Left || _selectedAttachment == DLGWidgetAttachmentType.Right)
            {
               // Attachments react only 10 to 90 pixels beyond the root's top or bottom edge,
               // farther out than the 8-pixel band used for resizable toggles.
               if ((iPosition.Y < rootPosition.Top - 10 && iPosition.Y > rootPosition.Top - 90) ||
                   (iPosition.Y > rootPosition.Bottom + 10 && iPosition.Y < rootPosition.Bottom + 90))
               {
                  // The new value is the inverse of the merged flag and is written to every
                  // selected widget: if all are attached on that side the merged flag is true and
                  // all are detached, and if any one is not, all become attached.
                  bool attach;
                  if (_selectedAttachment == DLGWidgetAttachmentType.Left)
                  {
                     attach = !_widgetAttachedToLeft;
                  }
                  else
                  {
                     attach = !_widgetAttachedToRight;
                  }

                  foreach (DLGWidget widget in _designController.SelectedWidgetsList)
                  {
                     if (_selectedAttachment == DLGWidgetAttachmentType.Left) widget.LayoutConstraint.Anchor.AttachedToLeft = attach;
                     else widget.LayoutConstraint.Anchor.AttachedToRight = attach;
                  }
                  layoutUpdated = true;
               }
            }
            else if (_selectedAttachment == DLGWidgetAttachmentType.Top || _selectedAttachment == DLGWidgetAttachmentType.Bottom)
            {
               if ((iPosition.X < rootPosition.Left - 10 && iPosition.X > rootPosition.Left - 90) ||
                   (iPosition.X > rootPosition.Right + 10 && iPosition.X < rootPosition.Right + 90))
               {
                  bool attach;
                  if (_selectedAttachment == DLGWidgetAttachmentType.Top)
                  {
                     attach = !_widgetAttachedToTop;
                  }
                  else
                  {
                     attach = !_widgetAttachedToBottom;
                  }

                  foreach (DLGWidget widget in _designController.SelectedWidgetsList)
                  {
                     if (_selectedAttachment == DLGWidgetAttachmentType.Top) widget.LayoutConstraint.Anchor.AttachedToTop = attach;
                     else widget.LayoutConstraint.Anchor.AttachedToBottom = attach;
                  }
                  layoutUpdated = true;
               }
            }
         }

         // After a change, UpdateSelection recomputes the selected container before the redraw and
         // the commit; with no change, the opened update is cancelled.
         if (layoutUpdated)
         {
            UpdateSelection();

            _designController.Refresh();
            _designController.DialogModel.EndUpdate();
         }
         else
         {
            _designController.DialogModel.CancelUpdate();
         }
      }

      /// <summary>
      /// Toggle the widget col.
      /// </summary>
      private void ToggleWidgetResizableCol()
      {
         // Sets the last spanned column to the inverse of the merged flag, then lets the container
         // recompute its resizable state; for a widget spanning columns 2 to 4, only column 4
         // changes.
         bool resizable = !_widgetColResizable;
         DLGGridResizableModel gridResizableModel = _selectedContainer.GridModel;

         gridResizableModel.SetResizableCol(_lastWidgetCol, resizable);

         _selectedContainer.UpdateResizableState();
      }

      /// <summary>
      /// Toggle the widget row.
      /// </summary>
      private void ToggleWidgetResizableRow()
      {
         // Row counterpart: only the last spanned row changes state.
         bool resizable = !_widgetRowResizable;
         DLGGridResizableModel gridResizableModel = _selectedContainer.GridModel;

         gridResizableModel.SetResizableRow(_lastWidgetRow, resizable);

         _selectedContainer.UpdateResizableState();
      }

      /// <summary>
      /// Update the grid state for the iPosition.
      /// </summary>
      /// <param name="iPosition">The position.</param>
      public void UpdateGridResizableState(Point iPosition)
      {
         // Empty does nothing; Container toggles grid rows or columns, and Widget edits the
         // selected widgets.
         if (_controllerType == DLGLayoutControllerType.Container)
         {
            UpdateGridLayoutState(iPosition);
         }
         else if (_controllerType == DLGLayoutControllerType.Widget)
         {
            UpdateWidgetState(iPosition);
         }
      }

      #endregion Methods
   }
}
