/*
 * One career of the "careers" text asset: its id (eCareerType), name, the name of its mini-game,
 * its description and its positions by level. InitFromXML reads a <career> element: attributes id,
 * name and minigameName, a <description> child whose text is the description, and one <position>
 * child per level (attributes level, name, rate, promotionRequirement).
 */
using System;
using System.Collections.Generic;

public class Career
{
	public int id;
	public string name;
	public string minigameName;
	public string description;

	private List<Position> _positions = new List<Position>();

	public int NumLevels
	{
		get { return _positions.Count; }
	}

	public void InitFromXML(XMLNode node)
	{
		XPath path = new XPath();

		id = Convert.ToInt32(node.attributes["id"]);
		name = node.attributes["name"];
		minigameName = node.attributes["minigameName"];
		description = path.parse(node, "description")[0].innerText;

		foreach (XMLNode positionNode in path.parse(node, "position"))
		{
			Position position = new Position();
			position.level = Convert.ToInt32(positionNode.attributes["level"]);
			position.name = positionNode.attributes["name"];
			position.rate = Convert.ToInt32(positionNode.attributes["rate"]);
			position.promotionRequirement = Convert.ToInt32(positionNode.attributes["promotionRequirement"]);
			_positions.Add(position);
		}
	}

	// The position of that level, or null if the career has none.
	public Position GetPosition(int level)
	{
		foreach (Position position in _positions)
		{
			if (position.level == level)
			{
				return position;
			}
		}
		return null;
	}
}
