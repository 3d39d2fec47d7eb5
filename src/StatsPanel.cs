/*
 * The family's stats, brought in by the toolbar's stats button: the player, the spouse (the dating
 * button while single) and the kids living in the house, each kid with a button that brings in the
 * LeaveNestPanel for that kid, the cards of the kids who left, and the stork service that brings a
 * married couple a new child once its wait is over. The leave-the-nest panel comes back here.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsPanel : AFUIPanel
{
	[SerializeField]
	protected SpriteText _playerLabel;
	[SerializeField]
	protected SpriteText _spouseLabel;
	[SerializeField]
	protected SpriteText[] _kidLabels = new SpriteText[4];
	[SerializeField]
	protected GameObject[] _leaveNestButtons = new GameObject[4];
	[SerializeField]
	protected GameObject _datingButton;
	[SerializeField]
	protected Transform _formerKidsList;
	[SerializeField]
	protected GameObject _childItemPrefab;

	private List<GameObject> _childItems = new List<GameObject>();

	public override void OnBringIn()
	{
		base.OnBringIn();
		ShowFamily();
	}

	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		UIButton btn = ptr.targetObj as UIButton;
		if (btn == null || btn.enabled == false)
			return;

		string btnName = btn.name.ToLower();
		if (btnName == "storkbutton")
		{
			UseStorkService();
		}
		else if (btnName.StartsWith("leavenestbutton"))
		{
			// The button name ends in a 1-based kid number, so "leavenestbutton2" gives index 1,
			// the second kid. The check against NumKids skips a button whose kid is not in the
			// household.
			int index = int.Parse(btnName.Substring("leavenestbutton".Length)) - 1;
			if (index < globalDataModel.YourHousehold.NumKids)
			{
				ChildCharacter child = globalDataModel.YourHousehold.Kids[index] as ChildCharacter;
				// BringIn comes first so that CurrentPanel is the leave-nest panel when Init runs.
				// If another panel is current, the cast gives null and Init is skipped.
				UIPanelManager.instance.BringIn("LeaveNestPanel");
				LeaveNestPanel leaveNestPanel = UIPanelManager.instance.CurrentPanel as LeaveNestPanel;
				if (leaveNestPanel != null)
				{
					leaveNestPanel.Init(child);
				}
			}
		}
	}

	private void ShowFamily()
	{
		Household household = globalDataModel.YourHousehold;
		_playerLabel.Text = Describe(household.Player);
		_spouseLabel.Text = household.Spouse != null ? Describe(household.Spouse) : "Single";
		_datingButton.SetActive(household.Spouse == null);
		// There are four slots. A slot past NumKids hides its label and its leave-nest button, so
		// a button for a missing kid can never be tapped.
		for (int i = 0; i < _kidLabels.Length; i++)
		{
			bool hasKid = i < household.NumKids;
			_kidLabels[i].gameObject.SetActive(hasKid);
			_leaveNestButtons[i].SetActive(hasKid);
			if (hasKid)
			{
				_kidLabels[i].Text = household.Kids[i].Profile.Name;
			}
		}

		// The former-kid cards are destroyed and rebuilt on each showing, so repeated bring-ins
		// and stork visits do not stack duplicate cards.
		foreach (GameObject item in _childItems)
		{
			Destroy(item);
		}
		_childItems.Clear();
		foreach (TeenProfile formerKid in household.FormerKids)
		{
			GameObject item = Instantiate(_childItemPrefab) as GameObject;
			item.transform.parent = _formerKidsList;
			item.GetComponent<ChildItem>().Init(formerKid);
			_childItems.Add(item);
		}
	}

	private static string Describe(Character character)
	{
		Career career = character.Career;
		// This gives "Name: career", or just the name when the character has no career.
		return character.Profile.Name + (career != null ? ": " + career.name : string.Empty);
	}

	// A married couple gets a new child when the stork's wait is over and the house has a start
	// place for one more kid.
	private void UseStorkService()
	{
		Household household = globalDataModel.YourHousehold;
		if (household.Spouse == null)
		{
			EZGUIController.AddPopup("Stork Service", "\n\n\nYou need to be married\nto start a family.");
			return;
		}
		// The start place is looked up by the next kid number. With two kids, the house needs an
		// object with the id "ChildStartReference3", and the first match found is where the child
		// is placed below.
		List<StaticItem> startPlaces = XMLData.GetAllObjectsWithIdString("ChildStartReference" + (household.NumKids + 1));
		if (startPlaces.Count == 0)
		{
			EZGUIController.AddPopup("Stork Service", "\n\n\nYour house has no room\nfor another child.");
			return;
		}
		TimedAction stork = TimedActionManager.instance.getAction(TimedActionType.WAITING_FOR_STORK_SERVICE);
		// A missing stork action, or one with no use since its last update, means the wait is not
		// over. update() is called only after all three checks have passed.
		if (stork == null || stork.usesSinceLastUpdate == 0)
		{
			EZGUIController.AddPopup("Stork Service", "\n\n\nThe stork is busy.\nCome back in " + (stork != null ? stork.timeStringBeforeNextUse : "a while") + ".");
			return;
		}
		stork.update();

		// The child joins the household, is created on the server with no callback, and is added
		// to the scene. Only after AddToScene is the parent transform of objPlayer moved to the
		// start place.
		ChildCharacter child = CreateChild(household);
		household.AddChild(child);
		globalDataModel.CreateCharacter(child, null);
		child.AddToScene();
		child.objPlayer.transform.parent.position = startPlaces[0].Coordinates;
		HouseGame houseGame = BraveBexUtils.GetItSafely<HouseGame>("HouseGame");
		if (houseGame != null)
		{
			// The leaving and dirt-pile handlers are hooked up only when a HouseGame object is
			// found.
			child.ChildLeaving += houseGame.HandleRemoveChild;
			child.playerControls.CleanUpDirtPile += houseGame.RemoveDirtPile;
		}

		// Each parent gets the HAVE_CHILD bonus, and one child quest action is counted.
		household.Player.AddPositives(ActionBonusType.HAVE_CHILD.value);
		household.Spouse.AddPositives(ActionBonusType.HAVE_CHILD.value);
		QuestManager.instance.HandleQuestRelatedAction(eQuestActionType.child);
		EZGUIController.AddPopup(child.Profile.Sex == Settings.MALE ? "It's a Boy!" : "It's a Girl!", "\n\n\nThe stork brought " + child.Profile.Name + "\nto your family.");
		// The panel is refreshed so the new kid's slot and leave-nest button show.
		ShowFamily();
	}

	private ChildCharacter CreateChild(Household household)
	{
		GameObject go = new GameObject("ChildCharacter");
		go.transform.parent = globalDataModel.transform;
		ChildCharacter child = go.AddComponent<ChildCharacter>();
		child.Init(null, null, household);
		child.SetDefaults();
		// Boy or girl is chosen with even odds. The random profile replaces whatever SetDefaults
		// left.
		child.Profile = ProfileUtil.getRandomChildProfile(Random.value < 0.5f ? Settings.MALE : Settings.FEMALE);
		return child;
	}
}
