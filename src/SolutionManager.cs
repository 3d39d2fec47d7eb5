using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * Loads xml files.
 * */
public class SolutionManager
{
	public const string SOLUTION_LOAD_COMPLETE = "SolutionManager:SOLUTION_LOAD_COMPLETE";
	private XMLNode _solutionXml;
	
	public SolutionManager () {

	}
	
	public void loadSolutions(string url)
	{
		_solutionXml = null;
        TextAsset bindata= Resources.Load(url, typeof(TextAsset)) as TextAsset;
		if(bindata) // Null test
		{
			XMLReader reader = new XMLReader();
			_solutionXml = reader.read(bindata.text);
		}
	}
	
	/// <summary>
	/// Gets the solution for the given board size.
	/// </summary>
	/// <returns>
	/// Solution path node, or null when no grid of that size is loaded.
	/// </returns>
	/// <param name='width'>
	/// Board width.
	/// </param>
	/// <param name='height'>
	/// Board height.
	/// </param>
	public XMLNode getSolution(int width, int height)
	{
		XMLNode xml = null;
		XPath xpath = new XPath();
		XMLNodeList solutions = xpath.parse(_solutionXml, "Grid");
		foreach (XMLNode solution in solutions)
		{
			int w = -1;
			int h = -1;
			foreach(KeyValuePair<string,string> pair in solution.attributes)
			{
				switch(pair.Key)
				{
				case "w":
					w = Convert.ToInt32(pair.Value);
					break;
				case "h":
					h = Convert.ToInt32(pair.Value);
					break;
				}
			}
			if (w == width && h == height)
			{
				xml = solution;
				break;
			}
		}
		if (xml == null) {
			Debug.LogError("Error: No solutions found for grid size: " + width + "x" + height);
			return null;
		}
		XMLNodeList paths = xml.children;
		int k = UnityEngine.Random.Range(0, paths.Count);
		return paths[k];
	}
	
	public void dispose()
	{
		_solutionXml = null;
	}
}
