/*
 * Paints the whole dialog designer surface onto a GDI+ Graphics: the widget tree, the widget being
 * dragged, selection frames and handles, layout and anchor editing overlays, and a banner when
 * resources are locked. Draw is the single entry point and must run first in each paint, because
 * it stores the design controller in a field that every helper reads. Widgets are not drawn by
 * this class itself: DrawWidget flattens a subtree, sorts it by layout priority and hands each
 * widget to a renderer looked up by its behavior type. Overlays are painted after the widgets, and
 * the error banner is painted last.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using System.Drawing.Imaging;
namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// Holds no per-paint state other than the controller reference captured by Draw, so one
    /// instance can be reused for successive paints.
    /// </summary>
    internal class DLGDrawVisitor
    {
        /// <summary>
        /// Default Windows Forms control font, kept so its font family can be reused for the larger
        /// font below.
        /// </summary>
        private Font _drawFont;
        /// <summary>
        /// Bold italic 12-point font built from the same family as _drawFont.
        /// </summary>
        private Font _copyrightFont;
        /// <summary>
        /// Fills the background of each anchor button in DrawAnchorsController before the checkable
        /// button frame is drawn over it.
        /// </summary>
        private Brush _compBrush;
        /// <summary>
        /// Two-pixel black pen for the bar drawn inside an anchor button whose side is attached.
        /// </summary>
        private Pen _buttonContentPen;
        /// <summary>
        /// Set at the start of every Draw call and read by DrawWidget, DrawLoadingErrorMessage and
        /// the overlay helpers, so those helpers only work after Draw has assigned it.
        /// </summary>
        private DLGDesignController _designController;
        /// <summary>
        /// Maps each widget behavior to its renderer; a key with a null value means widgets of that
        /// behavior are deliberately not drawn, which differs from a missing key (see DrawWidget).
        /// </summary>
        private Dictionary<DLGBehaviorType, DLGIRenderer> _renderers;

        /// <summary>
        /// Fallback renderer for any behavior that has no key in _renderers.
        /// </summary>
        private DLGIRenderer _unknownRenderer;

        public DLGDrawVisitor()
        {
            //Handle fonts
            _drawFont               = System.Windows.Forms.Control.DefaultFont;
            // Uses the default font's family at a fixed 12-point size.
            _copyrightFont = new Font(_drawFont.FontFamily, 12, FontStyle.Bold | FontStyle.Italic);
            _renderers = new Dictionary<DLGBehaviorType, DLGIRenderer>();
            // Must run before the first Draw, since DrawWidget reads both _renderers and
            // _unknownRenderer.
            InitV6Theme();
            _compBrush              = new SolidBrush(DLGColors.ComponentColor);
            _buttonContentPen       = new Pen(Color.Black);
            _buttonContentPen.Width = 2;
        }
        /// <summary>
        /// Rebuilds the behavior-to-renderer table with fresh renderer instances. Entries are
        /// written through the indexer, so calling this again overwrites existing keys instead of
        /// throwing on duplicates, and also replaces the fallback renderer.
        /// </summary>
        public void InitV6Theme()
        {
            _unknownRenderer = new DLGUnknownRenderer();
            _renderers[DLGBehaviorType.PUSH_BUTTON_WIDGET] = new DLGPushButtonRenderer();
            _renderers[DLGBehaviorType.CHECK_BUTTON_WIDGET] = new DLGCheckButtonRenderer();
            _renderers[DLGBehaviorType.RADIO_BUTTON_WIDGET] = new DLGRadioButtonRenderer();
            _renderers[DLGBehaviorType.EDITOR_WIDGET] = new DLGEditorRenderer();
            _renderers[DLGBehaviorType.LABEL_WIDGET] = new DLGLabelRenderer();
            _renderers[DLGBehaviorType.COMBO_BOX_WIDGET] = new DLGComboRenderer();
            _renderers[DLGBehaviorType.LIST_WIDGET] = new DLGListBoxRenderer();
            _renderers[DLGBehaviorType.SCROLL_BAR_WIDGET] = new DLGScrollBarRenderer();
            _renderers[DLGBehaviorType.SLIDER_WIDGET] = new DLGSliderRenderer();
            _renderers[DLGBehaviorType.SPINNER_WIDGET] = new DLGSpinnerRenderer();
            _renderers[DLGBehaviorType.SEPARATOR] = new DLGSeparatorRenderer();
            _renderers[DLGBehaviorType.FRAME_CONTAINER] = new DLGFrameRenderer();
            _renderers[DLGBehaviorType.GRID_CONTAINER] = new DLGContainerRenderer();
            _renderers[DLGBehaviorType.SPLITTER_CONTAINER] = new DLGSplitterRenderer();
            _renderers[DLGBehaviorType.ICON_BOX_WIDGET] = new DLGIconBoxRenderer();
            _renderers[DLGBehaviorType.TAB_CONTAINER] = new DLGTabContainerRenderer();
            _renderers[DLGBehaviorType.PROP_PAGE_CONTAINER] = null; //See for now, there shouldn't be any direct children of a dialog's widget
            _renderers[DLGBehaviorType.DIALOG_CONTAINER] = new DLGDialogRenderer();
            _renderers[DLGBehaviorType.INCLUDE_WIDGET] = null; //Internal component, not created in the UI
            _renderers[DLGBehaviorType.CKE_PARAM_WRAPPER] = new DLGWrappedWidgetRenderer();
            _renderers[DLGBehaviorType.CKE_PARAM_FRAME] = new DLGCkeParamFrameRenderer();
            // Mapped to null like the property page container, so the container itself paints
            // nothing; its displayed children are still collected and painted by DrawWidget,
            // because the tree walk does not depend on the renderer.
            _renderers[DLGBehaviorType.CKE_PARAM_PAGE_CONTAINER] = null;
        }

        /// <summary>
        /// Main method to draw
        /// </summary>
        /// <param name="iDesignController"></param>
        /// <param name="iGraphics"></param>
        public void Draw(DLGDesignController iDesignController, Graphics iGraphics)
        {
            // Captured first because every helper called below reads the controller from this
            // field rather than from a parameter.
            _designController = iDesignController;
            //Start to draw recursively
            DrawWidget(_designController.RootWidget, iGraphics);

            // Draw the temp widget
            if (_designController.DesignerData.Container != null)
            {
                // If there's an overlap, we don't show the draggend widget, instead we display a red square
                if (!_designController.DesignerData.Overlap)
                {
                    // The dragged widget is painted after the whole tree so it appears on top of
                    // the existing widgets; it goes through DrawWidget, so its own descendants are
                    // sorted and rendered the same way.
                    DrawWidget(_designController.DesignerData.TempWidget, iGraphics);
                }
                else
                {
                    // Hatched red over transparent, so the widgets under the rejected drop
                    // position stay visible; the hatch covers exactly the dragged widget's drawing
                    // position.
                    HatchBrush hatch = new HatchBrush(HatchStyle.DarkUpwardDiagonal, Color.Red, Color.Transparent);
                    iGraphics.FillRectangle(hatch, _designController.DesignerData.TempWidget.DrawingPosition);
                    hatch.Dispose();
                }
            }
            //Draw anchors controllers, or widget grid selectors
            if (_designController.AnchorController != null)
            {
                // While the anchor editor is open it replaces all selection frames and handles, so
                // neither the single nor the multiple selection selector is drawn.
                DrawAnchorsController(_designController.AnchorController, iGraphics);
            }
            else
            {
                // A single selection uses the selector kept by the controller; a multiple
                // selection builds selectors on the fly below.
                if (!_designController.HasMultipleSelection)
                {
                    if (_designController.WidgetGridController != null)
                    {
                        // Skips the selector only when the selected widget is the temporary drag
                        // widget and no drop container is active; in every other case the selector
                        // is drawn.
                        if (_designController.SelectedWidget != _designController.DesignerData.TempWidget || _designController.DesignerData.Container != null)
                        {
                            // Drawn after the widgets so the dotted frame and handles stay above
                            // everything in the tree.
                            DrawWidgetGridSelector(_designController.WidgetGridController, iGraphics);
                        }
                    }
                }
                else
                {
                    // Each selected widget gets its own selector, built fresh on every paint, so
                    // nothing is kept between paints for multiple selection.
                    foreach (DLGWidget widget in _designController.SelectedWidgetsList)
                    {
                        // The selector computes its frame and control points from the widget,
                        // which DrawWidgetGridSelector then reads.
                        DLGGridWidgetSelector widgetSelector = new DLGGridWidgetSelector(widget);
                        DrawWidgetGridSelector(widgetSelector, iGraphics);
                    }
                }
            }
            // Painted last so the banner covers widgets and overlays alike.
            DrawLoadingErrorMessage(iGraphics);
        }
        /// <summary>
        /// Draw a message if the Resources are locked
        /// </summary>
        /// <param name="iGraphics"></param>
        private void DrawLoadingErrorMessage(Graphics iGraphics)
        {
            // Read before the checks, but only used when resources are handled and locked.
            DLGResourceFilesController resourceController = _designController.DialogModel.ResourceFilesController;
            // Both conditions must hold: the dialog handles resources and the resource controller
            // reports them locked; otherwise nothing is drawn.
            if (_designController.DialogModel.DialogFileInfo.HandleResources)
            {
                if (resourceController.ResourcesLocked)
                {
                    // Semi-transparent fill (alpha 190) so the designer stays faintly visible
                    // beneath the banner; the border is fully opaque.
                    Color bgColor = Color.FromArgb(190, 170, 170, 190);
                    Color borderColor = Color.FromArgb(255, 240, 240, 250);
                    // The banner spans the current clip width minus a 10-pixel margin on each
                    // side; for a clip 500 wide the bounds are (10, 10, 480, 80).
                    int width = (int)iGraphics.ClipBounds.Width;
                    // display message
                    Rectangle bounds = new Rectangle(10, 10, width - 20, 80);
                    // Fill first, then outline, so the border is not covered by the fill.
                    using (SolidBrush brush = new SolidBrush(bgColor)) iGraphics.FillRectangle(brush, bounds);
                    using (Pen pen = new Pen(borderColor)) iGraphics.DrawRectangle(pen, bounds);
                    // The icon is optional; when the lookup gives null only the text is drawn.
                    Bitmap img = VSDGlobalResourceHandler.GetImage("AlsaVelIDDFailed.bmp");
                    if (img != null)
                    {
                        // Turns white pixels of the returned bitmap transparent before it is drawn
                        // 5 pixels inside the banner's top-left corner.
                        img.MakeTransparent(Color.White);
                        Point target = bounds.Location;
                        target.X += 5;
                        target.Y += 5;
                        iGraphics.DrawImage(img, target);
                    }
                    // Shrinks the banner to a text box that leaves room for the icon: with the
                    // 480-wide example the text box becomes (40, 15, 440, 70).
                    bounds.X += 30;
                    bounds.Y += 5;
                    bounds.Width -= 40;
                    bounds.Height -= 10;
                    // Writes the lock reason reported by the resource controller inside the
                    // reduced box.
                    DLGTextRenderer.DrawText(resourceController.LockReason, bounds, true, iGraphics);
                }
            }
        }
        /// <summary>
        /// populate ioDisplayedWidgets with iWidget and all/only displayed descendants (in creation order)
        /// </summary>
        /// <param name="iWidget"></param>
        /// <param name="ioDisplayedWidgets"></param>
        private void GetDisplayedWidgets(DLGWidget iWidget, List<DLGWidget> ioDisplayedWidgets)
        {
            // Pre-order walk: the widget is added before its children, so a container always
            // precedes its descendants in the list before sorting.
            ioDisplayedWidgets.Add(iWidget);
            // Only containers are descended into, and only through DisplayedChildren, so hidden
            // children and their whole subtrees are left out.
            if (iWidget.IsContainer)
            {
                // The cast relies on IsContainer being true only for DLGContainer instances.
                DLGContainer container = (DLGContainer)iWidget;
                foreach (DLGWidget child in container.DisplayedChildren)
                {
                    GetDisplayedWidgets(child, ioDisplayedWidgets);
                }
            }
        }
        /// <summary>
        /// Methods to compare 2 widgets according to their display order
        /// </summary>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <returns></returns>
        private int DisplayedOrder(DLGWidget w1, DLGWidget w2)
        {
            // Orders purely by LayoutData.Priority, lower first; no other property breaks ties.
            int prio1 = w1.LayoutData.Priority;
            int prio2 = w2.LayoutData.Priority;
            // List.Sort is not a stable sort, so widgets with equal priority have no guaranteed
            // order relative to each other after sorting.
            return prio1.CompareTo(prio2);
        }
        /// <summary>
        /// Main method to draw a widget
        /// </summary>
        /// <param name="iWidget"></param>
        /// <param name="iGraphics"></param>
        private void DrawWidget(DLGWidget iWidget, Graphics iGraphics)
        {
            //Get all the descendants, including this widget, that are displayed
            List<DLGWidget> displayedWidgets = new List<DLGWidget>();
            // Flattens the subtree rooted at iWidget, iWidget included.
            GetDisplayedWidgets(iWidget, displayedWidgets);

            //Sort them in order to draw them in the back (containers) to the front (buttons,...)
            displayedWidgets.Sort(DisplayedOrder);

            // Widgets are painted in ascending priority, so anything painted later covers earlier
            // ones where they overlap.
            foreach (DLGWidget widget in displayedWidgets)
            {
                // Three cases: a missing key falls back to the unknown renderer, a key mapped to
                // null draws nothing, and any other key uses its renderer.
                if (_renderers.ContainsKey(widget.Behavior))
                {
                    DLGIRenderer renderer = _renderers[widget.Behavior];
                    if (renderer != null)
                        renderer.Draw(widget, iGraphics);
                }
                else
                {
                    // Reached only for behaviors absent from the table, never for the ones mapped
                    // to null.
                    _unknownRenderer.Draw(widget, iGraphics);
                }
                // The layout overlay for the selected layout manager is drawn right after its
                // container, not at the end, so widgets with a higher priority painted later may
                // cover it; it is suppressed while the anchor editor is open.
                if (_designController.SelectedLayoutManager != null
                    && _designController.AnchorController == null
                    && _designController.SelectedLayoutManager.Container == widget)
                    DrawLayoutController(_designController.SelectedLayoutManager, iGraphics, _designController.RootWidget.DrawingPosition);

                // Marks the current drop target with a 3-pixel black frame, drawn right after the
                // target container itself.
                if (_designController.DesignerData.Container != null
                    && _designController.DesignerData.Container == widget)
                {
                    // A new pen is made and disposed for each drop target frame within the paint.
                    Pen blackPen = new Pen(Color.Black);
                    blackPen.Width = 3;
                    iGraphics.DrawRectangle(blackPen, widget.DrawingPosition);
                    blackPen.Dispose();
                }
            }
        }
        /// <summary>
        /// Draws a green zig-zag spring across a rectangle, bounded by two vertical end bars, to
        /// show a column or width that can stretch. Narrow rectangles get a straight line instead
        /// of a zig-zag.
        /// </summary>
        private void DrawHorizontalSpring(Rectangle iPosition, Graphics iGraphics)
        {
            Pen pen = new Pen(Color.FromArgb(50, 220, 50));
            pen.Width = 2;
            Point P1, P2;

            // The zig-zag starts and ends on this vertical middle line and swings between the top
            // and bottom edges.
            int middleY = (iPosition.Top + iPosition.Bottom) / 2;
            int yt = iPosition.Top;
            int yb = iPosition.Bottom;
            int x1 = iPosition.Left + 1;
            int x2 = iPosition.Right - 1;
            // Usable length, one pixel in from each end: for X = 10, Width = 30, x1 = 11, x2 = 39
            // and L = 28.
            int L = x2 - x1;

            // Left end bar from the rectangle's top-left corner down to its bottom edge.
            P1 = iPosition.Location;
            P2 = P1;
            P2.Y = yb;
            iGraphics.DrawLine(pen, P1, P2);

            // Below 8 pixels there is no room for a full tooth, so a flat line across the middle
            // is drawn instead.
            int minL = 8;
            if (L < minL)
            {
                P1.X = x1;
                P1.Y = middleY;
                P2.X = x2;
                P2.Y = middleY;
                iGraphics.DrawLine(pen, P1, P2);
            }
            else
            {
                // Draw zig-zag
                List<Point> points = new List<Point>();
                // Number of full teeth, each at least 8 pixels long: L = 28 gives m = 3 and rx =
                // 28 / 3 ≈ 9.33.
                int m = L / minL;
                float rx = (float)L / m;
                float x = x1;
                P1 = new Point((int)x, middleY);
                // The path advances rx/4 to the first peak, rx/2 to the first valley, then rx/2
                // per point in the loop, and a final rx/4 back to the middle, so it covers exactly
                // m * rx = L.
                x += rx / 4;
                P2 = new Point((int)x, yt);
                points.Add(P1);
                points.Add(P2);
                x += rx / 2;
                P1 = new Point((int)x, yb);
                points.Add(P1);
                // Adds two points per remaining tooth, so the path has 2m + 2 points in total; for
                // m = 3: x = 11, 13, 18, 22, 27, 32, 36, 39, with each x truncated to an integer.
                for (int i = 0; i < m - 1; i++)
                {
                    x += rx / 2;
                    P1 = new Point((int)x, yt);
                    points.Add(P1);
                    x += rx / 2;
                    P1 = new Point((int)x, yb);
                    points.Add(P1);
                }
                // The last quarter step lands on x2, back on the middle line.
                x += rx / 4;
                P1 = new Point((int)x, middleY);
                points.Add(P1);
                // DrawLines needs an array, so the list is copied into one of the same length.
                Point[] ps = new Point[points.Count];
                points.CopyTo(ps);
                iGraphics.DrawLines(pen, ps);
            }
            // Right end bar along the rectangle's right edge, from top to bottom.
            P1.X = iPosition.Right;
            P1.Y = iPosition.Top;
            P2 = P1;
            P2.Y = iPosition.Bottom;
            iGraphics.DrawLine(pen, P1, P2);
            pen.Dispose();
        }
        /// <summary>
        /// Vertical counterpart of DrawHorizontalSpring: the same zig-zag rule with X and Y
        /// swapped, bounded by a top bar and a bottom bar, for a row or height that can stretch.
        /// </summary>
        private void DrawVerticalSpring(Rectangle iPosition, Graphics iGraphics)
        {
            Pen pen = new Pen(Color.FromArgb(50, 220, 50));
            pen.Width = 2;
            Point P1, P2;

            // The zig-zag starts and ends on this horizontal middle and swings between the left
            // and right edges.
            int middleX = (iPosition.Left + iPosition.Right) / 2;
            int xl = iPosition.Left;
            int xr = iPosition.Right;
            int y1 = iPosition.Top + 1;
            int y2 = iPosition.Bottom - 1;
            // Usable length, one pixel in from the top and bottom; under 8 a straight vertical
            // line is drawn instead.
            int L = y2 - y1;

            P1 = iPosition.Location;
            P2 = P1;
            P2.X = xr;
            iGraphics.DrawLine(pen, P1, P2);

            int minL = 8;
            if (L < minL)
            {
                P1.Y = y1;
                P1.X = middleX;
                P2.Y = y2;
                P2.X = middleX;
                iGraphics.DrawLine(pen, P1, P2);
            }
            else
            {
                // Draw zig-zag
                List<Point> points = new List<Point>();
                // Tooth count and tooth length follow the same rule as the horizontal spring, so
                // the path spans exactly L pixels from y1 to y2.
                int m = L / minL;
                float ry = (float)L / m;
                float y = y1;
                P1 = new Point(middleX, (int)y);
                y += ry / 4;
                P2 = new Point(xl, (int)y);
                points.Add(P1);
                points.Add(P2);
                y += ry / 2;
                P1 = new Point(xr, (int)y);
                points.Add(P1);
                for (int i = 0; i < m - 1; i++)
                {
                    y += ry / 2;
                    P1 = new Point(xl, (int)y);
                    points.Add(P1);
                    y += ry / 2;
                    P1 = new Point(xr, (int)y);
                    points.Add(P1);
                }
                y += ry / 4;
                P1 = new Point(middleX, (int)y);
                points.Add(P1);
                Point[] ps = new Point[points.Count];
                points.CopyTo(ps);
                iGraphics.DrawLines(pen, ps);
            }
            // Bottom end bar along the rectangle's bottom edge, matching the top bar drawn first.
            P1.Y = iPosition.Bottom;
            P1.X = iPosition.Left;
            P2 = P1;
            P2.X = iPosition.Right;
            iGraphics.DrawLine(pen, P1, P2);
            pen.Dispose();
        }
        /// <summary>
        /// Draw the grid widget selector
        /// </summary>
        /// <param name="iWidgetSelector"></param>
        /// <param name="iGraphics"></param>
        private void DrawWidgetGridSelector(DLGGridWidgetSelector iWidgetSelector, Graphics iGraphics)
        {
            //Main container rectangle
            Pen dotPen = new Pen(Color.Black);
            // The dotted frame is drawn for every selected widget, resizable or not.
            dotPen.DashStyle = DashStyle.Dot;
            Rectangle rect = iWidgetSelector.ControllerRectangle;
            iGraphics.DrawRectangle(dotPen, rect);
            dotPen.Dispose();

            //Bracket pens
            if (_designController.CanBeResized(iWidgetSelector.Widget) == false) return;
            // From here on, drawing happens only for widgets the controller allows to resize;
            // others keep just the dotted frame.
            Pen anchorBracket = new Pen(Color.FromArgb(100, 100, 250));
            anchorBracket.Width = 2;
            Pen constantSizeBracket = new Pen(Color.Orange);
            constantSizeBracket.Width = 2;

            //Anchors set
            DLGGridLayoutConstraint constraint     = iWidgetSelector.Widget.LayoutConstraint;
            int offset = 2;
            int rect_offset = 0;
            int bracket_offset = 7;
            // Each side is tested on its own, so any combination of the four anchor lines can
            // appear.
            if (constraint.Anchor.AttachedToTop)
                iGraphics.DrawLine(anchorBracket, rect.Left + bracket_offset, rect.Top + offset, rect.Right - bracket_offset, rect.Top + offset);
            if (constraint.Anchor.AttachedToBottom)
                iGraphics.DrawLine(anchorBracket, rect.Left + bracket_offset, rect.Bottom - offset, rect.Right - bracket_offset, rect.Bottom - offset);
            if (constraint.Anchor.AttachedToLeft)
                iGraphics.DrawLine(anchorBracket, rect.Left + offset, rect.Top + bracket_offset, rect.Left + offset, rect.Bottom - bracket_offset);
            if (constraint.Anchor.AttachedToRight)
                iGraphics.DrawLine(anchorBracket, rect.Right - offset, rect.Top + bracket_offset, rect.Right - offset, rect.Bottom - bracket_offset);
            // Constant width is marked in orange directly on the top edge (offset 0), one pixel
            // outside the blue top anchor line.
            if (constraint.Anchor.ConstantWidth)
                iGraphics.DrawLine(constantSizeBracket, rect.Left + bracket_offset, rect.Top + rect_offset, rect.Right - bracket_offset, rect.Top + rect_offset);
            // Constant height is marked in orange directly on the left edge.
            if (constraint.Anchor.ConstantHeight)
                iGraphics.DrawLine(constantSizeBracket, rect.Left + rect_offset, rect.Top + bracket_offset, rect.Left + rect_offset, rect.Bottom - bracket_offset);
            anchorBracket.Dispose();
            constantSizeBracket.Dispose();

            //Control point color
            Brush brush = Brushes.White;
            Pen pen = Pens.Black;
            // A 6×6 box reused for every handle; only its position changes in the loop.
            Rectangle r = new Rectangle(rect.Location, new Size(6, 6));

            //Control point set
            Point[] pts = iWidgetSelector.ControlPoints;
            // Exactly eight handles are drawn, so ControlPoints must hold at least eight points.
            for (int i = 0; i < 8; i++)
            {
                // Offsetting by half the box size centres each white, black-outlined circle on its
                // control point.
                r.X = pts[i].X - 3;
                r.Y = pts[i].Y - 3;
                iGraphics.FillEllipse(brush, r);
                iGraphics.DrawEllipse(pen, r);
            }
        }
        /// <summary>
        /// Draws the grid layout manager controllers
        /// </summary>
        /// <param name="iLayoutManager"></param>
        /// <param name="iGraphics"></param>
        private void DrawGridLayoutController(DLGLayoutManager iLayoutManager, Graphics iGraphics, Rectangle iRootWidgetRect)
        {
            //Get rows and cols position (start and end included)
            int[] rs = iLayoutManager.DrawingRowsPositions;
            // Both arrays include the start and end positions, so N rows give N + 1 entries; for
            // example rs = {0, 20, 50} describes two rows.
            int[] cs = iLayoutManager.DrawingColsPositions;

            //If one of the position is null, it means that there are no widgets in the layout yet,
            //hence no space to draw the other controllers (row resizable,...)
            if (rs == null || cs == null) return;

            //Create colors
            Pen blackPen = Pens.Black;
            // Dashed grey lines run across the grid interior; solid black ticks sit in the margins
            // outside the root widget.
            Pen greyPen = new Pen(Color.LightGray);
            greyPen.DashStyle = DashStyle.Dash;
            Pen orangePen = new Pen(Color.Orange);
            Pen yellowPen = new Pen(Color.Yellow);

            //Start drawing three sections: col separators, row separators, bracket controllers
            int rsLength = rs.Length;
            int csLength = cs.Length;
            // Grid positions are relative to the layout manager, so its drawing position is added
            // to each one; with offY = 100 and rs = {0, 20, 50} the row lines fall at y = 100, 120
            // and 150.
            int offX = iLayoutManager.DrawingPosition.X;
            int offY = iLayoutManager.DrawingPosition.Y;
            int rootX1 = iRootWidgetRect.Left;
            int rootX2 = iRootWidgetRect.Right;
            int rootY1 = iRootWidgetRect.Top;
            int rootY2 = iRootWidgetRect.Bottom;

            //Draw row separators
            for (int i = 0; i < rsLength; i++)
            {
                // One line per boundary, including the outer top and bottom edges of the grid.
                int drawY = rs[i] + offY;
                // Left tick from the surface's left edge up to the root widget; the right tick
                // below extends 100 pixels past the root widget's right edge.
                iGraphics.DrawLine(blackPen, 0, drawY, rootX1, drawY);
                iGraphics.DrawLine(blackPen, iRootWidgetRect.Right, drawY, iRootWidgetRect.Right + 100, drawY);
                // Interior dashed line limited to the grid's own first and last column positions.
                iGraphics.DrawLine(greyPen, cs[0] + offX, drawY, cs[csLength - 1] + offX, drawY);
            }
            //Draw column separators
            for (int i = 0; i < csLength; i++)
            {
                // Columns mirror the rows: ticks above and 100 pixels below the root widget, and a
                // dashed line between the first and last row positions.
                int drawX = cs[i] + offX;
                iGraphics.DrawLine(blackPen, drawX, 0, drawX, rootY1);
                iGraphics.DrawLine(blackPen, drawX, iRootWidgetRect.Bottom, drawX, iRootWidgetRect.Bottom + 100);
                iGraphics.DrawLine(greyPen, drawX, rs[0] + offY, drawX, rs[rsLength - 1] + offY);
            }
            greyPen.Dispose();

            //Draw horizontal sizing widget (resize in the vertical direction)
            DLGGridResizableModel resModel = iLayoutManager.GridResizableModel;
            // Loops over rows, not boundaries, hence rsLength - 1; row i spans rs[i] to rs[i + 1].
            for (int i = 0; i < rsLength - 1; i++)
            {
                int drawY1 = rs[i] + offY;
                int drawY2 = rs[i + 1] + offY;
                // Resizable rows get a vertical spring in each side margin; fixed rows get a
                // three-line orange-yellow-orange bar instead.
                if (resModel.IsRowResizable(i))
                {
                    Rectangle springRect = new Rectangle();
                    springRect.Y = drawY1 + 1;
                    springRect.Height = drawY2 - drawY1 - 1;
                    // The spring strip runs from 8 to 2 pixels left of the root widget, with a
                    // matching strip from 2 to 8 pixels to its right.
                    springRect.X = rootX1 - 8;
                    springRect.Width = 6;
                    DrawVerticalSpring(springRect, iGraphics);
                    springRect.X = rootX2 + 2;
                    springRect.Width = 6;
                    DrawVerticalSpring(springRect, iGraphics);
                }
                else
                {
                    // The fixed-row bar lies 4 to 6 pixels outside the root widget on each side,
                    // with yellow in the middle line.
                    iGraphics.DrawLine(orangePen, rootX1 - 4, drawY1, rootX1 - 4, drawY2);
                    iGraphics.DrawLine(yellowPen, rootX1 - 5, drawY1, rootX1 - 5, drawY2);
                    iGraphics.DrawLine(orangePen, rootX1 - 6, drawY1, rootX1 - 6, drawY2);
                    iGraphics.DrawLine(orangePen, rootX2 + 4, drawY1, rootX2 + 4, drawY2);
                    iGraphics.DrawLine(yellowPen, rootX2 + 5, drawY1, rootX2 + 5, drawY2);
                    iGraphics.DrawLine(orangePen, rootX2 + 6, drawY1, rootX2 + 6, drawY2);
                }
            }
            //Draw vertical sizing widget (resize in the horizontal direction)
            for (int i = 0; i < csLength - 1; i++)
            {
                int drawX1 = cs[i] + offX;
                int drawX2 = cs[i + 1] + offX;
                // Columns use the same rule as rows, with horizontal springs and bars above and
                // below the root widget.
                if (resModel.IsColResizable(i))
                {
                    Rectangle springRect = new Rectangle();
                    springRect.X = drawX1 + 1;
                    springRect.Width = drawX2 - drawX1 - 1;
                    // Strips run from 8 to 2 pixels above the root widget and from 2 to 8 pixels
                    // below it.
                    springRect.Y = rootY1 - 8;
                    springRect.Height = 6;
                    DrawHorizontalSpring(springRect, iGraphics);
                    springRect.Y = rootY2 + 2;
                    springRect.Height = 6;
                    DrawHorizontalSpring(springRect, iGraphics);
                }
                else
                {
                    // Fixed-column bars lie 4 to 6 pixels above and below the root widget.
                    iGraphics.DrawLine(orangePen, drawX1, rootY1 - 4, drawX2, rootY1 - 4);
                    iGraphics.DrawLine(yellowPen, drawX1, rootY1 - 5, drawX2, rootY1 - 5);
                    iGraphics.DrawLine(orangePen, drawX1, rootY1 - 6, drawX2, rootY1 - 6);
                    iGraphics.DrawLine(orangePen, drawX1, rootY2 + 4, drawX2, rootY2 + 4);
                    iGraphics.DrawLine(yellowPen, drawX1, rootY2 + 5, drawX2, rootY2 + 5);
                    iGraphics.DrawLine(orangePen, drawX1, rootY2 + 6, drawX2, rootY2 + 6);
                }
            }
            orangePen.Dispose();
            yellowPen.Dispose();
        }
        /// <summary>
        /// Draws a triangle inside iBounds pointing outward toward the side named by
        /// iAttachmentType: 20 pixels wide at the base, 15 deep, with the base 5 pixels in from the
        /// edge facing the widget. An attached side is drawn filled, a free side as a 2-pixel
        /// outline.
        /// </summary>
        private void RenderWidgetAttachment(Rectangle iBounds, bool iAttached, Graphics iGraphics, DLGWidgetAttachmentType iAttachmentType)
        {
            Point[] pts = new Point[3];
            int middleY;
            int middleX;
            // For Left the base sits at Right - 5 and the apex 15 pixels further left, on the
            // vertical middle of the bounds.
            if (iAttachmentType == DLGWidgetAttachmentType.Left)
            {
                middleY = (iBounds.Top + iBounds.Bottom) / 2;
                pts[0] = new Point(iBounds.Right - 5, middleY + 10);
                pts[1] = new Point(iBounds.Right - 5, middleY - 10);
                // Right mirrors Left: base at Left + 5 and apex 15 pixels further right.
                pts[2] = new Point(iBounds.Right - 5 - 15, middleY);
            }
            else if (iAttachmentType == DLGWidgetAttachmentType.Right)
            {
                middleY = (iBounds.Top + iBounds.Bottom) / 2;
                pts[0] = new Point(iBounds.Left + 5, middleY + 10);
                pts[1] = new Point(iBounds.Left + 5, middleY - 10);
                pts[2] = new Point(iBounds.Left + 5 + 15, middleY);
            }
            else if (iAttachmentType == DLGWidgetAttachmentType.Top)
            {
                middleX = (iBounds.Left + iBounds.Right) / 2;
                pts[0] = new Point(middleX + 10, iBounds.Bottom - 5);
                pts[1] = new Point(middleX - 10, iBounds.Bottom - 5);
                pts[2] = new Point(middleX, iBounds.Bottom - 5 - 15);
            }
            else if (iAttachmentType == DLGWidgetAttachmentType.Bottom)
            {
                middleX = (iBounds.Left + iBounds.Right) / 2;
                pts[0] = new Point(middleX + 10, iBounds.Top + 5);
                pts[1] = new Point(middleX - 10, iBounds.Top + 5);
                pts[2] = new Point(middleX, iBounds.Top + 5 + 15);
            }

            // Same translucent colour for both states; only filled versus outlined shows whether
            // the side is attached.
            Color penColor = Color.FromArgb(200, 110, 127, 150);
            // Attached state is drawn filled.
            if (iAttached)
            {
                Brush b = new SolidBrush(penColor);
                iGraphics.FillPolygon(b, pts);
                b.Dispose();
            }
            else
            {
                // Free state is drawn as a 2-pixel outline.
                Pen p = new Pen(penColor);
                p.Width = 2;
                iGraphics.DrawPolygon(p, pts);
                p.Dispose();
            }
        }
        /// <summary>
        /// Overlay for a single widget's place in a grid: only the rows and columns the widget
        /// spans are outlined, with springs or fixed bars showing whether that span stretches, and
        /// triangles showing which sides are attached. It uses the same relative-to-absolute
        /// offsets as the full grid overlay.
        /// </summary>
        private void DrawWidgetLayoutController(DLGLayoutManager iLayoutManager, Graphics iGraphics, Rectangle iRootWidgetRect)
        {
            //Get rows and cols position (start and end included)
            int[] rs = iLayoutManager.DrawingRowsPositions;
            int[] cs = iLayoutManager.DrawingColsPositions;

            //If one of the position is null, it means that there are no widgets in the layout yet,
            //hence no space to draw the other controllers (row resizable,...)
            if (rs == null || cs == null) return;

            //Create colors
            Pen blackPen = Pens.Black;
            Pen greyPen = new Pen(Color.LightGray);
            greyPen.DashStyle = DashStyle.Dash;
            Pen orangePen = new Pen(Color.Orange);
            Pen yellowPen = new Pen(Color.Yellow);

            //Start drawing three sections: col separators, row separators, bracket controllers
            int rsLength = rs.Length;
            int csLength = cs.Length;
            int offX = iLayoutManager.DrawingPosition.X;
            int offY = iLayoutManager.DrawingPosition.Y;
            int rootX1 = iRootWidgetRect.Left;
            int rootX2 = iRootWidgetRect.Right;
            int rootY1 = iRootWidgetRect.Top;
            int rootY2 = iRootWidgetRect.Bottom;
            // Supplies the spanned rows and columns, which axes are editable, and the resizable
            // and attached flags read below.
            DLGLayoutController layoutController = _designController.LayoutController;
            //Draw the row separators around the widget
            if (layoutController.UseVerticalResizing)
            {
                // The widget spans rows FirstWidgetRow to LastWidgetRow inclusive, so its top edge
                // is rs[first].
                int minRow = layoutController.FirstWidgetRow;
                int minRowPosition = rs[minRow] + offY;
                iGraphics.DrawLine(blackPen, 0, minRowPosition, rootX1, minRowPosition);
                iGraphics.DrawLine(blackPen, iRootWidgetRect.Right, minRowPosition, iRootWidgetRect.Right + 100, minRowPosition);
                iGraphics.DrawLine(greyPen, cs[0] + offX, minRowPosition, cs[csLength - 1] + offX, minRowPosition);
                

                int maxRow = layoutController.LastWidgetRow;
                // The end of the last spanned row is at index last + 1; a widget in rows 1 to 2
                // with rs = {0, 20, 50, 90} spans from 20 to 90 before the offset is added.
                int maxRowPosition = rs[maxRow + 1] + offY;
                iGraphics.DrawLine(blackPen, 0, maxRowPosition, rootX1, maxRowPosition);
                iGraphics.DrawLine(blackPen, iRootWidgetRect.Right, maxRowPosition, iRootWidgetRect.Right + 100, maxRowPosition);
                iGraphics.DrawLine(greyPen, cs[0] + offX, maxRowPosition, cs[csLength - 1] + offX, maxRowPosition);
            }
            if(layoutController.UseHorizontalResizing)
            {
                //Draw the column separators around the widget
                int minCol = layoutController.FirstWidgetCol;
                // Columns follow the same rule: the left edge is cs[FirstWidgetCol] and the right
                // edge cs[LastWidgetCol + 1].
                int minColPosition = cs[minCol] + offX;
                iGraphics.DrawLine(blackPen, minColPosition, 0, minColPosition, rootY1);
                iGraphics.DrawLine(blackPen, minColPosition, iRootWidgetRect.Bottom, minColPosition, iRootWidgetRect.Bottom + 100);
                iGraphics.DrawLine(greyPen, minColPosition, rs[0] + offY, minColPosition, rs[rsLength - 1] + offY);

                int maxCol = layoutController.LastWidgetCol;
                // The index + 1 reads the boundary after the last spanned column.
                int maxColPosition = cs[maxCol + 1] + offX;
                iGraphics.DrawLine(blackPen, maxColPosition, 0, maxColPosition, rootY1);
                iGraphics.DrawLine(blackPen, maxColPosition, iRootWidgetRect.Bottom, maxColPosition, iRootWidgetRect.Bottom + 100);
                iGraphics.DrawLine(greyPen, maxColPosition, rs[0] + offY, maxColPosition, rs[rsLength - 1] + offY);
            }    
            greyPen.Dispose();
            #region Springs
            //Draw spring of the horizontal sizing widget (resize in the vertical direction)
            if (layoutController.UseVerticalResizing)
            {
                // Recomputes the same span edges as the separators above, for placing the spring
                // or bar.
                int drawY1 = rs[layoutController.FirstWidgetRow] + offY;
                int drawY2 = rs[layoutController.LastWidgetRow + 1] + offY;
                // A resizable span gets springs in both side margins, and a fixed span gets the
                // orange-yellow bars, using the same geometry as the full grid overlay.
                if (layoutController.WidgetRowResizable == true)
                {
                    Rectangle springRect = new Rectangle();
                    springRect.Y = drawY1 + 1;
                    springRect.Height = drawY2 - drawY1 - 1;
                    springRect.X = rootX1 - 8;
                    springRect.Width = 6;
                    DrawVerticalSpring(springRect, iGraphics);
                    springRect.X = rootX2 + 2;
                    springRect.Width = 6;
                    DrawVerticalSpring(springRect, iGraphics);
                }
                else
                {
                    iGraphics.DrawLine(orangePen, rootX1 - 4, drawY1, rootX1 - 4, drawY2);
                    iGraphics.DrawLine(yellowPen, rootX1 - 5, drawY1, rootX1 - 5, drawY2);
                    iGraphics.DrawLine(orangePen, rootX1 - 6, drawY1, rootX1 - 6, drawY2);
                    iGraphics.DrawLine(orangePen, rootX2 + 4, drawY1, rootX2 + 4, drawY2);
                    iGraphics.DrawLine(yellowPen, rootX2 + 5, drawY1, rootX2 + 5, drawY2);
                    iGraphics.DrawLine(orangePen, rootX2 + 6, drawY1, rootX2 + 6, drawY2);
                }
                //Draw attachment anchors
                //Top
                Rectangle attachRect = new Rectangle();
                // The 80×20 attachment boxes sit in the margins, 90 pixels left of the root widget
                // and 10 pixels right of it, so they clear the springs.
                attachRect.X = rootX1 - 90;
                // The top box ends 5 pixels above the span's top edge; its triangle points up away
                // from the widget.
                attachRect.Y = drawY1 - 20 - 5;
                attachRect.Width = 80;
                attachRect.Height = 20;
                RenderWidgetAttachment(attachRect, layoutController.WidgetAttachedToTop, iGraphics, DLGWidgetAttachmentType.Top);
                // Same state shown again on the right side of the root widget.
                attachRect.X = rootX2 + 10;
                RenderWidgetAttachment(attachRect, layoutController.WidgetAttachedToTop, iGraphics, DLGWidgetAttachmentType.Top);
                //Bottom
                attachRect.X = rootX1 - 90;
                // The bottom box starts 5 pixels below the span's bottom edge; its triangle points
                // down.
                attachRect.Y = drawY2 + 5;
                RenderWidgetAttachment(attachRect, layoutController.WidgetAttachedToBottom, iGraphics, DLGWidgetAttachmentType.Bottom);
                attachRect.X = rootX2 + 10;
                RenderWidgetAttachment(attachRect, layoutController.WidgetAttachedToBottom, iGraphics, DLGWidgetAttachmentType.Bottom);
            }
            //Draw spring of the vertical sizing widget (resize in the horizontal direction)
            if (layoutController.UseHorizontalResizing)
            {
                // Column span edges, read with the same index + 1 rule as the row span.
                int drawX1 = cs[layoutController.FirstWidgetCol] + offX;
                int drawX2 = cs[layoutController.LastWidgetCol +1] + offX;
                if (layoutController.WidgetColResizable == true)
                {
                    Rectangle springRect = new Rectangle();
                    springRect.X = drawX1 + 1;
                    springRect.Width = drawX2 - drawX1 - 1;
                    springRect.Y = rootY1 - 8;
                    springRect.Height = 6;
                    DrawHorizontalSpring(springRect, iGraphics);
                    springRect.Y = rootY2 + 2;
                    springRect.Height = 6;
                    DrawHorizontalSpring(springRect, iGraphics);
                }
                else
                {
                    iGraphics.DrawLine(orangePen, drawX1, rootY1 - 4, drawX2, rootY1 - 4);
                    iGraphics.DrawLine(yellowPen, drawX1, rootY1 - 5, drawX2, rootY1 - 5);
                    iGraphics.DrawLine(orangePen, drawX1, rootY1 - 6, drawX2, rootY1 - 6);
                    iGraphics.DrawLine(orangePen, drawX1, rootY2 + 4, drawX2, rootY2 + 4);
                    iGraphics.DrawLine(yellowPen, drawX1, rootY2 + 5, drawX2, rootY2 + 5);
                    iGraphics.DrawLine(orangePen, drawX1, rootY2 + 6, drawX2, rootY2 + 6);
                }
                //Draw attachement anchors
                Rectangle attachRect = new Rectangle();
                //Left
                attachRect.X = drawX1 - 20 - 5;
                // Column boxes are turned upright (20×80) and placed 90 pixels above and 10 pixels
                // below the root widget; the left box ends 5 pixels before the span's left edge.
                attachRect.Y = rootY1 - 90;
                attachRect.Width = 20;
                attachRect.Height = 80;
                RenderWidgetAttachment(attachRect, layoutController.WidgetAttachedToLeft, iGraphics, DLGWidgetAttachmentType.Left);
                attachRect.Y = rootY2 + 10;
                RenderWidgetAttachment(attachRect, layoutController.WidgetAttachedToLeft, iGraphics, DLGWidgetAttachmentType.Left);
                //Right
                attachRect.X = drawX2 + 5;
                // The right box starts 5 pixels after the span's right edge; X is already set
                // above, so only Y changes between its two copies.
                attachRect.Y = rootY1 - 90;
                RenderWidgetAttachment(attachRect, layoutController.WidgetAttachedToRight, iGraphics, DLGWidgetAttachmentType.Right);
                attachRect.Y = rootY2 + 10;
                RenderWidgetAttachment(attachRect, layoutController.WidgetAttachedToRight, iGraphics, DLGWidgetAttachmentType.Right);
            }
            #endregion
            orangePen.Dispose();
            yellowPen.Dispose();
        }
        /// <summary>
        /// Chooses the grid overlay or the single-widget overlay from the controller type; any
        /// other type draws nothing.
        /// </summary>
        private void DrawLayoutController(DLGLayoutManager iLayoutManager, Graphics iGraphics, Rectangle iRootWidgetRect)
        {
            // The type comes from the design controller, not from iLayoutManager.
            DLGLayoutControllerType type = _designController.LayoutController.ControllerType;
            // A container controller shows every row and column of the grid.
            if (type == DLGLayoutControllerType.Container)
            {
                DrawGridLayoutController(iLayoutManager, iGraphics, iRootWidgetRect);
            }
            else if (type == DLGLayoutControllerType.Widget)
            {
                DrawWidgetLayoutController(iLayoutManager, iGraphics, iRootWidgetRect);
            }
        }
        private void DrawAnchorsController(DLGAnchorController iAnchorsController, Graphics iGraphics)
        {
            //Handle brushes
            Brush anchorsBrush              = new SolidBrush(Color.FromArgb(150, 110, 127, 150));
            //Get positions
            Rectangle widgetPosition        = iAnchorsController.Widget.FullDrawingPosition;
            // The anchor editor frame surrounds the widget, starting 35 pixels before it on the
            // left and top.
            Rectangle controllerOuterBounds = widgetPosition;
            //Get container position
            controllerOuterBounds.X -= 35;
            controllerOuterBounds.Y -= 35;
            // The growth of 60 makes the right and bottom margins 25 pixels.
            controllerOuterBounds.Width += 60;
            controllerOuterBounds.Height += 60;
            //Draw outer controller
            Rectangle r = controllerOuterBounds;
            //Top area
            r.Height = widgetPosition.Top - controllerOuterBounds.Top;
            // The top band covers the full frame width down to the widget's top; in the example it
            // is 110×35.
            iGraphics.FillRectangle(anchorsBrush, r);
            //Bottom area
            r.Y = widgetPosition.Bottom;
            // The bottom band keeps the full frame width and is 25 pixels high.
            r.Height = controllerOuterBounds.Bottom - widgetPosition.Bottom;
            iGraphics.FillRectangle(anchorsBrush, r);
            //Left area
            r.X = controllerOuterBounds.Left;
            // The side bands only span the widget's height, so they do not overlap the top and
            // bottom bands and no area is painted twice with the translucent brush.
            r.Y = widgetPosition.Top;
            r.Width = widgetPosition.Left - controllerOuterBounds.Left;
            r.Height = widgetPosition.Height;
            iGraphics.FillRectangle(anchorsBrush, r);
            //Right area
            r.X = widgetPosition.Right;
            r.Width = controllerOuterBounds.Right - widgetPosition.Right;
            iGraphics.FillRectangle(anchorsBrush, r);
            anchorsBrush.Dispose();
            //Draw anchors controllers
            DLGGridLayoutConstraint constraint = iAnchorsController.Widget.LayoutConstraint;
            //Top anchor button
            r.X = widgetPosition.Left;
            // The top button sits just above the widget, attachBtnSize pixels thick and as wide as
            // the widget.
            r.Y = widgetPosition.Top - DLGAnchorController.attachBtnSize;
            r.Width = widgetPosition.Width;
            r.Height = DLGAnchorController.attachBtnSize;
            // The button is drawn one pixel smaller in each direction than its slot, so adjacent
            // buttons do not share an outline.
            Rectangle buttonRect = new Rectangle(r.Left, r.Top, r.Width - 1, r.Height - 1);
            iGraphics.FillRectangle(_compBrush, buttonRect);
            // An attached side is drawn as a pressed button with a bar across its middle, inset 5
            // pixels at each end; a free side is a raised empty button.
            if (constraint.Anchor.AttachedToTop)
            {
                DLGPushButtonRenderer.DrawCheckableButton(buttonRect, true, iGraphics);
                // The bar is horizontal for top and bottom buttons and vertical for left and right
                // ones.
                iGraphics.DrawLine(_buttonContentPen, r.Left + 5, (r.Top + r.Bottom) / 2, r.Right - 5, (r.Top + r.Bottom) / 2);
            }
            else
            {
                DLGPushButtonRenderer.DrawCheckableButton(buttonRect, false, iGraphics);
            }
            //Bottom anchor button
            r.Y = widgetPosition.Bottom;
            // The bottom button keeps the top button's X, width and height and only moves below
            // the widget.
            buttonRect = new Rectangle(r.Left, r.Top, r.Width - 1, r.Height - 1);
            iGraphics.FillRectangle(_compBrush, buttonRect);
            if (constraint.Anchor.AttachedToBottom)
            {
                DLGPushButtonRenderer.DrawCheckableButton(buttonRect, true, iGraphics);
                iGraphics.DrawLine(_buttonContentPen, r.Left + 5, (r.Top + r.Bottom) / 2, r.Right - 5, (r.Top + r.Bottom) / 2);
            }
            else
            {
                DLGPushButtonRenderer.DrawCheckableButton(buttonRect, false, iGraphics);
            }
            //Left anchor button
            r.X = widgetPosition.Left - DLGAnchorController.attachBtnSize;
            // The side buttons sit left and right of the widget, attachBtnSize pixels wide and as
            // tall as the widget.
            r.Y = widgetPosition.Top;
            r.Width = DLGAnchorController.attachBtnSize;
            r.Height = widgetPosition.Height;
            buttonRect = new Rectangle(r.Left, r.Top, r.Width - 1, r.Height - 1);
            iGraphics.FillRectangle(_compBrush, buttonRect);
            if (constraint.Anchor.AttachedToLeft)
            {
                DLGPushButtonRenderer.DrawCheckableButton(buttonRect, true, iGraphics);
                // Vertical bar through the middle of the left button, inset 5 pixels from top and
                // bottom.
                iGraphics.DrawLine(_buttonContentPen, (r.Left + r.Right) / 2, r.Top + 5, (r.Left + r.Right) / 2, r.Bottom - 5);
            }
            else
            {
                DLGPushButtonRenderer.DrawCheckableButton(buttonRect, false, iGraphics);
            }
            //Right anchor button
            r.X = widgetPosition.Right;
            buttonRect = new Rectangle(r.Left, r.Top, r.Width - 1, r.Height - 1);
            iGraphics.FillRectangle(_compBrush, buttonRect);
            if (constraint.Anchor.AttachedToRight)
            {
                DLGPushButtonRenderer.DrawCheckableButton(buttonRect, true, iGraphics);
                iGraphics.DrawLine(_buttonContentPen, (r.Left + r.Right) / 2, r.Top + 5, (r.Left + r.Right) / 2, r.Bottom - 5);
            }
            else
            {
                DLGPushButtonRenderer.DrawCheckableButton(buttonRect, false, iGraphics);
            }
            //Create colors
            Pen orangePen = new Pen(Color.Orange);
            // Used with the orange pen for the three-line bar shown when a dimension is fixed.
            Pen yellowPen = new Pen(Color.Yellow);

            //Widget position
            int drawX1 = widgetPosition.Left;
            // The width indicator spans exactly the widget's horizontal extent, inside the top
            // band.
            int drawX2 = widgetPosition.Right;
            //Container position -5 is for the outside button
            int rootY1 = controllerOuterBounds.Top + 5 + 2;
            // The spring shows a variable width and the bar a fixed one, the opposite sense of the
            // ConstantWidth flag.
            if (!constraint.Anchor.ConstantWidth)
            {
                // variable Width, spring
                Rectangle springRect = new Rectangle();
                // A 4-pixel-high spring strip starting 5 pixels into the frame; in the example,
                // with frame top 65, rootY1 is 72 and the strip runs from y = 70 to 74.
                springRect.X = drawX1 + 1;
                springRect.Width = drawX2 - drawX1 - 1;
                springRect.Y = rootY1 - 2;
                springRect.Height = 4;
                DrawHorizontalSpring(springRect, iGraphics);
            }
            else
            {
                // spring locked
                iGraphics.DrawLine(orangePen, drawX1, rootY1 - 1, drawX2, rootY1 - 1);
                // Yellow centre line of the fixed-width bar, between two orange lines one pixel
                // above and below.
                iGraphics.DrawLine(yellowPen, drawX1, rootY1, drawX2, rootY1);
                iGraphics.DrawLine(orangePen, drawX1, rootY1 + 1, drawX2, rootY1 + 1);
            }

            //Widget position
            int drawY1 = widgetPosition.Top;
            int drawY2 = widgetPosition.Bottom;
            //Container position
            int rootX1 = controllerOuterBounds.Left + 5 + 2;
            // Height uses the same rule on the left band: spring when variable, bar when fixed.
            if (!constraint.Anchor.ConstantHeight)
            {
                // variable Height, spring
                Rectangle springRect = new Rectangle();
                springRect.Y = drawY1 + 1;
                springRect.Height = drawY2 - drawY1 - 1;
                // A 4-pixel-wide strip centred on rootX1, which is 7 pixels inside the frame's
                // left edge.
                springRect.X = rootX1 - 2;
                springRect.Width = 4;
                DrawVerticalSpring(springRect, iGraphics);
            }
            else
            {
                // spring locked
                iGraphics.DrawLine(orangePen, rootX1 - 1, drawY1, rootX1 - 1, drawY2);
                // Yellow centre line of the fixed-height bar, between two orange lines one pixel
                // to each side.
                iGraphics.DrawLine(yellowPen, rootX1, drawY1, rootX1, drawY2);
                iGraphics.DrawLine(orangePen, rootX1 + 1, drawY1, rootX1 + 1, drawY2);
            }
            // Only these two pens are disposed here; the button pen and component brush are fields
            // reused across paints.
            orangePen.Dispose();
            yellowPen.Dispose();
        }
    }
}
