using UnityEngine;
using System;
using static BraveBexUtils;
/// <summary>
/// Art minigame.
/// </summary>
public class ArtMinigame : MinigamePanel {
	
	public ArtJigsawPuzzle jigsawPuzzle;
	public PackedSprite youWonSprite;
	public SpriteText howToPlayText;
	public UIButton playNowButton;
	protected UIProgressBar progressBar;
	private Timer timer;
	private bool nowPlaying = false;
	private int difficulty = 1;
	
	private void SetupDisplay() {
		
		howToPlayText.Hide(true);
	}
	
	
	/// Shows the you won sprite.
	private void ShowYouWonSprite() {
		youWonSprite.Hide(false);
		Invoke("HideYouWonSprite", 0.7f);
	}
	
	/// Hides the you won sprite.
	private void HideYouWonSprite() {
		youWonSprite.Hide(true);		
	}
	
	/// Called by the play-now button: starts a new puzzle and the timer.
	public void PlayNowButtonPressed() {
		this.OnPlayClick();
		nowPlaying = true;
		progressBar.gameObject.SetActive(true);
		progressBar.Value = 1;
		
		timer.reset();
		timer.start();
		
		playNowButton.controlIsEnabled = false;
		//Call this once before anything else to regenerate a new image to treat next.
		jigsawPuzzle.SetNewImage();
		jigsawPuzzle.Restart();
	}
	
	/// Called by the no-thanks button: skips the game and closes the panel.
	public void NoThanksButtonPressed() {
		this.OnSkipClick();
		FinishGame(false);
		UIPanelManager.instance.Dismiss();
	}
	
	// Callback for jigsaw puzzle
	/// Stops the timer and ends the game.
	/// <returns>
	/// bool (required to match current delegate signature)
	/// </returns>
	public bool GameWon()
	{
		// Disable the timer
		nowPlaying = false;
		timer.stop();
		
		EndGame(timer);

		// Reset callbacks to enable the next game to start.
		playNowButton.controlIsEnabled = true;
		return true;
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="ArtMinigame"/> win condition.
	/// </summary>
	/// <value>
	/// The win condition: Retrieved from the puzzle solved property.
	/// </value>
	protected override bool WinCondition {
		get {
			return jigsawPuzzle.solved;
		}
	}

	protected void FinishGame(bool wongame) {
		if (wongame){
		}
		
	}
		
	/// <summary>
	/// Times up.
	/// Ends the game and re-enables the play button.
	/// </summary>
	/// <param name='timer'>
	/// Timer.
	/// </param>
	protected void TimeUp(Timer timer) {
		EndGame(timer);
		jigsawPuzzle.Disable();
		nowPlaying = false;
		
		progressBar.Value = 0;
		playNowButton.controlIsEnabled = true;
	}
	
	/// Init this instance
	public override void Init() {
		base.Init();
		difficulty = _difficulty;
		
		// This game doesn't look so good when the iPad is stretched, so scale it a bit.
		if (Camera.main.aspect < 1.4f) {
			transform.localScale *= 0.95f;
		}
		//hook up the progress bar
		progressBar = transform.Find("Timer").GetComponent<UIProgressBar>();
		progressBar.gameObject.SetActive(false);
		
		//create the timer
		GameObject go = new GameObject("ArtMinigameTimer");
		go.transform.parent = this.transform;
		timer = (Timer)go.AddComponent(typeof(Timer));
		timer.call = TimeUp;
		timer.delay = 45 + (30 *  difficulty);
		
		//game instructions text
		howToPlayText.Hide(false);
		youWonSprite.Hide(true);

		//Setup callbacks, trigger group, etc. shared to all minigames
		jigsawPuzzle.GameWonCallback = new BraveBexUtils.Func<bool>(GameWon);
		//Pass in the appropriate settings to AFJigsawPuzzle
		jigsawPuzzle.SetDifficulty(difficulty);
	}
	
	
	// Periodically update the GUI.
	/// Update this instance.
	private void Update() {
		if (nowPlaying){
			progressBar.Value = 1 - timer.getTimeAsPercent();
		}
	}
}
