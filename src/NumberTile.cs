/*
 * Number tile whose displayed text holds its integer value; blank text reads as 0. Toggle state 1
 * marks it selected.
 */
using UnityEngine;

public class NumberTile : AFUIStateToggleBtn {
	
	public int NumberValue {
		get {
			if (Text != null && Text != string.Empty) {
				return System.Convert.ToInt32(Text);
			} else {
				return 0;
			}
		} set {
			Text = value.ToString ();
		}
	}

	public void Select ()
	{
		SetToggleState (1);
	}
	
	public void Deselect ()
	{
		SetToggleState (0);
	}
}
