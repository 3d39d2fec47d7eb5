// Stand-in for the Facebook sign-in SDK (no network here): "not connected" until the player connects, then the friends listed in Services/social.xml.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// One Facebook account as the SDK describes it.
/// </summary>
public class SocialAccount
{
	public long Uid;
	public string FirstName = string.Empty;
	public string LastName = string.Empty;
	public string Picture = string.Empty;
}

/// <summary>
/// An app request sent to a friend through the SDK.
/// </summary>
public class SocialRequest
{
	public string Title;
	public string Message;
	public string ToUid;
	public string Data;
}

/// <summary>
/// The sign-in SDK: no account until Login; after it, the player's own account and friends come
/// from the data file (Services/social.xml beside the program, else stubs/Services/social.xml in
/// the repository). Requests sent to friends are kept for the run.
/// </summary>
public static class SocialSignIn
{
	private static bool _loggedIn;
	private static SocialAccount _me;
	private static List<SocialAccount> _friends = new List<SocialAccount>();
	private static List<SocialRequest> _sentRequests = new List<SocialRequest>();

	public static bool IsLoggedIn
	{
		get { return _loggedIn; }
	}

	/// <summary>The player's own account; null while not connected.</summary>
	public static SocialAccount Me
	{
		get { return _loggedIn ? _me : null; }
	}

	/// <summary>The player's friends; empty while not connected.</summary>
	public static List<SocialAccount> Friends
	{
		get { return _loggedIn ? _friends : new List<SocialAccount>(); }
	}

	public static List<SocialRequest> SentRequests
	{
		get { return _sentRequests; }
	}

	/// <summary>Connects the player (the data file's account); true when connected.</summary>
	public static bool Login()
	{
		if (!_loggedIn)
		{
			Load();
			_loggedIn = _me != null;
			Debug.Log(_loggedIn ? "Facebook: connected as " + _me.FirstName + " " + _me.LastName : "Facebook: no account to connect");
		}
		return _loggedIn;
	}

	public static void Logout()
	{
		_loggedIn = false;
	}

	/// <summary>Sends an app request to a friend; false (nothing sent) while not connected.</summary>
	public static bool AppRequest(string title, string message, string toUid, string data)
	{
		if (!_loggedIn)
		{
			return false;
		}
		SocialRequest request = new SocialRequest();
		request.Title = title;
		request.Message = message;
		request.ToUid = toUid;
		request.Data = data;
		_sentRequests.Add(request);
		Debug.Log("Facebook request to " + toUid + ": " + title + " - " + message);
		return true;
	}

	/// <summary>Not connected, nothing sent (a test's fresh start).</summary>
	public static void Reset()
	{
		_loggedIn = false;
		_me = null;
		_friends = new List<SocialAccount>();
		_sentRequests = new List<SocialRequest>();
	}

	private static string DataPath
	{
		get
		{
			string beside = Path.Combine(PlayerHost.DataRoot, "Services", "social.xml");
			if (File.Exists(beside))
			{
				return beside;
			}
			for (DirectoryInfo d = new DirectoryInfo(PlayerHost.DataRoot); d != null; d = d.Parent)
			{
				string inRepository = Path.Combine(d.FullName, "stubs", "Services", "social.xml");
				if (File.Exists(inRepository))
				{
					return inRepository;
				}
			}
			return beside;
		}
	}

	private static void Load()
	{
		_me = null;
		_friends = new List<SocialAccount>();
		string path = DataPath;
		if (!File.Exists(path))
		{
			Debug.LogWarning("Facebook: no data file at " + path);
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.Load(path);
		XmlElement me = (XmlElement)doc.SelectSingleNode("/Social/Me");
		if (me != null)
		{
			_me = Account(me);
		}
		foreach (XmlElement friend in doc.SelectNodes("/Social/Friend"))
		{
			_friends.Add(Account(friend));
		}
	}

	private static SocialAccount Account(XmlElement element)
	{
		SocialAccount account = new SocialAccount();
		account.Uid = long.Parse(element.GetAttribute("uid"));
		account.FirstName = element.GetAttribute("firstName");
		account.LastName = element.GetAttribute("lastName");
		account.Picture = element.GetAttribute("picture");
		return account;
	}
}
