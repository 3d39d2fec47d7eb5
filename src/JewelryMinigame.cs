/*
 * Runs the timed jewel match-three game. Start reads difficulty, sets the timer length and target
 * score, and creates the JewelBoard, which StartRound fills when Play is pressed. The board
 * reports each batch of matches through registerMatches, which adds to the score and triggers the
 * column drop. The board queues JewelMovement objects with AddMovement, and Update advances them
 * each frame while the board's swap lock is held, running each finished move's callback. Timer
 * expiry or skipping clears the queue and removes the pieces.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static BraveBexUtils;

public class JewelryMinigame : MinigamePanel
{
    public SpriteText yourTotalNumber;
    public SpriteText targetNumber;
    public UIButton playNowButton;
    protected UIProgressBar progressBar;

    /// <summary>
    /// Public, but overwritten from _difficulty in Start.
    /// </summary>
    public int difficulty = 1;
    private int target = 20;
	
    private Timer timer;
    private bool nowPlaying = false;
    private int currentTotal = 0;
    private JewelBoard _board;
    private List<JewelMovement> movements = new List<JewelMovement>();

    public JewelryMinigame()
    {
    }
	
    public void StartRound()
    {
        // Each round builds a new 8 by 8 board with 29.6 spacing from this top-left corner.
        _board.createBoard(new Vector2(-187.5f, 77.8f), 8, 8, 29.6f);
        currentTotal = 0;
        yourTotalNumber.Text = "0";
    }

    public void registerMatches(int count)
    {        
        soundFXManager.PlaySound("jewelry_Match");
        // count is the number of runs in the batch, so the score counts runs, not pieces.
        currentTotal += count;
        yourTotalNumber.Text = currentTotal.ToString();
        // Dropping starts here synchronously, within the same swap-lock period.
        _board.dropColumns();
    }
	
    public void PlayNowButtonPressed()
    {

       OnPlayClick();
        StartRound();
        nowPlaying = true;
		
        progressBar.gameObject.SetActive(true);
        progressBar.Value = 1;
        timer.reset();
        timer.start();
        playNowButton.controlIsEnabled = false;
    }
	
    public void NoThanksButtonPressed()
    {
        OnSkipClick();
        FinishGame(false);
        // The movement queue is replaced before the pieces are removed, so Update has no queued
        // moves or callbacks left for removed pieces.
        movements = new List<JewelMovement>();
        _board.disablePieces();
        _board.removePieces();
        UIPanelManager.instance.Dismiss();
    }

    protected void FinishGame(bool wongame)
    {
    }
	
    public override void EndGame(Timer timer)
    {
        base.EndGame(timer);
        nowPlaying = false;
        progressBar.Value = 0;
        playNowButton.controlIsEnabled = true;
        movements = new List<JewelMovement>();
        _board.disablePieces();
        _board.removePieces();
        FinishGame(WinCondition);
    }
    public override void Start()
    {
        base.Start();
        difficulty = _difficulty;

        // globalDataModel is looked up by its hierarchy path.
        globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
        progressBar = transform.Find("Timer").GetComponent<UIProgressBar>();
        progressBar.gameObject.SetActive(false);

        GameObject obj = new GameObject("JewelryMinigameTimer");
        obj.transform.parent = transform;
        timer = (Timer)obj.AddComponent(typeof(Timer));
        timer.call = EndGame;
		
        // 45 seconds at difficulty 1, plus 15 per level: 60 at 2 and 75 at 3.
        timer.delay = 45f + 15f * (float)(difficulty - 1);
		
        yourTotalNumber.Text = "0";
		
        // Any other difficulty keeps the default target of 20.
        if (difficulty == 1)
        {
            target = 20;
        }
        else if (difficulty == 2)
        {
            target = 30;
        }
        else if (difficulty == 3)
        {
            target = 40;
        }
        targetNumber.Text = target.ToString();
		
        // Only the board object is built here; its pieces appear when StartRound calls
        // createBoard.
        _board= new JewelBoard(Resources.Load("Gui/Minigames/JewelPiece", typeof(GameObject)) as GameObject, this);
    }

    private void Update()
    {
        if (nowPlaying)
        {
            progressBar.Value = 1f - timer.getTimeAsPercent();
        }

        // Movements advance only while the board's swap lock is held, which covers the swap,
        // reversal and drop animations.
        if (_board.SwapLock && movements.Count > 0)
        {
            List<JewelMovement> temp = new List<JewelMovement>();
            foreach (JewelMovement move in movements)
            {
                // Finished moves snap to their destination and the rest are lerped; for example,
                // start 10.0, duration 0.3 and time 10.15 give a fraction of 0.5.
                if ((move.startTime + move.duration) <= Time.time)
                {
                    move.piece.transform.position = move.destination;
                    temp.Add(move);
                }
                else
                {
                    move.piece.transform.position = Vector3.Lerp(move.postion, move.destination, 
                                                                    (Time.time - move.startTime) / move.duration);
                }
            }
			
            // Callbacks run only after the scan because onSwapComplete and onDropComplete can
            // queue new movements, and adding to movements during the foreach would throw.
            foreach (JewelMovement move in temp)
            {
                movements.Remove(move);
                if (move.callback != null)
                    move.callback();
            }
        }
    }

    public void AddMovement(JewelMovement move)
    {
        movements.Add(move);
    }

    protected override bool WinCondition
    {
        // A score at or above the difficulty's target wins.
        get { return currentTotal >= target; }
    }
}
