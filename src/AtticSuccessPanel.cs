/*
 * Results screen for the attic mini-game. The static SetStats stores the score and the time left
 * at the win before the panel is shown. Bringing the panel in writes the score, the bonus over
 * 5000 and the whole seconds left into the text fields, and sets the ten vault sprites to the
 * collected items in the order the controller returns them.
 */
using UnityEngine;


using System.Collections.Generic;

public class AtticSuccessPanel : AtticBasePanel
{
	public static int SCORE_PER_REMAINING_SECOND = 100;
	
	[SerializeField] private SpriteText _timeRemainingText;
	[SerializeField] private SpriteText _totalBonusesText;
	[SerializeField] private SpriteText _totalScoreText;
	
	private static int _timeRemaining;
	private static int _totalScore;
	
	#region Initialization Methods
	public override void Init()
	{
		base.Init();
	}
	
	public override void OnBringIn()
	{
		base.OnBringIn();
		ApplyStatValues();
	}
	
	public override void OnDismiss()
	{
		base.OnDismiss();
	}
	#endregion
	
	#region UI Delegates
	protected override void ButtonPressed( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		
		UIButton button = ptr.targetObj as UIButton;
		
		if(button == null || !button.enabled)
		{
			return;
		}
		
		bool handled = false;
		
		string buttonName = button.name.ToLower().Replace("button", string.Empty);
		switch(buttonName)
		{
		case "share":
			OnShareButton();
			handled = true;
			break;
		}
		
		if(!handled)
		{
			base.ButtonPressed(ref ptr);
		}
	}
	
	#endregion
	
	#region Private Methods
	private void OnShareButton()
	{
		EZGUIController.AddPopup("COMING SOON", "This feature will be available\nin a future update.");
	}
	
	public static void SetStats(int currentScore, int timeRemainingAtWin)
	{
		_totalScore = currentScore;
		_timeRemaining = timeRemainingAtWin;
	}
	
	private void ApplyStatValues()
	{
		if(_totalScoreText != null)
		{
			_totalScoreText.Text = "" + _totalScore;
		}
		if(_totalBonusesText != null)
		{
			// The bonus is the score above 5000: 7300 shows 2300, and a score below 5000 shows a
			// negative number.
			_totalBonusesText.Text = "" + (_totalScore - 5000);
		}
		if(_timeRemainingText != null)
		{
			// Time is held in thousandths of a second and truncated: 2500 shows "2 sec", while any
			// value from 1 to 1000 shows "1 sec".
			if(_timeRemaining <= 0)
			{
				_timeRemainingText.Text = "0 sec";
			}
			else if(_timeRemaining <= 1000)
			{
				_timeRemainingText.Text = "1 sec";
			}
			else
			{
				_timeRemainingText.Text = "" + _timeRemaining / 1000 + " sec";
			}

			// The vault sprites are set only when the time label exists.
			List<AtticGameController.Item_Placement> tenThings = AtticGameController.getTenThings();
			for(int i=0; i<10; i++)
			{
				GameObject go = GameObject.Find("vault_" + i);
				PackedSprite sprite = go.GetComponent("PackedSprite") as PackedSprite;
				sprite.PlayAnim(0);
				sprite.SetCurFrame((50 - tenThings[i].number)-1);
			}
		}
	}
	#endregion
}
