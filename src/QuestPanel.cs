/*
 * Quest notebook with three tabs of tasks. Init restores the saved tab, and OnBringIn builds the
 * list once and resets the notebook to its intro page. The start button opens the task page, and
 * tapping a task shows its description and, where it has a target, its progress. Changing tab
 * saves the new tab and rebuilds the list.
 */
using System;
using UnityEngine;

public class QuestPanel : AFUIPanel
{
	[SerializeField]
	protected SpriteText _description;
	[SerializeField]
	protected SpriteText _challengeTitle;
	[SerializeField]
	protected SpriteText _progress;
	[SerializeField]
	protected AFUIScrollList _questList;
	[SerializeField]
	protected string _questListItemResourcePath;
	[SerializeField]
	protected GameObject _introNotebookParent;
	[SerializeField]
	protected GameObject _openNotebookParent;

	private int _currentTabIndex;
	private GameObject _questListItemPrefab;

	public override void Init()
	{
		base.Init();
		_currentTabIndex = globalDataModel.CurrentDreamQuest;
		// A saved value of 0 means no tab yet, so tab 1 is used.
		if(_currentTabIndex == 0)
			_currentTabIndex = 1;

		UpdateTabRelatedText();
	}

	protected void UpdateTabRelatedText()
	{
		if(_challengeTitle != null)
		{
			switch(_currentTabIndex)
			{
				case 1:
					_challengeTitle.Text = "Family Matters";
					break;
				case 2:
					_challengeTitle.Text = "Provide For Your Family";
					break;
				case 3:
					_challengeTitle.Text = "Balanced Lifestyle";
					break;
				default:
					_challengeTitle.Text = "None Selected";
					break;
			}
		}

		// Progress is cleared and the description reset whenever the tab text is updated, so
		// details of a task from another tab don't linger.
		if(_progress != null)
			_progress.Text = string.Empty;
		if(_description != null)
			_description.Text = "Tap a task to see a detailed description here.";
	}

	public override void OnBringIn() {
		base.OnBringIn();
		
		// The list is kept between bring-ins and only built while empty; tab changes clear and
		// rebuild it.
		if(_questList.Count == 0)
			BuildList();

		//sets which parts of the notebook are active
		_introNotebookParent.SetActive(true);
		_openNotebookParent.SetActive(false);
		_openNotebookParent.transform.localPosition = new Vector3(0f,0f,1.5f);	//off-screen
	}

	private void BuildList()
	{
		if(_questListItemPrefab == null)
			_questListItemPrefab = (Resources.Load(_questListItemResourcePath)) as GameObject;
		
		QuestListItem[] allQuests = QuestManager.instance.GetQuestListProvider();
		foreach(QuestListItem quest in allQuests)
		{
			if(quest.Available)
			{
				QuestListItemContainer listItem = _questList.CreateItem(_questListItemPrefab) as QuestListItemContainer;
				listItem.Init(quest);
			}
		}
	}

	public override void OnInput (POINTER_INFO ptr)
	{
		base.OnInput (ptr);
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;

		// Any release on this panel reaches here; only targets whose container is a quest list
		// item change the description.
		QuestListItemContainer listItem = ptr.targetObj.Container as QuestListItemContainer;
		
		if(_progress != null)
			_progress.Text = string.Empty;
		if(listItem != null)
		{
			//description is always visible
			_description.Text = listItem.Description;
			
			//progress bar is only visible when questItem has an event value
			if(_progress != null && listItem.EventValue != string.Empty && Convert.ToInt32(listItem.EventValue) > 0)
			{
				int value = ItemStateManager.instance.GetItemState(listItem.Id.ToString());
				// Stored values above 1000 keep only their last two digits, so 1203 becomes 3 and
				// reads "Progress: 3/5" for a target of 5.
				if(value > 1000)
					value = value % 100;
					
				if (value == -1)
				    print ("The -1 progress bug is happening. QUEST ID: " + listItem.Id.ToString());
					
				_progress.Text = "Progress: " + value + "/" + Convert.ToInt32(listItem.EventValue);
			}
		}
	}

	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || btn.enabled == false) return;
		
		switch(btn.name.ToLower())
		{
            case "startbutton":
				OnStartButtonPressed();
				break;
            case "adbutton":
                GATrackingSingleton.GenericEvent("clickToBravebexCom");
				Application.OpenURL("http://www.insurer.example");
				break;
			//task screen's tab buttons
            case "tababutton":
				OnTabButtonPressed(1);
				break;
			case "tabbbutton":
				OnTabButtonPressed(2);
				break;
			case "tabcbutton":
				OnTabButtonPressed(3);
				break;

			default:
				break;
		}
	}

	private void OnStartButtonPressed()
	{
		//sets which parts of the notebook are active
		_introNotebookParent.SetActive(false);
		_openNotebookParent.SetActive(true);
		_openNotebookParent.transform.localPosition = Vector3.zero;
	}

	private void OnTabButtonPressed(int tabNum)
	{
		// Pressing the current tab does nothing, so the list isn't rebuilt needlessly.
		if(_currentTabIndex == tabNum)
			return;

		_currentTabIndex = tabNum;
		UpdateTabRelatedText();
		
		//update player save with current tab
		globalDataModel.CurrentDreamQuest = _currentTabIndex;

		_questList.ClearList(true);
		BuildList();
	}
}
