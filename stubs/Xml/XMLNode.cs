// Stand-in for the small XML reader library's element node (one parsed element: tag name, attributes, child elements, text).
using System.Collections.Generic;

public class XMLNode
{
	private string _tagName;
	private Dictionary<string, string> _attributes = new Dictionary<string, string>();
	private XMLNodeList _children = new XMLNodeList();
	private string _innerText = string.Empty;

	internal XMLNode(string tagName, string innerText)
	{
		_tagName = tagName;
		_innerText = innerText;
	}

	public string tagName
	{
		get { return _tagName; }
	}

	public string name
	{
		get { return _tagName; }
	}

	// Attribute values by attribute name, in document order.
	public Dictionary<string, string> attributes
	{
		get { return _attributes; }
	}

	// The child elements only (no text, comments or declarations), in document order.
	public XMLNodeList children
	{
		get { return _children; }
	}

	// All text inside the element, as written.
	public string innerText
	{
		get { return _innerText; }
	}

	// The first child element with this tag name, or null.
	public XMLNode this[string childName]
	{
		get
		{
			foreach (XMLNode child in _children)
			{
				if (child.tagName == childName)
				{
					return child;
				}
			}
			return null;
		}
	}
}
