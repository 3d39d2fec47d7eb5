/*
 * Holds a Facebook friend's profile fields plus per-visit game state: happiness, the last
 * ActionData used on a visit and a count per action string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BraveBexMobile.WebServices.ReturnObjects.Structs;

[Serializable]
public class BraveBexFacebookUser
{
	public string first_name = string.Empty;
	public string last_name = string.Empty;
	public string pic = string.Empty;
    public string uidStr = string.Empty;
    public long uid = -1;
	public double happiness = 0;
    public ActionData lastVisitAction = null;
	public Dictionary<string, int> visitActionCount = new Dictionary<string, int>(); //number of times we visit each action
	public BraveBexFacebookFriendData friendInfo = null;
}
