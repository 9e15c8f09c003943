/*
 * Paints a text-editor widget as a filled, sunken box with its text. The box drawing is also
 * exposed as static helpers that other renderers call with just a rectangle and an enabled flag.
 * RenderEditor fills the rectangle, white when enabled and ComponentColor otherwise, then calls
 * RenderEditorBorder. RenderEditorBorder draws the two-pixel sunken edge and does not fill.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	internal class DLGEditorRenderer : DLGIRenderer
	{
		public DLGEditorRenderer() : base()
		{						
		}	
		
		// Draw a Widget
		public void Draw(DLGWidget iWidget, Graphics iGraphics)
		{ 
			DLGEditor editor = (DLGEditor)iWidget;
			// A read-only editor is filled like a disabled one. Its text receives only the Enabled
			// flag, so ReadOnly does not change how the text is drawn.
			bool renderState = !editor.ReadOnly && editor.Enabled;
			
			RenderEditor(editor.DrawingPosition, renderState, iGraphics);

			// We draw the text it contains
			Rectangle textBounds = editor.DrawingPosition;
			// The text starts 3 pixels below the top and keeps the box's bottom edge.
			textBounds.Y += 3;
			textBounds.Height -= 3;
			DLGTextRenderer.DrawText(editor.Text, textBounds, editor.Enabled, iGraphics);

            
            if (!iWidget.Visible)
            {
                SolidBrush brush = new SolidBrush(DLGColors.InvisibleColor);
                iGraphics.FillRectangle(brush, iWidget.DrawingPosition);
                brush.Dispose();
            }
		}
		
		// Render an editor with the state iEnabled && ! iReadOnly
		public static void RenderEditor(Rectangle iBounds, bool iEnabled, Graphics iGraphics)
		{				
			if (iEnabled)
			{
                iGraphics.FillRectangle(Brushes.White, iBounds);
            }
			else
            {
                Brush fillBrush = new SolidBrush(DLGColors.ComponentColor);
                iGraphics.FillRectangle(fillBrush, iBounds);
                fillBrush.Dispose();
            }			
			RenderEditorBorder(iBounds, iEnabled, iGraphics);
		}
		
		// Render the 3D border of the editor
		public static void RenderEditorBorder(Rectangle iBounds, bool iEnabled, Graphics iGraphics)
		{
			// The outer top and left lines in LightGray run to Bottom and Right, one pixel past
			// the rectangle's last row and column. The DarkGray lines sit one pixel further in.
			Pen  pen = new  Pen (DLGColors.LightGray);
			Point p0 = iBounds.Location;
			Point p1 = new Point(iBounds.Left, iBounds.Bottom);
			iGraphics.DrawLine(pen, p0 ,p1);			
			p1.X = iBounds.Right;p1.Y = iBounds.Top;
			iGraphics.DrawLine(pen, p0, p1);
			pen.Dispose();
			
			pen = new Pen (DLGColors.DarkGray);
			p0.X +=1; p0.Y +=1;
			p1.X-=1;p1.Y+=1;
			iGraphics.DrawLine(pen, p0, p1);
			
			p1.X=iBounds.Left+1;p1.Y=iBounds.Bottom-1;
			iGraphics.DrawLine(pen, p0, p1);
			pen.Dispose();
			
			// The bottom and right highlight lines meet at the corner (Right, Bottom). For bounds
			// (0,0,100,20) they run from (100,20) to (1,20) and from (100,20) to (100,1).
			pen = new Pen (DLGColors.LightLightGray);
			p0.X= iBounds.Right;p0.Y= iBounds.Bottom;
			p1.Y +=1;
			iGraphics.DrawLine(pen, p0, p1);
						
			p1.X=iBounds.Right;p1.Y = iBounds.Top+1;
			iGraphics.DrawLine(pen, p0, p1);
			pen.Dispose();
		}
	}
}
