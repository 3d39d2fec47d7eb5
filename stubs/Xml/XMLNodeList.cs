// Stand-in for the small XML reader library's node list (an ordered list of element nodes).
using System.Collections;
using System.Collections.Generic;

public class XMLNodeList : IEnumerable<XMLNode>
{
	private List<XMLNode> _nodes = new List<XMLNode>();

	public int Count
	{
		get { return _nodes.Count; }
	}

	public XMLNode this[int index]
	{
		get { return _nodes[index]; }
	}

	public void Add(XMLNode node)
	{
		_nodes.Add(node);
	}

	public IEnumerator<XMLNode> GetEnumerator()
	{
		return _nodes.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return _nodes.GetEnumerator();
	}
}
