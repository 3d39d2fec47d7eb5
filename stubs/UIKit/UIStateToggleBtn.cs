// Stand-in for the UI kit's UIStateToggleBtn (a button that steps through named states on each tap).
using UnityEngine;

public class UIStateToggleBtn : AutoSpriteControlBase
{
	// the button's states, in order; a tap steps to the next one, after the last comes the first
	public TextureAnim[] states = new TextureAnim[] { new TextureAnim("On"), new TextureAnim("Off") };

	[SerializeField]
	protected int curStateIndex = 0;

	public override TextureAnim[] States
	{
		get { return states; }
		set { states = value; }
	}

	// The states by name, for prefab and level files ("a,b,c").
	public string[] StateNames
	{
		get
		{
			string[] names = new string[states == null ? 0 : states.Length];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = states[i] == null ? null : states[i].name;
			}
			return names;
		}
		set
		{
			states = new TextureAnim[value == null ? 0 : value.Length];
			for (int i = 0; i < states.Length; i++)
			{
				states[i] = new TextureAnim(value[i]);
			}
		}
	}

	public int StateNum
	{
		get { return curStateIndex; }
	}

	public string StateName
	{
		get
		{
			if (states == null || curStateIndex < 0 || curStateIndex >= states.Length || states[curStateIndex] == null)
			{
				return string.Empty;
			}
			return states[curStateIndex].name;
		}
	}

	public void SetToggleState(int s)
	{
		SetToggleState(s, false);
	}

	public void SetToggleState(int s, bool suppressTransition)
	{
		int count = states == null ? 0 : states.Length;
		if (count > 0)
		{
			s = System.Math.Max(0, System.Math.Min(s, count - 1));
		}
		curStateIndex = s;
		SetState(curStateIndex);
	}

	public void SetToggleState(string stateName)
	{
		if (states != null)
		{
			for (int i = 0; i < states.Length; i++)
			{
				if (states[i] != null && states[i].name == stateName)
				{
					SetToggleState(i);
					return;
				}
			}
		}
		Debug.LogWarning("UIStateToggleBtn " + name + " has no state named " + stateName);
	}

	// The toggle steps to its next state on a tap, after the delegates.
	protected override void DoControlAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		int count = states == null ? 0 : states.Length;
		if (count > 0)
		{
			SetToggleState((curStateIndex + 1) % count);
		}
	}
}
