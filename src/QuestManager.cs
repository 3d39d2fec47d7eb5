/*
 * Keeps the game's quests. Init reads the "quests" text asset: one <quest> element per quest with
 * attributes id, name, dreamQuest, actionType (eQuestActionType code) and eventValue, and a
 * <description> child whose text is the description.
 */
using System;
using System.Collections.Generic;

public class QuestManager
{
	private static QuestManager _instance;

	public static QuestManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new QuestManager();
			}
			return _instance;
		}
	}

	private GlobalDataModel _globalDataModel;
	private List<QuestListItem> _quests = new List<QuestListItem>();

	public void Init(XMLNode questXml, GlobalDataModel gdm)
	{
		_globalDataModel = gdm;
		_quests = new List<QuestListItem>();

		XPath path = new XPath();
		foreach (XMLNode node in path.parse(questXml, "quest"))
		{
			_quests.Add(new QuestListItem(
				Convert.ToInt64(node.attributes["id"]),
				node.attributes["name"],
				path.parse(node, "description")[0].innerText,
				Convert.ToInt32(node.attributes["dreamQuest"]),
				Convert.ToInt32(node.attributes["actionType"]),
				node.attributes["eventValue"]));
		}
	}

	public QuestListItem[] GetQuestListProvider()
	{
		return _quests.ToArray();
	}
}
