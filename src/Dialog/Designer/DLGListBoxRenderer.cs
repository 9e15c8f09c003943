/*
 * Draws a list box as an editor-style box with a vertical scroll bar along its right edge, then
 * covers the whole widget with the invisibility color when it is hidden.
 */
using System.Drawing;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
  internal class DLGListBoxRenderer : DLGIRenderer
  {
    private DLGScrollBarRenderer _scrollRenderer;
    public DLGListBoxRenderer()
    {
      _scrollRenderer = new DLGScrollBarRenderer();
    }

    public void Draw(DLGWidget iWidget, Graphics iGraphics)
    {
      DLGEditorRenderer.RenderEditor(iWidget.DrawingPosition, iWidget.Enabled, iGraphics);
      // Uses the public overload, which tries visual styles first.
      _scrollRenderer.DrawVerticalScrollBar(iWidget.DrawingPosition, iGraphics);

      if (!iWidget.Visible)
      {
        SolidBrush invisBrush = new SolidBrush(DLGColors.InvisibleColor);
        iGraphics.FillRectangle(invisBrush, iWidget.DrawingPosition);
        invisBrush.Dispose();
      }
    }
  }
}
