/*
 * Draws widget text for the designer renderers in the default control font, black when enabled and
 * dark gray when disabled, and cuts it with an ellipsis when it does not fit.
 */
using System.Windows.Forms;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    // Helper class to render text

    class DLGTextRenderer
    {
        public static void DrawText(string iText, Rectangle iTextPosition, bool iEnabled, Graphics iGraphics)
        {
            Color textColor;

            if (iEnabled == true)
                textColor = Color.Black;
            else
                textColor = Color.DarkGray;

            TextRenderer.DrawText(iGraphics, iText, Control.DefaultFont, iTextPosition, textColor, TextFormatFlags.EndEllipsis);
        }

        /// <summary>
        /// Same as DrawText but centres the text horizontally and vertically in the rectangle; the
        /// tab renderer uses it for tab labels.
        /// </summary>
        public static void DrawTextCentered(string iText, Rectangle iTextPosition, bool iEnabled, Graphics iGraphics)
        {
            Color textColor;

            if (iEnabled == true)
                textColor = Color.Black;
            else
                textColor = Color.DarkGray;

            TextRenderer.DrawText(iGraphics, iText, Control.DefaultFont, iTextPosition, textColor, TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }


        /// <summary>
        /// Fills behind the text with iBackColor, which lets a caller blank out lines already drawn
        /// under the text.
        /// </summary>
        public static void DrawText(string iText, Rectangle iTextPosition, Color iBackColor, bool iEnabled, Graphics iGraphics)
        {
            Color textColor;

            if (iEnabled == true)
                textColor = Color.Black;
            else
                textColor = Color.DarkGray;

            TextRenderer.DrawText(iGraphics, iText, Control.DefaultFont, iTextPosition, textColor, iBackColor, TextFormatFlags.EndEllipsis);
        }
    }
}
