/*
 * Horizontal or vertical layout direction; VERTICAL aliases the vertical value.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public enum DLGDirectionHV
    {
        DLGHorizontalDirection,
        DLGVerticalDirection,

        VERTICAL = DLGVerticalDirection
    }
}
