/*
 * Draws a label either as its icon alone, returning early after the invisibility overlay, or as
 * title text inside an optional light-gray frame inset by one pixel.
 */
using System.Drawing;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
  internal class DLGLabelRenderer : DLGIRenderer
  {
    public DLGLabelRenderer()
    {
    }

    public void Draw(DLGWidget iWidget, Graphics iGraphics)
    {
      DLGLabel label = (DLGLabel)iWidget;

      Rectangle drawRect = iWidget.DrawingPosition;

      // An icon replaces both the frame and the title.
      if (iWidget.IconNormal != null)
      {
        DLGPushButtonRenderer.DrawIcon(iWidget, iGraphics);

        if (!iWidget.Visible)
        {
          SolidBrush invisBrush = new SolidBrush(DLGColors.InvisibleColor);
          iGraphics.FillRectangle(invisBrush, iWidget.DrawingPosition);
          invisBrush.Dispose();
        }

        return;
      }

      // Draw Frame

      if (label.Framed)
      {
        Pen drawPen = new Pen(DLGColors.LightGray);
        drawRect.X += 1;
        drawRect.Y += 1;
        drawRect.Width -= 2;
        drawRect.Height -= 2;

        iGraphics.DrawRectangle(drawPen, drawRect);
        drawPen.Dispose();
      }

      // Draw Text

      drawRect = iWidget.DrawingPosition;
      // Text starts again from the full widget bounds, not the inset frame. It drops 2 pixels from
      // the top, and a framed label is pushed 2 more pixels right so the text clears the frame
      // line.
      drawRect.Y += 2;
      drawRect.Height -= 2;

      if (label.Framed)
      {
        drawRect.X += 2;
        drawRect.Width -= 2;
      }
      DLGTextRenderer.DrawText(label.Title, drawRect, label.Enabled, iGraphics);

      if (!iWidget.Visible)
      {
        SolidBrush invisBrush = new SolidBrush(DLGColors.InvisibleColor);
        iGraphics.FillRectangle(invisBrush, iWidget.DrawingPosition);
        invisBrush.Dispose();
      }
    }
  }
}
