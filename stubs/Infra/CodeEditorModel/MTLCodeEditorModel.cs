// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
namespace com.quavanex.alsavel.codegen.Infra.CodeEditorModel
{
    public class MTLCodeEditorModel
    {
        private string _text;

        public MTLCodeEditorModel(string iText)
        {
            _text = iText;
        }

        public string Text
        {
            get { return _text; }
        }
    }
}
