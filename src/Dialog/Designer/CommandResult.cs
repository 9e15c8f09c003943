namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// What a design command answers to a mouse event: it goes on, or it is finished.
    /// </summary>
    internal enum CommandResult
    {
        Continue,
        Done
    }
}
