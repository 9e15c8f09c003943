using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// A mouse command of a design view (selection, creation, move, resize...).
    /// </summary>
    internal interface DLGIDesignCommand
    {
        CommandResult OnMouseMove(Point iPosition);

        CommandResult OnMouseDown(Point iPosition);

        CommandResult OnMouseUp(Point iPosition);

        CommandResult Cancel();

        bool IsActive();
    }
}
