// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public class VSDModelObject
    {
        private string _name;
        private Dictionary<string, string> _attributes = new Dictionary<string, string>();
        private List<string> _attributeNames = new List<string>();
        private List<VSDModelObject> _properties = new List<VSDModelObject>();

        public VSDModelObject(string iName)
        {
            _name = iName;
        }

        public string Name
        {
            get { return _name; }
        }

        public string Value { get; set; }

        public List<VSDModelObject> Properties
        {
            get { return _properties; }
        }

        public string GetAttribute(string iName)
        {
            string value;
            return _attributes.TryGetValue(iName, out value) ? value : null;
        }

        public void SetAttribute(string iName, string iValue)
        {
            if (!_attributes.ContainsKey(iName))
                _attributeNames.Add(iName);
            _attributes[iName] = iValue;
        }

        public VSDModelObject GetProperty(string iName)
        {
            return _properties.Find(p => p.Name == iName);
        }

        public VSDModelObject AddProperty(string iName)
        {
            VSDModelObject property = new VSDModelObject(iName);
            _properties.Add(property);
            return property;
        }

        public string ToXml()
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(ToElement(document));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text, settings))
                document.Save(writer);
            return text.ToString();
        }

        public static VSDModelObject FromXml(string iXml)
        {
            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.LoadXml(iXml);
            return FromElement(document.DocumentElement);
        }

        private XmlElement ToElement(XmlDocument iDocument)
        {
            XmlElement element = iDocument.CreateElement(_name);
            foreach (string name in _attributeNames)
            {
                if (_attributes[name] != null)
                    element.SetAttribute(name, _attributes[name]);
            }
            if (Value != null)
            {
                element.IsEmpty = false;
                if (Value != "")
                    element.AppendChild(iDocument.CreateTextNode(Value));
            }
            foreach (VSDModelObject property in _properties)
                element.AppendChild(property.ToElement(iDocument));
            return element;
        }

        private static VSDModelObject FromElement(XmlElement iElement)
        {
            VSDModelObject node = new VSDModelObject(iElement.Name);
            foreach (XmlAttribute attribute in iElement.Attributes)
                node.SetAttribute(attribute.Name, attribute.Value);
            bool hasChildren = iElement.SelectSingleNode("*") != null;
            string value = null;
            foreach (XmlNode child in iElement.ChildNodes)
            {
                if (child is XmlElement)
                    node._properties.Add(FromElement((XmlElement)child));
                else if (child is XmlText || child is XmlCDataSection || (!hasChildren && (child is XmlWhitespace || child is XmlSignificantWhitespace)))
                    value += child.Value;
            }
            if (value == null && !hasChildren && !iElement.IsEmpty)
                value = "";
            node.Value = value;
            return node;
        }
    }
}
