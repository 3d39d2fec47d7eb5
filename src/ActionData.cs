/*
 * Describes one requested character action: the action string, an optional target item, a facing,
 * UI and idle flags, the acting character and a completion callback. The time getter can swap
 * every instance's own value for a shared fixed one.
 */
using System;
using UnityEngine;

[Serializable]
public class ActionData
{
    /// <summary>
    /// Returned by time for every instance while bOverrideTime is true.
    /// </summary>
    private const int nOverrideTime = 1500;
	public String action = string.Empty; //should correspond to a constant in eActionType
    private int _time = -1;
	public UnityEngine.Object item;
    public int charOrientation;
	public Boolean showActionBar;
	public Boolean idleWhenDone;
	public Boolean allowOtherActions;
    /// <summary>
    /// Static, so setting it changes the time reported by all ActionData objects at once.
    /// </summary>
    public static bool bOverrideTime = false;
	public Character character; 

	public ActionCompleteHandler callBack; // when an action is completed this function will be called if it is set
	
    /// <summary>
    /// The getter yields 1500 whenever bOverrideTime is set, even if _time is still its default -1.
    /// </summary>
    public int time
    {
        get
        {
            return bOverrideTime ? nOverrideTime : _time;
        }

        set
        {
            _time = value;
        }
    }

	/// <summary>
	/// Chains down to the three-argument constructor, so item becomes null and charOrientation
	/// becomes -1.
	/// </summary>
	public ActionData(string action) : this(action, null) 
	{
      
	}

    public ActionData(string action, UnityEngine.Object item) : this(action, item, -1)
    {
       
    }
	
	public ActionData(string action, UnityEngine.Object item, int charOrientation)
	{
		this.action = action;
		this.item = item;
        this.charOrientation = charOrientation;
	}

    public override string ToString()
    {
        return "ActionData- action: " +  action + " item: " + item + " charOrientation: " + charOrientation;
    }
}
