/*
 * Drives the dialog designer's grid layout through the design controller with pointer, key and
 * context menu events, then checks the resulting cells, spans, anchors and grid line positions.
 * Most tests put a first widget at (150,150), which ends in cell 0,0. Later points are offsets
 * from earlier widgets' DrawingPosition: 15 pixels past a right or bottom edge falls in the next
 * cell, while 3 pixels past lands on the grid line and makes a new column or row. _changes counts
 * recorded edits and _messages collects shown messages, so tests can check how many edits were
 * kept and that refusals are reported.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Tools;
using com.quavanex.alsavel.codegen.Dialog.Designer;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;
using Xunit;

namespace DialogDesigner.Tests
{
    /// <summary>
    /// The grid jobs driven through DLGDesignController as the host drives it.
    /// </summary>
    public class GridTests : DesignerSession
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts on its own fresh
        /// document with an empty root grid.
        /// </summary>
        public GridTests()
        {
            New("MyDialog.dlg", false);
        }

        #region Create widgets from the toolbox

        /// <summary>
        /// Each item is dropped at NewCol(), which is on the line after the last column, so every
        /// creation adds a column and no drop can hit an occupied cell. The final count checks that
        /// each creation was recorded as exactly one edit.
        /// </summary>
        [Fact]
        public void EveryToolboxItemCreatesItsWidgetInTheClickedCell()
        {
            foreach (VSDToolboxItem item in _design.GetToolboxItems())
            {
                DLGWidget widget = Create(item.DataObject.Data, NewCol());
                Assert.Equal(item.DataObject.Data, widget.Type);
                Assert.Same(widget, _design.SelectedWidget);
                Assert.True(Root.DrawingPosition.Contains(widget.DrawingPosition));
            }
            Assert.Equal(_design.GetToolboxItems().Length, _changes);
        }

        /// <summary>
        /// Trace: first is 0,0; right is 15 pixels past first, so it lands in 0,1; below is 15
        /// pixels under first, so it lands in 1,0. between is only 3 pixels past first's right
        /// edge, which is the line between columns 0 and 1. Dropping there inserts a column, so
        /// right moves to 0,2 and between takes the new cell 1,1.
        /// </summary>
        [Fact]
        public void WidgetOnAGridLineGetsANewColumnOrRow()
        {
            DLGWidget first = Create("CATDlgPushButton", new Point(150, 150));
            DLGWidget right = Create("CATDlgEditor", new Point(first.DrawingPosition.Right + 15, first.DrawingPosition.Top + 5));
            DLGWidget below = Create("CATDlgLabel", new Point(first.DrawingPosition.Left + 5, first.DrawingPosition.Bottom + 15));
            DLGWidget between = Create("CATDlgCheckButton", new Point(first.DrawingPosition.Right + 3, right.DrawingPosition.Bottom + 15));

            Assert.Equal("0,0 0,2 1,0 1,1", string.Join(" ", new[] { first, right, below, between }.Select(Cell)));
            // The positions hold both outer edges, so n columns give n+1 entries; here 3 columns
            // give 4.
            Assert.Equal(4, Root.LayoutManager.DrawingColsPositions.Length);
        }

        /// <summary>
        /// The pointer moves over first's centre before the press, and that move is what sets the
        /// Overlap feedback. The refused drop adds no child, so _changes stays at 1 from the first
        /// creation.
        /// </summary>
        [Fact]
        public void DropOnAnOccupiedCellIsRefused()
        {
            DLGWidget first = Create("CATDlgPushButton", new Point(150, 150));
            Point onFirst = Center(first);

            _design.ToolboxSelectionChanged(new VSDDataObject("CATDlgLabel"));
            _design.MouseMove(onFirst);
            Assert.True(_design.DesignerData.Overlap);
            _design.MouseDown(onFirst);
            _design.MouseUp(onFirst);

            Assert.Single(Root.Children);
            Assert.Equal(1, _changes);
        }

        /// <summary>
        /// A drop inside a frame uses the frame's own grid, so the check button gets cell 0,0 there
        /// and not a cell of the root.
        /// </summary>
        [Fact]
        public void WidgetDroppedInAFrameGoesToItsGrid()
        {
            DLGFrame frame = (DLGFrame)Create("CATDlgFrame", new Point(150, 150));
            DLGWidget check = Create("CATDlgCheckButton", Center(frame));

            Assert.Same(frame, check.ParentContainer);
            Assert.Equal("0,0", Cell(check));
            Assert.True(frame.DrawingPosition.Contains(check.DrawingPosition));
        }

        /// <summary>
        /// An unknown type is reported in a message naming it. Nothing is added and the selection
        /// stays on the root.
        /// </summary>
        [Fact]
        public void UnknownToolboxItemIsRefused()
        {
            _design.ToolboxSelectionChanged(new VSDDataObject("CATDlgNoSuchThing"));
            Click(new Point(150, 150));

            Assert.Contains(_messages, m => m.Contains("CATDlgNoSuchThing"));
            Assert.Empty(Root.Children);
            Assert.Same(Root, _design.SelectedWidget);
        }

        /// <summary>
        /// aboveFirst lies on the root's first row line, because the row position is an offset from
        /// the root's top. While hovering, only first's DrawingConstraint shows the preview row 1;
        /// its LayoutConstraint stays 0,0 until the drop commits the shift. The new editor is
        /// Children[1] because the children list keeps creation order, not grid order.
        /// </summary>
        [Fact]
        public void PlacingBeforeARowShiftsTheChildrenUntilTheDrop()
        {
            DLGWidget first = Create("CATDlgPushButton", new Point(150, 150));
            Point aboveFirst = new Point(first.DrawingPosition.Left + 5, Root.DrawingPosition.Top + Root.LayoutManager.DrawingRowsPositions[0]);

            _design.ToolboxSelectionChanged(new VSDDataObject("CATDlgEditor"));
            _design.MouseMove(aboveFirst);
            Assert.Equal("1,0", Cell(first.DrawingConstraint));
            Assert.Equal("0,0", Cell(first));
            Assert.False(_design.DesignerData.Overlap);

            _design.MouseDown(aboveFirst);
            _design.MouseUp(aboveFirst);
            Assert.Equal("1,0", Cell(first));
            Assert.Equal("0,0", Cell(Root.Children[1]));
        }

        /// <summary>
        /// The drag starts in the empty cell under a (1,0) and ends under b (1,1), so the new
        /// editor spans two columns and one row. The editor type comes attached to the right, which
        /// the last assertion checks.
        /// </summary>
        [Fact]
        public void DraggingFromTheFirstCellSpansTheWidget()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            DLGWidget b = Create("CATDlgPushButton", new Point(a.DrawingPosition.Right + 15, a.DrawingPosition.Top + 5));
            Point start = new Point(a.DrawingPosition.Left + 5, a.DrawingPosition.Bottom + 15);
            Point end = new Point(b.DrawingPosition.Left + 5, b.DrawingPosition.Bottom + 15);

            _design.ToolboxSelectionChanged(new VSDDataObject("CATDlgEditor"));
            _design.MouseMove(start);
            _design.MouseDown(start);
            _design.MouseMove(end);
            _design.MouseUp(end);

            DLGGridLayoutConstraint c = _design.SelectedWidget.LayoutConstraint;
            Assert.Equal("1,0 2x1", Cell(c) + " " + c.Width + "x" + c.Height);
            Assert.True(c.Anchor.AttachedToRight);
        }

        /// <summary>
        /// The pointer sweeps across in 4-pixel steps, so one step falls on the line between
        /// columns 0 and 1 and previews a new column there. The result shows that only the release
        /// point counts: the label takes the empty cell 1,1, check stays in 0,1, and two columns
        /// (three positions) remain.
        /// </summary>
        [Fact]
        public void DropDependsOnThePointerPositionNotOnItsPath()
        {
            DLGWidget push = Create("CATDlgPushButton", new Point(150, 150));
            DLGWidget check = Create("CATDlgCheckButton", new Point(push.DrawingPosition.Right + 15, push.DrawingPosition.Top + 5));
            Create("CATDlgLabel", new Point(push.DrawingPosition.Left + 5, push.DrawingPosition.Bottom + 15));
            int[] cols = Root.LayoutManager.DrawingColsPositions;
            int[] rows = Root.LayoutManager.DrawingRowsPositions;
            // Midpoints of cols[1]/cols[2] and rows[1]/rows[2], offset from the root's corner,
            // give the centre of cell 1,1. Among push (0,0), check (0,1) and the label (1,0), that
            // is the only empty cell.
            Point emptyCell = new Point(Root.DrawingPosition.Left + (cols[1] + cols[2]) / 2, Root.DrawingPosition.Top + (rows[1] + rows[2]) / 2);

            _design.ToolboxSelectionChanged(new VSDDataObject("CATDlgLabel"));
            for (int x = Root.DrawingPosition.Left + cols[0] + 10; x < emptyCell.X; x += 4) // small steps, one on the line between the columns
                _design.MouseMove(new Point(x, emptyCell.Y));
            Click(emptyCell);

            Assert.Equal("1,1 0,1", Cell(_design.SelectedWidget) + " " + Cell(check));
            Assert.Equal(3, Root.LayoutManager.DrawingColsPositions.Length);
        }

        #endregion

        #region Select, move, copy, resize, delete, paste, tab pages

        /// <summary>
        /// A plain click replaces the selection. A click with Ctrl held adds a widget, or removes
        /// it if it is already selected, keeping the order of selection. A plain click near the
        /// root's bottom-left corner hits no widget and selects the root.
        /// </summary>
        [Fact]
        public void ClickSelectsAndCtrlClickAddsOrRemoves()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            DLGWidget b = Create("CATDlgPushButton", new Point(a.DrawingPosition.Right + 15, a.DrawingPosition.Top + 5));

            Click(Center(a));
            Assert.Same(a, _design.SelectedWidget);
            Ctrl(true);
            Click(Center(b));
            Assert.Equal(new[] { a, b }, _design.SelectedWidgetsList);
            Click(Center(a));
            Assert.Equal(new[] { b }, _design.SelectedWidgetsList);
            Ctrl(false);
            Click(new Point(Root.DrawingPosition.Left + 20, Root.DrawingPosition.Bottom - 50));
            Assert.Same(Root, _design.SelectedWidget);
        }

        /// <summary>
        /// The first drag is cancelled with Escape, which puts a back in 0,0. In the second drag,
        /// releasing over b is refused by the overlap and leaves a detached (no parent) while the
        /// drag goes on. The next release, under a's old cell, drops it in 1,0. a is re-added at
        /// the end of the children, so the order becomes b, a. Only the two creations and the final
        /// move count, giving 3 changes.
        /// </summary>
        [Fact]
        public void DraggingMovesAWidgetAndEscapePutsItBack()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            DLGWidget b = Create("CATDlgEditor", new Point(a.DrawingPosition.Right + 15, a.DrawingPosition.Top + 5));
            Point below = new Point(a.DrawingPosition.Left + 5, a.DrawingPosition.Bottom + 15);

            Click(Center(a));
            _design.MouseDown(Center(a));
            _design.MouseMove(Center(b));
            Assert.True(_design.DesignerData.Overlap);
            _design.MouseMove(below);
            _design.Cancel();
            Assert.Same(Root, a.ParentContainer);
            Assert.Equal("0,0", Cell(a));

            _design.MouseDown(Center(a));
            _design.MouseMove(Center(b));
            _design.MouseUp(Center(b));
            Assert.Null(a.ParentContainer);
            _design.MouseMove(below);
            _design.MouseUp(below);

            Assert.Equal(new[] { b, a }, Root.Children);
            Assert.Equal("1,0", Cell(a));
            Assert.Equal(3, _changes);
        }

        /// <summary>
        /// Ctrl is held from the press, and the left button is marked as held while the pointer
        /// moves, so the drag makes a copy instead of moving. The original stays in 0,0 and the
        /// copy lands in 0,1 with the same type and a different name.
        /// </summary>
        [Fact]
        public void CtrlDragDropsACopyWithANewName()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            Point right = new Point(a.DrawingPosition.Right + 15, a.DrawingPosition.Top + 5);

            Click(Center(a));
            Ctrl(true);
            _design.MouseDown(Center(a));
            LeftButton(true);
            _design.MouseMove(right);
            _design.MouseUp(right);
            LeftButton(false);
            Ctrl(false);

            Assert.Equal(2, Root.Children.Count);
            DLGWidget copy = Root.Children[1];
            Assert.Equal("0,0 0,1", Cell(a) + " " + Cell(copy));
            Assert.NotEqual(a.Name, copy.Name);
            Assert.Equal(a.Type, copy.Type);
        }

        /// <summary>
        /// c sits in 1,0 under a. Its control point is dragged first onto the line before b's
        /// column, which inserts a column, and then to b's centre, so c spans two columns. The
        /// three creations and the single resize make 4 changes, so the column inserted during the
        /// drag is not recorded on its own.
        /// </summary>
        [Fact]
        public void DraggingAControlPointResizesTheWidget()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            DLGWidget b = Create("CATDlgPushButton", new Point(a.DrawingPosition.Right + 15, a.DrawingPosition.Top + 5));
            DLGWidget c = Create("CATDlgPushButton", new Point(a.DrawingPosition.Left + 5, a.DrawingPosition.Bottom + 15));
            Click(Center(c));
            Rectangle painted = _design.WidgetGridController.ControllerRectangle; // the paint places the control points
            Point handle = _design.WidgetGridController.ControlPoints[4];

            _design.MouseMove(handle);
            _design.MouseDown(handle);
            // The x is b's left edge minus the cell padding, which is the column line, moved 12
            // pixels right.
            _design.MouseMove(new Point(b.DrawingPosition.Left - DLGWidget.CellPadding + 12, handle.Y)); // over the line: a column is inserted
            _design.MouseMove(new Point(Center(b).X, handle.Y));
            _design.MouseUp(new Point(Center(b).X, handle.Y));

            Assert.Equal(2, c.LayoutConstraint.Width);
            Assert.Same(c, _design.SelectedWidget);
            Assert.Equal(4, _changes);
        }

        /// <summary>
        /// Dragging a's control point onto b overlaps it, so the release leaves a's rectangle
        /// exactly as before. A later Title change made through the command path must still widen
        /// b's drawing.
        /// </summary>
        [Fact]
        public void RefusedResizePutsTheWidgetBackAndLaterEditsRedraw()
        {
            DLGWidget a = Create("CATDlgEditor", new Point(150, 150)); // attached right: drawn wider while spanning
            DLGWidget b = Create("CATDlgPushButton", new Point(a.DrawingPosition.Right + 15, a.DrawingPosition.Top + 5));
            Click(Center(a));
            Rectangle before = a.DrawingPosition;
            int width = b.DrawingPosition.Width;
            Rectangle painted = _design.WidgetGridController.ControllerRectangle; // the paint places the control points
            Point handle = _design.WidgetGridController.ControlPoints[4];

            _design.MouseMove(handle);
            _design.MouseDown(handle);
            _design.MouseMove(Center(b));
            Assert.True(_design.DesignerData.Overlap);
            _design.MouseUp(Center(b));
            Assert.Equal(before, a.DrawingPosition);

            Execute(DLGCommandType.UserChangedPropertyValueCmd, new DLGUserChangedPropertyArgs(b.Name, "Title", b.Name, "A much longer title"));
            Assert.True(b.DrawingPosition.Width > width);
        }

        /// <summary>
        /// The click falls 3 pixels above the frame's bottom edge, outside the check button, so it
        /// selects the frame itself. Deleting the frame removes the check button inside it both
        /// from the tree and from the model's widget list.
        /// </summary>
        [Fact]
        public void DeleteRemovesTheSelectionWithItsChildren()
        {
            DLGFrame frame = (DLGFrame)Create("CATDlgFrame", new Point(150, 150));
            DLGWidget check = Create("CATDlgCheckButton", Center(frame));
            Click(Center(frame) + new Size(0, frame.DrawingPosition.Height / 2 - 3));
            Assert.Same(frame, _design.SelectedWidget);

            _design.Delete();
            Assert.Empty(Root.Children);
            Assert.DoesNotContain(check, _design.DesignModel.WidgetsList);
        }

        /// <summary>
        /// Paste arms a placement, and the next click places the copy in the empty cell under a
        /// (1,0).
        /// </summary>
        [Fact]
        public void CopyPastePlacesACopyWithAFreeName()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            Click(Center(a));
            _design.Copy();
            _design.Paste();
            Click(new Point(a.DrawingPosition.Left + 5, a.DrawingPosition.Bottom + 15));

            Assert.Equal(2, Root.Children.Count);
            Assert.Equal("1,0", Cell(Root.Children[1]));
            Assert.NotEqual(a.Name, Root.Children[1].Name);

            // clipboard data that is no widget: the failure is shown and the model stays editable
            DataObject data = new DataObject();
            // The clipboard format is the designer's own, but the data is a plain string, so the
            // paste fails with one message.
            data.SetData("AlsaVelCodeGen", "no widget");
            Clipboard.SetDataObject(data);
            _design.Paste();
            Assert.Single(_messages);
            // A point 3 pixels past a's right edge is a grid line, so this drop adds a column; it
            // shows that creation still works after the failed paste.
            Create("CATDlgLabel", new Point(a.DrawingPosition.Right + 3, a.DrawingPosition.Top + 5));
            Assert.Equal(3, Root.Children.Count);
        }

        /// <summary>
        /// tab1 is inside the first page's tab header. Clicking 50 pixels further right adds a page
        /// and makes it active, and clicking tab1 brings back the first page. Dragging tab1 onto
        /// the second tab's place moves the first page to index 1.
        /// </summary>
        [Fact]
        public void TabPagesAreAddedShownAndReordered()
        {
            DLGTabContainer tab = (DLGTabContainer)Create("CATDlgTabContainer", new Point(150, 150));
            DLGWidget first = tab.ActivePage;
            Point tab1 = tab.DrawingPosition.Location + new Size(25, 20);
            Point newPage = tab1 + new Size(50, 0);

            Click(newPage);
            Assert.Equal(2, tab.Children.Count);
            Assert.NotSame(first, tab.ActivePage);
            Click(tab1);
            Assert.Same(first, tab.ActivePage);

            _design.MouseDown(tab1);
            _design.MouseMove(newPage);
            _design.MouseUp(newPage);
            Assert.Same(first, tab.Children[1]);
        }

        /// <summary>
        /// The container creation and the added page are two separate changes. After the undo, the
        /// container is read again from the root rather than through tab, which may no longer be
        /// the widget the root holds.
        /// </summary>
        [Fact]
        public void NewPageIsARecordedEdit()
        {
            DLGTabContainer tab = (DLGTabContainer)Create("CATDlgTabContainer", new Point(150, 150));
            Click(tab.DrawingPosition.Location + new Size(75, 20));
            Assert.Equal(2, tab.Children.Count);
            Assert.Equal(2, _changes);

            _editor.Undo();
            Assert.Single(((DLGTabContainer)Root.Children[0]).Children);
        }

        #endregion

        #region Rows, columns and anchors

        /// <summary>
        /// Points 20 pixels above the root hit the column header strip, and points 20 pixels left
        /// of it hit the row header strip. The insert point is b's left edge minus padding, so a
        /// column is inserted before b and b moves to 0,2. Deleting a's column is disabled because
        /// a occupies it. The now-empty column 1, found at the midpoint of cols[1] and cols[2], can
        /// be deleted, which brings b back to 0,1. Splitting a's row makes a span two rows, and
        /// merging at the line between them brings it back to one.
        /// </summary>
        [Fact]
        public void ContextMenuInsertsAndDeletesRowsAndColumns()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            DLGWidget b = Create("CATDlgPushButton", new Point(a.DrawingPosition.Right + 15, a.DrawingPosition.Top + 5));
            Click(Center(a));

            MenuClick(new Point(Center(b).X - b.DrawingPosition.Width / 2 - DLGWidget.CellPadding, Root.DrawingPosition.Top - 20), "Insert row/column");
            Assert.Equal("0,0 0,2", Cell(a) + " " + Cell(b));
            Assert.False(MenuItem(new Point(Center(a).X, Root.DrawingPosition.Top - 20), "Delete row/column").Enabled);
            int[] cols = Root.LayoutManager.DrawingColsPositions;
            MenuClick(new Point(Root.DrawingPosition.Left + (cols[1] + cols[2]) / 2, Root.DrawingPosition.Top - 20), "Delete row/column");
            Assert.Equal("0,0 0,1", Cell(a) + " " + Cell(b));

            MenuClick(new Point(Root.DrawingPosition.Left - 20, Center(a).Y), "Split row/column");
            Assert.Equal(2, a.LayoutConstraint.Height);
            int line = Root.DrawingPosition.Top + Root.LayoutManager.DrawingRowsPositions[1];
            Assert.True(MenuItem(new Point(Root.DrawingPosition.Left - 20, line), "Merge rows/columns").Enabled);
            MenuClick(new Point(Root.DrawingPosition.Left - 20, line), "Merge rows/columns");
            Assert.Equal(1, a.LayoutConstraint.Height);
        }

        /// <summary>
        /// The menu marks row 0 as resizable. Each press 5 pixels above the root at a's column
        /// toggles that column's resizable flag: the first press sets it and the second clears it.
        /// </summary>
        [Fact]
        public void RowsAndColumnsBecomeResizableFromTheMenuOrTheirSpring()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            Click(Center(a));
            DLGGridResizableModel model = Root.GridModel;

            MenuClick(new Point(Root.DrawingPosition.Left - 20, Center(a).Y), "Resizable");
            Assert.True(model.IsRowResizable(0));
            _design.MouseDown(new Point(Center(a).X, Root.DrawingPosition.Top - 5));
            Assert.True(model.IsColResizable(0));
            _design.MouseDown(new Point(Center(a).X, Root.DrawingPosition.Top - 5));
            Assert.False(model.IsColResizable(0));
        }

        /// <summary>
        /// The full drawing position includes the anchor decorations. The point 10 pixels right of
        /// it at mid-height and the point 28 pixels above its top centre are the two clicks that
        /// turn on AttachedToRight and ConstantWidth.
        /// </summary>
        [Fact]
        public void AnchorsControllerTogglesAttachments()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            Rectangle p = a.FullDrawingPosition;
            MenuClick(Center(a), "Anchors");
            Assert.NotNull(_design.AnchorController);

            Click(new Point(p.Right + 10, p.Top + p.Height / 2));
            Click(new Point(p.Left + p.Width / 2, p.Top - 28));
            Assert.True(a.LayoutConstraint.Anchor.AttachedToRight);
            Assert.True(a.LayoutConstraint.Anchor.ConstantWidth);
        }

        /// <summary>
        /// The editor below widens column 0 beyond the label. Attaching the label to the right
        /// stretches it to the column, and turning on constant width brings back its own width
        /// centred in the column. The ±1 range allows for the integer halving in both centres.
        /// </summary>
        [Fact]
        public void ConstantWidthKeepsTheWidgetsWidthCentredInItsCell()
        {
            DLGWidget a = Create("CATDlgLabel", new Point(150, 150));
            Create("CATDlgEditor", new Point(a.DrawingPosition.Left + 5, a.DrawingPosition.Bottom + 15)); // widens the column
            int width = a.DrawingPosition.Width;
            MenuClick(Center(a), "Anchors");
            Rectangle p = a.FullDrawingPosition;
            Click(new Point(p.Right + 10, p.Top + p.Height / 2));
            Assert.True(a.DrawingPosition.Width > width);

            p = a.FullDrawingPosition;
            Click(new Point(p.Left + p.Width / 2, p.Top - 28));
            int[] cols = Root.LayoutManager.DrawingColsPositions;
            Assert.Equal(width, a.DrawingPosition.Width);
            Assert.InRange(Center(a).X - Root.DrawingPosition.Left - (cols[0] + cols[1]) / 2, -1, 1);
        }

        /// <summary>
        /// The frame is dragged from a new column at row 0 down to b's row, so it spans rows 0 and
        /// 1. Once b is deleted, row 1 is covered only by the spanning frame, and its height must
        /// still be at least EmptyCellSize; the message shows the actual height.
        /// </summary>
        [Fact]
        public void ARowOnlyASpanningWidgetCoversKeepsTheEmptySize()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            DLGWidget b = Create("CATDlgPushButton", new Point(a.DrawingPosition.Left + 5, a.DrawingPosition.Bottom + 15));
            Point top = NewCol();
            Point bottom = new Point(top.X, Center(b).Y);
            _design.ToolboxSelectionChanged(new VSDDataObject("CATDlgFrame"));
            _design.MouseMove(top);
            _design.MouseDown(top);
            _design.MouseMove(bottom);
            _design.MouseUp(bottom);
            Assert.Equal(2, _design.SelectedWidget.LayoutConstraint.Height);

            Click(Center(b));
            _design.Delete();
            int[] rows = Root.LayoutManager.DrawingRowsPositions;
            Assert.True(rows[2] - rows[1] >= DLGLayoutManager.EmptyCellSize, "row 1: " + (rows[2] - rows[1]));
        }

        /// <summary>
        /// Grid after creation: a at 0,0, b at 1,0, the third button at 1,1. InsertRow(1) pushes b
        /// and the third button to row 2, which leaves row 1 empty and deletable, while column 1
        /// still holds the third button. After DeleteRow, no merge is allowed at 1. InsertCol(0)
        /// and then InsertCol(3) leave empty columns 0 and 3 around the widgets in columns 1 and 2;
        /// merging is refused at 0 and allowed at 3.
        /// </summary>
        [Fact]
        public void OnlyEmptyRowsAndColumnsAreDeletedAndOnlyMergesWithoutOverlapAllowed()
        {
            DLGWidget a = Create("CATDlgPushButton", new Point(150, 150));
            DLGWidget b = Create("CATDlgPushButton", new Point(a.DrawingPosition.Left + 5, a.DrawingPosition.Bottom + 15));
            Create("CATDlgPushButton", new Point(b.DrawingPosition.Right + 15, b.DrawingPosition.Top + 5));
            DLGGridLayoutManager grid = Root.LayoutManager;

            grid.InsertRow(1);
            Assert.True(grid.CanDeleteRow(1));
            Assert.False(grid.CanDeleteCol(1));
            grid.DeleteRow(1);

            Assert.False(grid.CanMergeRows(1));
            Assert.False(grid.CanMergeCols(1));
            grid.InsertCol(0);
            grid.InsertCol(3);
            Assert.False(grid.CanMergeCols(0));
            Assert.True(grid.CanMergeCols(3));
        }

        #endregion

        #region Helpers

        private void Ctrl(bool iDown)
        {
            // On the press, the key data carries the Control modifier as well as the ControlKey
            // code, so KeyEventArgs.Control is true. The release carries only ControlKey.
            Raise(_design.DrawingSurface, iDown ? "OnKeyDown" : "OnKeyUp", new KeyEventArgs(Keys.ControlKey | (iDown ? Keys.Control : Keys.None)));
        }

        // the host's mouse state: a command started during a drag sees the left button held
        private static void LeftButton(bool iDown)
        {
            // The field is reached by name through reflection. If the Windows Forms assembly has
            // no such type, GetType returns null and this line throws a NullReferenceException.
            typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("MouseState", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, iDown ? MouseButtons.Left : MouseButtons.None);
        }

        private void MenuClick(Point iPosition, string iText)
        {
            // The item is found by its text in the context menu opened at iPosition, and
            // PerformClick runs its handler just as a user's click would.
            MenuItem(iPosition, iText).PerformClick();
        }

        /// <summary>
        /// Reports the committed cell; hover previews are read through the constraint overload with
        /// DrawingConstraint.
        /// </summary>
        private static string Cell(DLGWidget iWidget)
        {
            return Cell(iWidget.LayoutConstraint);
        }

        private static string Cell(DLGGridLayoutConstraint iConstraint)
        {
            // Row comes first, so "1,0" means row 1, column 0.
            return iConstraint.Row + "," + iConstraint.Col;
        }

        #endregion
    }
}
