// Stand-in for the small XML reader library's path query over XMLNode trees.

public class XPath
{
	// Selects elements by a path of tag names separated by '/'. The first name matches any
	// element below the given node (at any depth, in document order); each further name matches
	// the children of the elements selected so far. No match gives an empty list.
	public XMLNodeList parse(XMLNode root, string path)
	{
		string[] steps = path.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
		XMLNodeList selected = new XMLNodeList();
		if (steps.Length == 0)
		{
			return selected;
		}

		AddDescendants(root, steps[0], selected);
		for (int i = 1; i < steps.Length; i++)
		{
			XMLNodeList next = new XMLNodeList();
			foreach (XMLNode node in selected)
			{
				foreach (XMLNode child in node.children)
				{
					if (child.tagName == steps[i])
					{
						next.Add(child);
					}
				}
			}
			selected = next;
		}
		return selected;
	}

	private void AddDescendants(XMLNode node, string tagName, XMLNodeList result)
	{
		foreach (XMLNode child in node.children)
		{
			if (child.tagName == tagName)
			{
				result.Add(child);
			}
			AddDescendants(child, tagName, result);
		}
	}
}
