/*
 * The player's Facebook friends, one box per friend with a SELECT button. Brought in from the
 * toolbar it lists the friends (or offers to connect with Facebook first) and a friend's box opens
 * the gift box for that friend. Other panels set it up right after bringing it in: to pick a friend
 * for their own action (a bouquet, seeds) or to marry a grown child to a friend's child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BraveBexMobile.WebServices.ReturnObjects.Structs;

public class FriendsPanel : AFUIPanel
{
	[SerializeField]
	protected SpriteText _titleLabel;
	[SerializeField]
	protected SpriteText _messageLabel;
	[SerializeField]
	protected GameObject[] _friendBoxes = new GameObject[4];
	[SerializeField]
	protected SpriteText[] _friendNames = new SpriteText[4];
	[SerializeField]
	protected GameObject _connectButton;
	[SerializeField]
	protected GameObject _giftBox;
	[SerializeField]
	protected UIButton[] _giftButtons = new UIButton[4];

	private BraveBexFacebookConnector _fbConnector;
	private LaunchFriendBoxAction _friendBoxAction;
	private List<GiftItem> _gifts = new List<GiftItem>();
	private BraveBexFacebookUser _giftFriend;
	private bool _seedGifting;
	private string _childName = string.Empty;
	private string _title = string.Empty;
	private string _text = string.Empty;

	public override void Init()
	{
		base.Init();
		GameObject go = GameObject.Find("Data Model/BraveBexFacebookConnector");
		if (go != null)
		{
			_fbConnector = go.GetComponent<BraveBexFacebookConnector>();
		}
		if (_fbConnector == null)
		{
			Debug.LogError("BraveBexFacebookConnector not found.");
		}
	}

	// Every bring-in starts as the plain friends list; a caller sets it up for its own use after.
	public override void OnBringIn()
	{
		base.OnBringIn();
		_friendBoxAction = OpenSendGiftPanel;
		_seedGifting = false;
		_childName = string.Empty;
		ShowFriends("Friends", "\n\nSelect a friend to send a gift to.");
	}

	/// <summary>
	/// Lists the friends with the title and text; a friend's SELECT runs resultHandler for him.
	/// </summary>
	public IEnumerator SetupForFriendSelection(LaunchFriendBoxAction resultHandler, string title, string text)
	{
		_friendBoxAction = resultHandler;
		ShowFriends(title, text);
		yield break;
	}

	/// <summary>
	/// The gift box then offers seeds only.
	/// </summary>
	public IEnumerator SetupForSeedGifting()
	{
		_seedGifting = true;
		yield break;
	}

	/// <summary>
	/// Lists the friends so that the grown child childName marries the selected friend's child.
	/// </summary>
	public IEnumerator SetupForMarriage(string childName)
	{
		_childName = childName;
		_friendBoxAction = MarryChildToFriendsChild;
		ShowFriends("Marriage", "\n\nSelect the friend whose child\n" + childName + " will marry.");
		yield break;
	}

	/// <summary>
	/// Opens the gift box for the friend: the catalogue's gifts (seeds only when set up for seed
	/// gifting), each sent on its button.
	/// </summary>
	public void OpenSendGiftPanel(BraveBexFacebookUser friend)
	{
		_giftFriend = friend;
		_gifts = XMLGiftCatalogProvider.giftItems.FindAll(delegate(GiftItem gift) {
			return !_seedGifting || gift.name.Contains("Seeds");
		});
		SetBoxesActive(false);
		_titleLabel.Text = "Send a Gift";
		_messageLabel.Text = "\n\nChoose a gift for " + friend.first_name + ".";
		_giftBox.SetActive(true);
		for (int i = 0; i < _giftButtons.Length; i++)
		{
			_giftButtons[i].gameObject.SetActive(i < _gifts.Count);
			if (i < _gifts.Count)
			{
				_giftButtons[i].Text = _gifts[i].name + " (" + _gifts[i].price + " coins)";
			}
		}
	}

	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		UIButton btn = ptr.targetObj as UIButton;
		if (btn == null || btn.enabled == false)
			return;

		string btnName = btn.name.ToLower();
		if (btnName == "connectbutton")
		{
			if (_fbConnector != null && _fbConnector.Connect())
			{
				ShowFriends(_title, _text);
			}
		}
		else if (btnName.StartsWith("selectbutton"))
		{
			int index = int.Parse(btnName.Substring("selectbutton".Length)) - 1;
			if (_fbConnector != null && index < _fbConnector.Friends.Count && _friendBoxAction != null)
			{
				_friendBoxAction(_fbConnector.Friends[index]);
			}
		}
		else if (btnName.StartsWith("giftbutton"))
		{
			int index = int.Parse(btnName.Substring("giftbutton".Length)) - 1;
			if (index < _gifts.Count)
			{
				SendGift(_gifts[index]);
			}
		}
	}

	private void ShowFriends(string title, string text)
	{
		_title = title;
		_text = text;
		_titleLabel.Text = title;
		_messageLabel.Text = text;
		_giftBox.SetActive(false);
		bool connected = _fbConnector != null && _fbConnector.IsConnected;
		_connectButton.SetActive(!connected);
		if (!connected)
		{
			_messageLabel.Text = "\n\nConnect with facebook\nto see your friends.";
		}
		SetBoxesActive(connected);
	}

	private void SetBoxesActive(bool active)
	{
		int friendCount = _fbConnector != null ? _fbConnector.Friends.Count : 0;
		for (int i = 0; i < _friendBoxes.Length; i++)
		{
			_friendBoxes[i].SetActive(active && i < friendCount);
			if (active && i < friendCount)
			{
				_friendNames[i].Text = _fbConnector.Friends[i].first_name + " " + _fbConnector.Friends[i].last_name;
			}
		}
	}

	// The household pays the gift's price once the gift is sent.
	private void SendGift(GiftItem gift)
	{
		BraveBexFacebookUser friend = _giftFriend;
		if (!globalDataModel.YourHousehold.CanAffordToSpend(gift.price))
		{
			EZGUIController.AddPopup("Not Enough Money", "\n\n\nSorry, you need " + gift.price + " coins\nto send " + friend.first_name + " a " + gift.name + ".");
			return;
		}
		globalDataModel.SendGift(globalDataModel.BuildSendGiftInput(gift, friend), delegate(int errorVal) {
			if (errorVal == 0)
			{
				globalDataModel.YourHousehold.SpendMoney(gift.price);
				EZGUIController.AddPopup("Send a Gift", "Your gift has been sent.");
				GATrackingSingleton.GenericEvent("facebookGiftSent");
				QuestManager.instance.HandleQuestRelatedAction(eQuestActionType.sendGift);
				BraveBexFacebookUser you = _fbConnector.You;
				_fbConnector.SendRequest("Send Gift", "Hey!  Your friend " + you.first_name + " " + you.last_name + " sent you a " + gift.name + " from iBRAVEBEX.", friend.uidStr, gift.fbid);
			}
			else
			{
				EZGUIController.AddPopup("Oops", "There was a problem sending your gift.\n The " + BraveBexMobile.WebServices.Enums.eBraveBexErrorLookup.eBraveBexErrorToString((BraveBexMobile.WebServices.Enums.eBraveBexError)errorVal) + ".  ErrorCode: " + errorVal);
			}
		});
		UIPanelManager.instance.Dismiss();
	}

	// The grown child leaves the house to marry the friend's child: the server and the former kids
	// keep it as married to that friend's family, and the family is happier for it.
	private void MarryChildToFriendsChild(BraveBexFacebookUser friend)
	{
		ChildCharacter child = globalDataModel.YourHousehold.Kids.Find(delegate(Character kid) {
			return kid.Profile.Name == _childName;
		}) as ChildCharacter;
		if (child == null)
		{
			Debug.LogError("No child named " + _childName + " to marry.");
			return;
		}
		CharacterData married = globalDataModel.ChildGetsMarried(_childName, friend.uid, null);
		TeenProfile formerKid = new TeenProfile();
		formerKid.InitFromWebServiceData(married, friend.uid);
		globalDataModel.houseHold.FormerKids.Add(formerKid);

		QuestManager.instance.HandleQuestRelatedAction(eQuestActionType.marryChild);

		globalDataModel.YourHousehold.RemoveChildFromHousehold(child);
		child.RemoveChildCharacter();
		Destroy(child.gameObject);

		EZGUIController.AddPopup("Just Married!", "\n\n\n" + _childName + " married your friend\n" + friend.first_name + "'s child!");
		UIPanelManager.instance.BringIn("StatsPanel");
	}
}
