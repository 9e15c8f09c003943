// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
namespace com.quavanex.alsavel.codegen.Infra.Tools
{
    public class VSDToolboxItem
    {
        private string _name;
        private VSDDataObject _dataObject;

        public VSDToolboxItem(string iName, VSDDataObject iDataObject)
        {
            _name = iName;
            _dataObject = iDataObject;
        }

        public string Name
        {
            get { return _name; }
        }

        public VSDDataObject DataObject
        {
            get { return _dataObject; }
        }
    }
}
