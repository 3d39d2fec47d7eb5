/*
 * The need bubble over a character's head (found under the character model). SetNeedIcon shows the
 * bubble with the need: the icon plays the animation named after the need and the label reads what
 * the character wants to do; HideBubble hides it. The bubble object is switched on and off, so the
 * NeedIcon itself belongs on an object that stays active.
 */
using UnityEngine;

public class NeedIcon : MonoBehaviour
{
	public GameObject bubble;
	public PackedSprite icon;
	public SpriteText label;

	private NeedIconType _need;
	private bool _showing;

	/// <summary>
	/// The need shown, or null while the bubble is hidden.
	/// </summary>
	public NeedIconType need
	{
		get { return _showing ? _need : null; }
	}

	private void Awake()
	{
		Show(false);
	}

	public void SetNeedIcon(NeedIconType type)
	{
		_need = type;
		if (icon != null)
		{
			icon.PlayAnim(type.name);
		}
		if (label != null)
		{
			label.Text = NeedIconType.GetDescriptionOfNeed(type);
		}
		Show(true);
	}

	public void HideBubble()
	{
		Show(false);
	}

	private void Show(bool show)
	{
		_showing = show;
		if (bubble != null)
		{
			bubble.SetActive(show);
		}
		if (icon != null)
		{
			icon.Hide(!show);
		}
		if (label != null)
		{
			label.Hide(!show);
		}
	}
}
