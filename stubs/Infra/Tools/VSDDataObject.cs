// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
namespace com.quavanex.alsavel.codegen.Infra.Tools
{
    public class VSDDataObject
    {
        private string _data;

        public VSDDataObject(string iData)
        {
            _data = iData;
        }

        public string Data
        {
            get { return _data; }
        }
    }
}
