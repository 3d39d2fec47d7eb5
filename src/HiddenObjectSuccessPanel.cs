/*
 * The hidden-object win screen. SetStats stores the final score and remaining time in static
 * fields, and OnBringIn then formats those values and may pay out a coin reward. A payout is
 * allowed only when one of the level's three reward timers, named after the scene, has gone past
 * its wait threshold. The timer that allows it is updated, which uses up that reward.
 */
using System;
using UnityEngine;
using TimedActionManagerLib.Enum;
using TimedActionManagerLib.Object;

public class HiddenObjectSuccessPanel : HiddenObjectBasePanel
{
    #region Settings

    public static int SCORE_PER_REMAINING_SECOND = 100;

    #endregion

	#region fields

	[SerializeField]
	private SpriteText _timeRemainingText;
	[SerializeField]
	private SpriteText _totalBonusesText;
	[SerializeField]
	private SpriteText _totalScoreText;
    [SerializeField]
    private SpriteText _coinsEarnedText;
	
	/// <summary>
	/// These are static, so SetStats can fill them before the panel exists. SetStats must be called
	/// before the panel is brought in, or the previous game's values are shown.
	/// </summary>
	private static int _timeRemaining;
	private static int _totalScore;
    private static int _coinsEarned;
	#endregion
	
	#region functions
	
	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIButton btnToPress = ptr.targetObj as UIButton;
			if(btnToPress != null && btnToPress.enabled)
			{
				bool handled = false;
				string btnName = btnToPress.name.ToLower().Replace("button",string.Empty);
				switch(btnName)
				{
					case "share":
						OnShareButton();
						handled = true;
						break;
                    default:
                        break;
				}

			    if (!handled) {
			        base.ButtonPressed(ref ptr);
			    }
			}
		}
	}

	void OnShareButton()
	{
        EZGUIController.AddPopup("COMING SOON", "This feature will be available\nin a future update.");
	}

    public static void SetStats(int currentScore, int timeRemainingAtWin)
	{
		_totalScore = currentScore;
		_timeRemaining = timeRemainingAtWin;
	}

	void ApplyStatValues()
	{
		if(_totalScoreText != null)
		{
			// The score text is shown as given. The bonuses figure is the score minus the fixed
			// amount 5000.
			_totalScoreText.Text = "" + _totalScore;
		}

		if(_totalBonusesText != null)
		{
			_totalBonusesText.Text = "" + (_totalScore-5000);
		}

	    if (_timeRemainingText != null)
	    {
	        // The time is shown as whole units of 1000 rounded down, with non-positive values
	        // shown as "0 sec" and values from 1 to 1000 shown as "1 sec". For example, 4500 shows
	        // "4 sec".
	        if (_timeRemaining <= 0) {
	            _timeRemainingText.Text = "0 sec";
	        }
	        else if (_timeRemaining <= 1000) {
	            _timeRemainingText.Text = "1 sec";
	        }else {
	            _timeRemainingText.Text = "" + (_timeRemaining / 1000) + " sec";
	        }
	        
	    }

        if (_coinsEarnedText != null)
		{
            // Coins are the score divided by 50 with integer division, so 12000 gives 240, and the
            // amount goes straight into the household bank. The check only runs when the coins
            // label is assigned, and it runs again on every bring-in.
            if (isOkayToPayoutReward())
            {
                _coinsEarned = (_totalScore / 50);
                GlobalDataModel tGlobalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
                tGlobalDataModel.YourHousehold.AddToBankBalance(_coinsEarned);
            }
            else
            {
                _coinsEarned = 0;
            }
            _coinsEarnedText.Text = "" + _coinsEarned;
		}
        
	}

    /// <summary>
    ///     Checks to make sure there's no cheating going on so that we have limited reward payouts per day.
    ///     
    ///     Get Timed Actions for the current level.
    ///     Do we have any uses left today?
    ///     How long has is it been since the last time we played this level?
    ///     Update the Timed Action.
    ///     Return TRUE if it works out.
    /// </summary>
    /// <returns>bool</returns>
    protected static bool isOkayToPayoutReward()
    {
        // Getting a timer back means a reward is allowed, and calling update on it records this
        // use so the same timer will not allow another payout until its threshold passes again.
        TimedAction goodLevelTimer = isRewardAvailable();
        if (goodLevelTimer != null)
        {
            goodLevelTimer.update();

            print("PAYING OUT COINS THIS TIME! WOO! -> " + goodLevelTimer.timeSinceLastUse);
            return true;
        }
        return false;
    }

    protected static TimedAction isRewardAvailable()
    {
        // The first letter of the scene name is uppercased to build the timer names; for example,
        // "kitchen" leads to "waitBeforeKitchenReward1" through "Reward3".
        string levelFormattedName = HiddenObjectGameLauncher.instance.sceneName;
        levelFormattedName = levelFormattedName.Substring(0, 1).ToUpper() + levelFormattedName.Substring(1);

        TimedActionType[] possibleWaitTimers = new TimedActionType[3]{
            TimedActionType.getActionByName("waitBefore"+levelFormattedName+"Reward1"),
            TimedActionType.getActionByName("waitBefore"+levelFormattedName+"Reward2"),
            TimedActionType.getActionByName("waitBefore"+levelFormattedName+"Reward3")
        };
        print("Looking for waitBefore"+levelFormattedName+"Reward1" + " and it seemed to have worked: " + possibleWaitTimers[0]);

        // The timers are checked in order, and the first whose timeSinceLastUse is above 28800000
        // is returned. A missing timer is logged and skipped, and null means none qualify.
        for (int i = 0; i < possibleWaitTimers.Length; i++)
        {
            TimedAction currentTimedAction = TimedActionManager.instance.getAction(possibleWaitTimers[i]);
            if (currentTimedAction != null)
            {
                print("TIMER[" + i + "] = " + currentTimedAction.usesSinceLastUpdate + ", " + currentTimedAction.timeSinceLastUse + ", " + currentTimedAction.lastTimeUsed);
                
                if (currentTimedAction.timeSinceLastUse > 28800000d)
                {
                    if (currentTimedAction.usesSinceLastUpdate > 0) {
                        print("Timer is good to go based on usesSinceLastUpdate: " + currentTimedAction.usesSinceLastUpdate);
                    }
                    if (currentTimedAction.timeSinceLastUse > 28800000d)
                    {
                        print("Timer is good to go based on timeSinceLastUse " + currentTimedAction.timeSinceLastUse);
                    }
                    return currentTimedAction;
                        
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
	
	#region MonoBehaviour

	public override void Init()
	{
		base.Init();
	}
	
	public override void OnBringIn()
	{
		base.OnBringIn();
		// The stats are applied on every bring-in, which is also when any coin payout happens.
		ApplyStatValues();
	}
	
	public override void OnDismiss()
	{
		base.OnDismiss();
	}
	

	#endregion
}
