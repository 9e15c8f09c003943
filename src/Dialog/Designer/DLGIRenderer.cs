using System.Drawing;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// Draws one kind of widget.
    /// </summary>
    internal interface DLGIRenderer
    {
        void Draw(DLGWidget iWidget, Graphics iGraphics);
    }
}
