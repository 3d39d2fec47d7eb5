/*
 * Keeps the game's quests. Init reads the "quests" text asset: one <quest> element per quest with
 * attributes id, name, dreamQuest, actionType (eQuestActionType code) and eventValue, and a
 * <description> child whose text is the description.
 * Every quest action code the game raises, in whichever form (plain numbers, QuestActionType,
 * QuestActionCounters, QuestTracker, Quest.ActionType), is an eQuestActionType code. An action
 * adds one to the progress of each unfinished quest that counts it; the progress is kept as the
 * quest's item state (ItemStateManager.SetQuestEventValue, which also sends it to the server).
 * UpdateUnfinishedQuestCount is raised whenever a quest is finished and when the house game starts,
 * so the HUD can show GetUnfinishedQuestCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestManager
{
	/// <summary>
	/// Quest action codes raised by the game's trackers, on the eQuestActionType numbering.
	/// </summary>
	public class QuestTracker
	{
		// Raised when a bouquet from the garden has been sent to a friend.
		public const int sentFriendGift = eQuestActionType.sendBouquet;
	}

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

	public event Action UpdateUnfinishedQuestCount;

	private GlobalDataModel _globalDataModel;
	private HouseGame _houseGame;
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

	/// <summary>
	/// The dream quest the notebook shows: the player's choice, the first one until there is one.
	/// </summary>
	public int CurrentDreamQuest
	{
		get
		{
			int dreamQuest = (_globalDataModel != null) ? _globalDataModel.CurrentDreamQuest : 0;
			return (dreamQuest == 0) ? 1 : dreamQuest;
		}
	}

	/// <summary>
	/// The house game now showing; the HUD it carries gets the unfinished count at once.
	/// </summary>
	public void SetHouseGame(HouseGame houseGame)
	{
		_houseGame = houseGame;
		RaiseUnfinishedQuestCount();
	}

	public int GetUnfinishedQuestCount()
	{
		int count = 0;
		foreach (QuestListItem quest in _quests)
		{
			if (!quest.Completed)
			{
				count++;
			}
		}
		return count;
	}

	public void HandleQuestRelatedAction(int actionType)
	{
		bool finishedOne = false;
		foreach (QuestListItem quest in _quests)
		{
			if (quest.ActionType != actionType || quest.Completed)
			{
				continue;
			}
			ItemStateManager.instance.SetQuestEventValue(quest.Id, quest.Progress + 1);
			if (quest.Completed)
			{
				Debug.Log("Quest finished: " + quest.Name);
				finishedOne = true;
			}
		}
		if (finishedOne)
		{
			RaiseUnfinishedQuestCount();
		}
	}

	/// <summary>
	/// A purchase (a store item, an insurance policy) counts like any other action of its code.
	/// </summary>
	public void HandleQuestRelatedAction(int actionType, object purchased)
	{
		HandleQuestRelatedAction(actionType);
	}

	private void RaiseUnfinishedQuestCount()
	{
		if (UpdateUnfinishedQuestCount != null && _houseGame != null)
		{
			UpdateUnfinishedQuestCount();
		}
	}
}
