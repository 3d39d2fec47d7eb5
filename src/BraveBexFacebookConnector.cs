/*
 * The game's link to Facebook, on "Data Model/BraveBexFacebookConnector" beside the data model.
 * Not connected until the player connects (the friends panel's connect button); then it knows the
 * player's own Facebook account (You) and friends, tells the data model (FBConnected), and sends app
 * requests to friends (a gift's notice).
 */
using System.Collections.Generic;
using UnityEngine;

public class BraveBexFacebookConnector : MonoBehaviour
{
	private BraveBexFacebookUser _you;
	private List<BraveBexFacebookUser> _friends = new List<BraveBexFacebookUser>();

	private void Awake()
	{
		if (SocialSignIn.IsLoggedIn)
		{
			TakeAccounts();
		}
	}

	/// <summary>
	/// The player's own Facebook account; null while not connected.
	/// </summary>
	public BraveBexFacebookUser You
	{
		get { return _you; }
	}

	/// <summary>
	/// The player's Facebook friends; empty while not connected.
	/// </summary>
	public List<BraveBexFacebookUser> Friends
	{
		get { return _friends; }
	}

	public bool IsConnected
	{
		get { return _you != null; }
	}

	/// <summary>
	/// Connects with Facebook; true once connected.
	/// </summary>
	public bool Connect()
	{
		if (!SocialSignIn.Login())
		{
			Debug.Log("Could not connect with Facebook.");
			return false;
		}
		TakeAccounts();
		return true;
	}

	public BraveBexFacebookUser GetFriendByFacebookID(long facebookId)
	{
		return _friends.Find(delegate(BraveBexFacebookUser friend) { return friend.uid == facebookId; });
	}

	/// <summary>
	/// Sends a Facebook app request (title, message and the game's data) to the friend toUid.
	/// </summary>
	public void SendRequest(string title, string message, string toUid, string data)
	{
		if (!SocialSignIn.AppRequest(title, message, toUid, data))
		{
			Debug.Log("Facebook request not sent: not connected.");
		}
	}

	private void TakeAccounts()
	{
		_you = User(SocialSignIn.Me);
		_friends = SocialSignIn.Friends.ConvertAll<BraveBexFacebookUser>(User);
		GlobalDataModel globalDataModel = BraveBexUtils.GetItSafely<GlobalDataModel>("Data Model/GlobalDataModel");
		if (globalDataModel != null)
		{
			globalDataModel.FBConnected = true;
		}
	}

	private static BraveBexFacebookUser User(SocialAccount account)
	{
		BraveBexFacebookUser user = new BraveBexFacebookUser();
		user.uid = account.Uid;
		user.uidStr = account.Uid.ToString();
		user.first_name = account.FirstName;
		user.last_name = account.LastName;
		user.pic = account.Picture;
		return user;
	}
}
