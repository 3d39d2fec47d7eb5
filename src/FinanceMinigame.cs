/*
 * Runs a timed number-tile game in which the player selects tiles on a FinanceBoard until their
 * values add up exactly to a random target. Init builds an 8 by 8 board and a child Timer whose
 * expiry calls EndGame. PlayNowButtonPressed fills the board, hooks the board's SelectionChanged
 * and NumberTileTapped events and starts the timer. Each selection change compares the board's
 * running total with the target: going over busts and draws a new target, and hitting it counts
 * one completed sum. Completing the required sums, or the timer running out, ends the game through
 * EndGame, and nowPlaying gates the handlers in between.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static BraveBexUtils;

/// <summary>
/// This class controls the Finance Tile Minigame.
/// </summary>
public class FinanceMinigame : MinigamePanel
{
    public SpriteText yourTotalNumber;
    public SpriteText targetNumber;
    public SpriteText completedNumber;
    public SpriteText toDoNumber;
    public UIButton playNowButton;
    protected UIProgressBar progressBar;
	
    private Timer timer;
    /// <summary>
    /// Set true only between PlayNowButtonPressed and EndGame; both board event handlers return
    /// early while it is false, so tile events after a game are ignored.
    /// </summary>
    private bool nowPlaying = false;

    private int completedSums = 0;
    private int currentTotal = 0;
	
    private int target;
    /// <summary>
    /// Sums needed to win. Init sets it from difficulty and PlayNowButtonPressed recomputes it as 2
    /// + difficulty, giving 3, 4 or 5 for difficulty 1 to 3.
    /// </summary>
    private int sums = 3;

    /// <summary>
    /// Bounds for StartRound: the target is TARGET_MIN plus a fraction of TARGET_RANGE, so 15 to 29
    /// for random values below 1.
    /// </summary>
    private int TARGET_MIN = 15;
    private int TARGET_RANGE = 15;
	
    private FinanceBoard _board;

    /// <summary>
    /// Top-left corner handed to createBoard in Init.
    /// </summary>
    private float boardX = -192f;
    private float boardY = 80f;
	
    public FinanceMinigame()
    {
    }

    /// <summary>
    /// This function gets invoked when a FinanceTile is toggled from an inactive to an acitive/inverted state. 
    /// </summary>
    private void OnBoardTileSelectionChanged()
    {
        //cancel this function on a board null reference (scenario where a tile is selected on a panel soon to go inactive).
        if (!nowPlaying || _board == null)
        {
            return;
        }
			
        // The board keeps the sum of the currently selected tiles; this handler only mirrors it
        // and decides the outcome.
        currentTotal = _board.totalSelectedValue;
        yourTotalNumber.Text = currentTotal.ToString();

        // On a bust the selection is cleared and StartRound draws a fresh target, but
        // completedSums is kept, so a bust costs time rather than progress.
        if (currentTotal > target)
        {
            soundFXManager.PlaySound("number_Bust");
            _board.clearSelection();
            StartRound();
        }
        else if (currentTotal == target)
        {
            _board.hideSelection(true);
            _board.clearSelection();
            soundFXManager.PlaySound("number_Match");
			
            // Example: with difficulty 2, sums is 4, so the fourth match ends the game below and
            // earlier matches draw a new target.
            completedSums++;
            completedNumber.Text = completedSums.ToString();
			
            if (completedSums == sums)
            {
                // The timer is stopped before EndGame(null) so it cannot call EndGame a second
                // time after the last sum.
                timer.stop();
                nowPlaying = false;
                EndGame(null);
            }
            else
            {
                StartRound();
            }
        }
    }

    /// <summary>
    /// This function gets invoked when a FinanceTile is tapped. 
    /// </summary>
    public void NumberButtonPressed()
    {
        //Cancel this function on a board null reference (scenario where a tile is selected on a panel soon to go inactive)
        if (!nowPlaying || _board == null)
        {
            return;
        }
        soundFXManager.PlaySound("number_Click");
    }

    public void StartRound()
    {
        currentTotal = 0;
        yourTotalNumber.Text = "0";
		
        // Random.value is scaled by TARGET_RANGE and truncated; for example, 0.5 gives 15 + 7 =
        // 22.
        target = TARGET_MIN + (int)(UnityEngine.Random.value * TARGET_RANGE);
        targetNumber.Text = target.ToString();
    }

    /// <summary>
    /// Executes when the play now button is clicked/tapped.
    /// </summary>
    public void PlayNowButtonPressed()
    {

       OnPlayClick();
        StartRound();

        _board.populateBoardNumbers(true);
        // Removing each handler before adding it keeps one subscription per event when Play is
        // pressed again after a game, so one selection is not handled twice.
        _board.SelectionChanged -= OnBoardTileSelectionChanged;
        _board.SelectionChanged += OnBoardTileSelectionChanged;
        _board.NumberTileTapped -= NumberButtonPressed;
        _board.NumberTileTapped += NumberButtonPressed;
		
        nowPlaying = true;
        completedSums = 0;
        completedNumber.Text = completedSums.ToString();
		
        progressBar.gameObject.SetActive(true);
        progressBar.Value = 1;
        // Round length grows with difficulty as 20 + 6 × difficulty seconds, for example 32 at
        // difficulty 2.
        timer.delay = 20 + 6f * (float)_difficulty;
        sums = 2 + _difficulty;
        toDoNumber.Text = sums.ToString();
        timer.reset();
        timer.start();
        // The Play button stays disabled until EndGame re-enables it.
        playNowButton.controlIsEnabled = false;
    }

    public void NoThanksButtonPressed()
    {
        OnSkipClick();
        FinishGame(false);
        UIPanelManager.instance.Dismiss();
    }

    protected void FinishGame(bool wongame)
    {
        if (wongame)
        {
        }
    }
	
    public override void EndGame(Timer timer)
    {
        // nowPlaying is cleared here as well because the timer path reaches EndGame without
        // passing through OnBoardTileSelectionChanged.
        base.EndGame(timer);
        nowPlaying = false;
        progressBar.Value = 0;
        _board.disableTiles();
        playNowButton.controlIsEnabled = true;
    }

    protected override void HandlePlayClick(ref POINTER_INFO ptr)
    {
        base.HandlePlayClick(ref ptr);
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        // On a tap, after the base handling, the board's selection and numbers are cleared;
        // PlayNowButtonPressed repopulates them with populateBoardNumbers.
        _board.clearSelection();
        _board.clearBoardNumbers(true);
    }

    public override void Init()
    {
        base.Init();

        _board = new FinanceBoard(Resources.Load("Gui/Minigames/NumberTile", typeof(GameObject)) as GameObject, this);
        _board.createBoard(new Vector2(boardX, boardY), 8, 8, 30);

		//This is necessary to scale our games down for bigger devices, specifically the iPad.
		float aspectRatio = Camera.main.aspect;
		if (aspectRatio < 1.4f)
		{
			transform.localScale *= 0.95f;
		}

        // The progress bar is the child named "Timer" and stays hidden until a round starts.
        progressBar = transform.Find("Timer").GetComponent<UIProgressBar>();
        progressBar.gameObject.SetActive(false);

        // The Timer goes on a new child object of this panel, and its call is EndGame, so expiry
        // ends the game.
        GameObject obj = new GameObject("FinanceMinigameTimer");
        obj.transform.parent = transform;
        timer = (Timer)obj.AddComponent(typeof(Timer));
        timer.call = EndGame;
        timer.delay = 20 + 6f * (float)_difficulty;

        completedNumber.Text = "0";
        yourTotalNumber.Text = "0";

        // Any other difficulty keeps the default of 3 sums and leaves the to-do text as it was.
        if (_difficulty == 1)
        {
            sums = 3;
            toDoNumber.Text = "3";
        }
        else if (_difficulty == 2)
        {
            sums = 4;
            toDoNumber.Text = "4";
        }
        else if (_difficulty == 3)
        {
            sums = 5;
            toDoNumber.Text = "5";
        }
    }

    protected override bool WinCondition
    {
        // True once completedSums reaches sums.
        get { return completedSums >= sums; }
    }

    private void Update()
    {
        if (nowPlaying)
        {
            // The bar drains from 1 to 0 as the timer runs; at 25% elapsed it shows 0.75.
            progressBar.Value = 1f - timer.getTimeAsPercent();
        }
    }

    public override void Dispose()
    {
        if (_board != null)
        {
            // Nulling _board after disposing makes both tile handlers return early for events that
            // arrive afterwards.
            _board.Dispose();
            _board = null;
        }
        base.Dispose();
    }
}
