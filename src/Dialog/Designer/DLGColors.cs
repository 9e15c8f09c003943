/*
 * Supplies the fixed palette shared by the designer renderers, and each property builds a new
 * Color on every read. InvisibleColor has alpha 130 of 255, so filling with it tints a widget
 * white while leaving what is beneath partly visible. DialogBackgroundColor is fully opaque.
 */
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    internal class DLGColors
    {
        public static Color White { get { return Color.FromArgb(255, 255, 255); } }
        public static Color LightLightGray { get { return Color.FromArgb(241, 239, 226); } }
        public static Color LightGray { get { return Color.FromArgb(172, 168, 153); } }
        public static Color DarkGray { get { return Color.FromArgb(113, 111, 100); } }
        public static Color ComponentColor { get { return Color.FromArgb(236, 233, 216); } }
        public static Color InvisibleColor { get { return Color.FromArgb(130, 255, 255, 255); } }
        public static Color DialogBackgroundColor { get { return Color.FromArgb(255, 235, 241, 244); } }
        public static Color CaptionDarkBlue { get { return Color.FromArgb(0, 84, 227); } }
        public static Color CaptionLightBlue { get { return Color.FromArgb(61, 149, 255); } }
        public static Color WindowBorderGray { get { return Color.FromArgb(212, 208, 200); } }
    }
}
