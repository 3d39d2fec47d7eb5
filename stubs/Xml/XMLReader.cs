// Stand-in for the small XML reader library's parser (parses with System.Xml into XMLNode trees).
using System.Xml;

public class XMLReader
{
	// Parses the text and returns the document node: its one child is the root element.
	// Malformed text throws System.Xml.XmlException.
	public XMLNode read(string content)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(content);
		return Convert(doc, "#document");
	}

	private XMLNode Convert(XmlNode source, string tagName)
	{
		XMLNode node = new XMLNode(tagName, source.InnerText);
		if (source.Attributes != null)
		{
			foreach (XmlAttribute attribute in source.Attributes)
			{
				node.attributes[attribute.Name] = attribute.Value;
			}
		}
		foreach (XmlNode child in source.ChildNodes)
		{
			if (child.NodeType == XmlNodeType.Element)
			{
				node.children.Add(Convert(child, child.Name));
			}
		}
		return node;
	}
}
