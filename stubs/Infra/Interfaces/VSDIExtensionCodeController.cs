// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using com.quavanex.alsavel.codegen.Infra.CodeEditorModel;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIExtensionCodeController : VSDIExtensionController
    {
        string Name { get; }
        MTLCodeEditorModel GetCodeEditorModel();
        VSDFileVisibility Visibility { get; }
        event EventHandler VisibilityChanged;
    }
}
