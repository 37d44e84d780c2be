using System.Xml;

namespace Sage.Xml
{
	/// <summary>
	/// Writes attributes and elements into an Xml document given as a string.
	/// </summary>
	public class XmlAttributeWriter
	{
		private XmlDocument _document = new XmlDocument();

		public XmlAttributeWriter(string xml)
		{
			_document.LoadXml(xml);
		}

		/// <summary>
		/// Sets the attribute on the first node the XPath selects.
		/// </summary>
		public void WriteAttribute(string xpath, string name, string value)
		{
			XmlElement element = (XmlElement)_document.SelectSingleNode(xpath);
			element.SetAttribute(name, value);
		}

		/// <summary>
		/// Appends an empty child element to the first node the XPath selects.
		/// </summary>
		public void CreateElement(string xpath, string name)
		{
			XmlNode parent = _document.SelectSingleNode(xpath);
			parent.AppendChild(_document.CreateElement(name));
		}

		public override string ToString()
		{
			return _document.OuterXml;
		}
	}
}
