// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using com.quavanex.alsavel.codegen.Infra.Interfaces.ComponentModel;

namespace com.quavanex.alsavel.codegen.Infra.CodeEditorModel
{
    public interface MTLIProcessor
    {
        MTLCodeEditorModel EvaluateCodeEditorModel(VSDGenericObject iObject);
    }
}
