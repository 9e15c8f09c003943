namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// What the layout controller edits: nothing, a container's grid or a widget's anchors.
    /// </summary>
    internal enum DLGLayoutControllerType
    {
        Empty,
        Container,
        Widget
    }
}
