/*
 * A toggle button whose text holds one letter; selecting sets toggle state 1, deselecting state 0.
 */
using UnityEngine;

public class LetterTile : AFUIStateToggleBtn {
	
	public char LetterValue {
		get{
			if(Text!=null && Text!=string.Empty)
			{
				return Text[0];
			}
			return ' ';
		}
		set{
			Text = value.ToString();
		}
	}
	
	public void Select() {
		SetToggleState(1);
	}
	
	public void Deselect() {
		SetToggleState(0);
	}
	
}
