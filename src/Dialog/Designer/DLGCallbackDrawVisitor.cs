using System;
using System.Drawing;
using System.Collections.Generic;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	/// <summary>
	///  Description of DLGCallbackDrawVisitor.
	/// </summary>
	internal class DLGCallbackDrawVisitor
	{
		private Font _drawFont;
		private Font _copyrightFont;
		private Dictionary<DLGBehaviorType, DLGIRenderer> _renderers;
		private DLGIRenderer _unknownRenderer;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public DLGCallbackDrawVisitor()
		{
			_drawFont = System.Windows.Forms.Control.DefaultFont;
			_copyrightFont = new Font(_drawFont.FontFamily,
			                          12,
			                          FontStyle.Bold | FontStyle.Italic );
			
			// Build all renderers
			_renderers = new Dictionary<DLGBehaviorType, DLGIRenderer>();
			// InitV6Theme may be called again, because indexer assignment replaces existing
			// entries.
			InitV6Theme();
		}
		
		/// <summary>
		/// Set renderers to V6 Theme
		/// </summary>
		public void InitV6Theme()
		{
			_unknownRenderer = new DLGUnknownRenderer();
			_renderers[DLGBehaviorType.PushButton] = new DLGPushButtonRenderer();
			_renderers[DLGBehaviorType.CheckButton] = new DLGCheckButtonRenderer();
			_renderers[DLGBehaviorType.RadioButton] = new DLGRadioButtonRenderer();
			_renderers[DLGBehaviorType.Editor] = new DLGEditorRenderer();
			_renderers[DLGBehaviorType.Label] = new DLGLabelRenderer();
			_renderers[DLGBehaviorType.Combo] = new DLGComboRenderer();
			_renderers[DLGBehaviorType.ListBox] = new DLGListBoxRenderer();
			_renderers[DLGBehaviorType.ScrollBar] = new DLGScrollBarRenderer();
			_renderers[DLGBehaviorType.Slider] = new DLGSliderRenderer();
			_renderers[DLGBehaviorType.Spinner] = new DLGSpinnerRenderer();
			_renderers[DLGBehaviorType.Separator] = new DLGSeparatorRenderer();
			_renderers[DLGBehaviorType.Frame] = new DLGFrameRenderer();
			_renderers[DLGBehaviorType.Container] = new DLGContainerRenderer();
			_renderers[DLGBehaviorType.Splitter] = new DLGSplitterRenderer();
			_renderers[DLGBehaviorType.IconBox] = new DLGIconBoxRenderer();
			_renderers[DLGBehaviorType.TabContainer] = new DLGTabContainerRenderer(false); // no selection area
			// A null entry means the widget is not drawn at all. A type with no entry goes to the
			// unknown renderer instead.
			_renderers[DLGBehaviorType.TreeView] = null;
			_renderers[DLGBehaviorType.RangeSlider] = null;
			_renderers[DLGBehaviorType.Dialog] = new DLGDialogRenderer();
			_renderers[DLGBehaviorType.Message] = null;
			_renderers[DLGBehaviorType.WrappedWidget] = new DLGWrappedWidgetRenderer();
			_renderers[DLGBehaviorType.CATKweParamFrame] = new DLGCkeParamFrameRenderer();
		}		
		
		/// <summary>
		/// Draw all Widgets
		/// </summary>
		public void Draw(DLGWidget iRootWidget, Graphics iGraphics)
		{
			DrawWidget(iRootWidget, iGraphics);
		}

		/// <summary>
		/// Returns the displayed widget list
		/// </summary>
		private void GetDisplayedWidgets(DLGWidget iWidget, List<DLGWidget> ioDisplayedWidgets)
		{
			// Add widget
			ioDisplayedWidgets.Add(iWidget);
			
			// If this is a container, loop to get others
			if (iWidget.IsContainer)
			{
				DLGContainer lContainer = (DLGContainer) iWidget;
				// Only displayed children are walked, parent before its children.
				foreach(DLGWidget lChildrenWidget in lContainer.DisplayedChildren)
				{
					GetDisplayedWidgets(lChildrenWidget, ioDisplayedWidgets);
				}
			}
		}
		
		
		/// <summary>
		/// Ascending priority: lower priorities are painted first and higher ones over them.
		/// List.Sort is not stable, so widgets of equal priority keep no fixed order, not even
		/// parent before child.
		/// </summary>
		private int DisplayedOrder(DLGWidget w1, DLGWidget w2)
		{
			// Easy
			int lZOrder1 = w1.LayoutData.Priority;
			int lZOrder2 = w2.LayoutData.Priority;
			return lZOrder1.CompareTo(lZOrder2);
		}
		
		/// <summary>
		/// Draw a Widget
		/// </summary>
		private void DrawWidget(DLGWidget iWidget, Graphics iGraphics)
		{
			// Get ordered list of all this widget children
			List<DLGWidget> lDisplayedWidgets = new List<DLGWidget>();
			GetDisplayedWidgets(iWidget, lDisplayedWidgets);
			lDisplayedWidgets.Sort(DisplayedOrder);
			
			// Loop using this order
			foreach(DLGWidget lChildrenWidget in lDisplayedWidgets)
			{
				if (_renderers.ContainsKey(lChildrenWidget.Behavior))
				{
					DLGIRenderer lRenderer = _renderers[lChildrenWidget.Behavior];
					if (lRenderer != null)
					{
						lRenderer.Draw(lChildrenWidget, iGraphics);
					}
				}
				else
				{
					// Unknown renderer type
					_unknownRenderer.Draw(lChildrenWidget, iGraphics);
				}
			}
		}
		
		/// <summary>
		/// Draw selection mark
		/// </summary>
		public void DrawSelectedWidget(DLGWidget iSelectedWidget, Graphics iGraphics)
		{
			// Build the geometry informations for the selection feedback. This geometry is passed by the DLGWidget classes
			DLGGridWidgetSelector lWidgetSelector = new DLGGridWidgetSelector(iSelectedWidget);
			// This pen is created here, so it is disposed. Brushes.White and Pens.Black below are
			// shared system objects and must not be disposed.
			Pen lDotPen = new Pen(Color.Black);
			lDotPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			Rectangle lLocator = lWidgetSelector.ControllerRectangle;
			
			// Draw the rectangular frame
			iGraphics.DrawRectangle(lDotPen, lLocator);
			lDotPen.Dispose();
			
			// Display the locator used to change the size of the selected Widget
			Brush lLocatorFillBrush = Brushes.White;
			Pen   lLocatorLimitPen = Pens.Black;
			Rectangle lEllipseLocator = new Rectangle(lLocator.Location, new Size(6, 6));
			Point[] lLocatorPointsArray = lWidgetSelector.ControlPoints;
			// ControlPoints must hold at least 8 points.
			for (int lEllipseIndex = 0; lEllipseIndex < 8; ++lEllipseIndex)
			{
				// Each 6x6 handle is centred on its point. The point (100,40) gives the ellipse
				// (97,37,6,6).
				lEllipseLocator.X = lLocatorPointsArray[lEllipseIndex].X - 3;
				lEllipseLocator.Y = lLocatorPointsArray[lEllipseIndex].Y - 3;
				iGraphics.FillEllipse(lLocatorFillBrush, lEllipseLocator);
				iGraphics.DrawEllipse(lLocatorLimitPen, lEllipseLocator);
			}

		}
		
		
		/// <summary>
		/// Highlights a widget
		/// </summary>
		internal void HighlightWidget(DLGWidget iWidget, Graphics iGraphics)
		{
			// An alpha of 100 out of 255 leaves the widget visible under the tint.
			SolidBrush lBrush = new SolidBrush(Color.FromArgb(100, 150, 150, 200));
			iGraphics.FillRectangle(lBrush, iWidget.DrawingPosition);
			lBrush.Dispose();
		}
	}
}
