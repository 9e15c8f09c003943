/*
 * Which control a parameter frame is drawn as; DLGEditor is the frame's default.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public enum DLGCkeParamFrameRendering
    {
        DLGEditor,
        DLGSpinner,
        DLGCombo
    }
}
