/*
 * Results screen for the appraisal mini-game. SetStats is called with the final score before the
 * panel is shown; it converts the score to coins and deposits them only when a reward timer is due
 * and no skip was used. When the panel is brought in, ApplyStatValues writes the score, the coins
 * and a heading, and shows the ten collected items, sorted by price, on the vault sprites.
 */
using UnityEngine;


using System.Collections.Generic;

public class AppraisalSuccessPanel : AppraisalBasePanel
{
	public static int SCORE_PER_REMAINING_SECOND = 100;
	
	[SerializeField] private SpriteText _timeRemainingText;
	[SerializeField] private SpriteText _totalBonusesText;
	[SerializeField] private SpriteText _totalScoreText;
	[SerializeField] private List<SpriteText> _prices;
	
	private static int _totalScore;
	private static int _coinsEarned;
	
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
	
	public static void SetStats(int currentScore)
	{
		_totalScore = currentScore;
		// Integer division: a score of 4990 yields 99 coins, and any score under 50 yields 0.
		_coinsEarned = _totalScore / 50;

		// usedSkip is checked first, so a skipped appraisal leaves the reward timers alone; if
		// either test fails, the coin count shown is forced to 0.
		if(!AppraisalGameController.usedSkip && isOkayToPayoutReward())
		{
			GlobalDataModel gdm = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
			gdm.YourHousehold.AddToBankBalance(_coinsEarned);
		}
		else
		{
			_coinsEarned = 0;
		}
	}
	
	private void ApplyStatValues()
	{
		if(_totalScoreText != null)
		{
			_totalScoreText.Text = "" + _totalScore;

			List<AtticGameController.Item_Placement> tenThings = AtticGameController.getTenThings();
			// Sorted ascending by price, so the cheapest item goes to vault_0 and its price label,
			// and the dearest goes to vault_9.
			tenThings.Sort(delegate(AtticGameController.Item_Placement x, AtticGameController.Item_Placement y)
			{
				return (x.price - y.price);
			});

			// Expects at least ten items and scene objects named vault_0 to vault_9.
			for(int i=0; i<10; i++)
			{
				GameObject go = GameObject.Find("vault_" + i);
				PackedSprite sprite = go.GetComponent("PackedSprite") as PackedSprite;
				sprite.PlayAnim(0);
				// The frame index is 49 minus the item number: number 1 shows frame 48, and number
				// 49 shows frame 0.
				sprite.SetCurFrame((50 - tenThings[i].number)-1);
				
				_prices[i].Text = "$" + tenThings[i].price;
			}
		}
		if(_totalBonusesText != null)
		{
			_totalBonusesText.Text = "" + _coinsEarned;
		}
		if(_timeRemainingText != null)
		{
			_timeRemainingText.Text = AppraisalGameController.usedSkip ? "Your Items" : "Good job!";
		}
	}

	protected static bool isOkayToPayoutReward()
	{
		TimedAction ta = isRewardAvailable();
		if(ta != null)
		{
			ta.update();
			print("PAYING OUT COINS THIS TIME! WOO! -> " + ta.timeSinceLastUse);
			return true;
		}

		return false;
	}

	protected static TimedAction isRewardAvailable()
	{
		TimedActionType[] tats = new TimedActionType[] {TimedActionType.WAIT_FOR_ATTIC_REWARD1, TimedActionType.WAIT_FOR_ATTIC_REWARD2, TimedActionType.WAIT_FOR_ATTIC_REWARD3};

		// Timers are checked in order and the first one due is returned, so at most one is used
		// per call; a missing timer is logged and skipped.
		for(int i = 0; i < 3; i++)
		{
			TimedAction timer = TimedActionManager.instance.getAction(tats[i]);
			if(timer != null)
			{
				print("TIMER[" + i + "] = " + timer.usesSinceLastUpdate + ", " + timer.timeSinceLastUse + ", " + timer.lastTimeUsed);
				if(timer.timeSinceLastUse > 2.88e7)
				{
					if(timer.usesSinceLastUpdate > 0) print("Timer is good to go based on usesSinceLastUpdate: " + timer.usesSinceLastUpdate);
					if(timer.timeSinceLastUse > 2.88e7) print("Timer is good to go based on timeSinceLastUse " + timer.timeSinceLastUse);
					return timer;
				}
			}
			else
			{
				print("Somehow one of your reward timers wasn't created during login! Oh no!");
			}
		}

		return null;
	}
	#endregion
}
