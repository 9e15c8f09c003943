/*
 * Draws an icon box as a small raised button holding a 12x12 red placeholder square, with a combo
 * drop-down button to its right. When the box is down, a white content area with a two-pixel black
 * border is drawn last, so the invisibility overlay drawn before it never covers that area.
 */
using System.Drawing;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
  internal class DLGIconBoxRenderer : DLGIRenderer
  {
    private DLGComboRenderer  _comboRenderer;

    public DLGIconBoxRenderer()
    {
      _comboRenderer = new DLGComboRenderer();
    }


    public void  Draw(DLGWidget iWidget, Graphics iGraphics)
    {
      DLGIconBox  iconBox = (DLGIconBox) iWidget;

      // The icon button takes the top-left 20x22 pixels of the widget; the combo button starts
      // right after it at X+20 and is 10 wide.
      Rectangle  iconButtonRect = iconBox.DrawingPosition;
      iconButtonRect.Width = 20;
      iconButtonRect.Height = 22;

      DLGPushButtonRenderer.DrawCheckableButton(iconButtonRect, false, iGraphics);

      Rectangle  comboButtonRect = iconBox.DrawingPosition;
      comboButtonRect.X += 20;
      comboButtonRect.Width = 10;
      comboButtonRect.Height = 21;

      _comboRenderer.DrawComboButton(comboButtonRect, iWidget.Enabled, iGraphics);

      // The square is centered on the 20x22 button: for a widget at (0,0) the centre is (10,11),
      // giving a square from (4,5) to (16,17).
      int  centerX = iconButtonRect.X + iconButtonRect.Width / 2;
      int  centerY = iconButtonRect.Y + iconButtonRect.Height / 2;

      iconButtonRect.X = centerX - 6;
      iconButtonRect.Width = 12;

      iconButtonRect.Y = centerY - 6;
      iconButtonRect.Height = 12;

      iGraphics.FillRectangle(Brushes.Red, iconButtonRect);
      iGraphics.DrawRectangle(Pens.Black, iconButtonRect);

      if (!iWidget.Visible)
      {
        SolidBrush invisBrush = new SolidBrush(DLGColors.InvisibleColor);
        iGraphics.FillRectangle(invisBrush, iWidget.DrawingPosition);
        invisBrush.Dispose();
      }

      if (iconBox.IsDown)
      {
        Rectangle contentRect = iconBox.ContentPosition;

        iGraphics.FillRectangle(Brushes.White, contentRect);

        Pen borderPen = new Pen(System.Drawing.Color.Black);
        borderPen.Width = 2;

        iGraphics.DrawRectangle(borderPen, contentRect);
        borderPen.Dispose();
      }
    }
  }
}
