/*
 * Lists five values: None and the four sides Top, Bottom, Left, Right.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public enum DLGWidgetAttachmentType
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }
}
