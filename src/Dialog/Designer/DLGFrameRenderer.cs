using System.Drawing;
using System.ComponentModel;

using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
  /// <summary> Responsible for drawing DLGFrames. </summary>
  internal class DLGFrameRenderer : DLGIRenderer
  {
    public DLGFrameRenderer () {}

    /// <summary> Redraws the DLGFrame. </summary>
    /// <param name="iWidget"> The widget to redraw. </param>
    /// <param name="iGraphics"> The Graphics object to use for drawing. </param>
    public void Draw (DLGWidget iWidget, Graphics iGraphics)
    {
      DLGFrame frame = (DLGFrame)iWidget;
      if (iWidget.ParentContainer == null) // Only fill the background for frames without a parent container.
      {
        using (SolidBrush backBrush = new SolidBrush(DLGColors.DialogBackgroundColor)) iGraphics.FillRectangle(backBrush, frame.DrawingPosition); 
      }

      Pen drawPen = new Pen(DLGColors.LightGray);
      Rectangle drawRect = iWidget.DrawingPosition;
      // Inset 2 px left and right and 5 px top and bottom, so a 200x100 frame gets a 196x90 border
      // starting at (X+2, Y+5).
      drawRect.X += 2;
      drawRect.Y += 5;
      drawRect.Width  -= 4;
      drawRect.Height -= 10;

      iGraphics.DrawRectangle(drawPen, drawRect);
      drawPen.Dispose();

      if (!frame.HideTitle)
      {
        // Draw Title

        drawRect.X  += 5;
        drawRect.Width -= 5;
        // The title band goes back up to the frame top and is 15 px tall, so it straddles the
        // border line at Y+5. It starts 7 px in from the frame's left edge.
        drawRect.Y  -= 5;
        drawRect.Height = 15;

        DLGTextRenderer.DrawText(frame.Title, drawRect, DLGColors.DialogBackgroundColor, frame.Enabled, iGraphics);
      }

      if (!iWidget.Visible)
      {
        SolidBrush invisBrush = new SolidBrush(DLGColors.InvisibleColor);
        iGraphics.FillRectangle(invisBrush, iWidget.DrawingPosition);
        invisBrush.Dispose();
      }
    }
  }
}
