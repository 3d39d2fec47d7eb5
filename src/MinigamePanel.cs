/*
 * Base panel for career minigames. A loader sets its controls and difficulty before bringing it
 * in, and Init finds the sound manager and records whether the panel's name contains the current
 * character's career name. EndGame plays a win or lose sound based on the overridable
 * WinCondition, then opens an end popup with again and done buttons. Done dismisses the panel,
 * clears the minigame flag, shows the next popup and reports the result and career match to the
 * character controls. Skipping reports the same way without the popup.
 */
using UnityEngine;

public class MinigamePanel : AFUIPanel {
	
	[SerializeField] protected UIButton _playBtn;
	[SerializeField] protected UIButton _skipBtn;
	[SerializeField] protected int _seconds;
	[SerializeField] protected int _difficulty;
	
	private bool _won;
	private PopupPanel _endPopup;
	private bool _isCharacterCareer;
	
	public SoundFXManager soundFXManager;
	public CharacterControls control;
	
	public override void Init(){
		base.Init ();
		if(soundFXManager == null){
			soundFXManager = GameObject.Find("SoundFXManager").GetComponent<SoundFXManager>();
		}
		
		// A substring test: a panel named Minigame plus the current career's name matches, which
		// marks the result as work in the character's own career.
		_isCharacterCareer = gameObject.name.IndexOf (globalDataModel.CurrentCharacter.Career.name) >= 0;
	}
	
	public void SetDifficulty(int difficulty) {
		_difficulty = difficulty;
	}
	
	protected void StartMinigame() {
	
	}
	
	protected void ResetMinigame() {
		
	}
	
	public virtual void EndGame(Timer timer) {
		KillTimer();
		// _won is only ever set to true, never reset, so after one win it stays true for later
		// rounds on the same panel.
		if (WinCondition) {
			_won = true;
		}

		if (WinCondition) {
			soundFXManager.PlaySound ("wingame");
		} else {
			soundFXManager.PlaySound ("losegame");
		}
		
		GATrackingSingleton.GenericEvent("default", "minigameFinish");
		
		OpenEndGamePopup();
	}
	
	/*--Popup Methods--*/
	protected virtual void OpenEndGamePopup() {
		
		// The popup is looked up once and then reused; if none is found, only a log line is
		// written and no popup appears.
		if (_endPopup == null) {
			_endPopup = EZGUIController.FindPopupPanel();
		}
		
		if (_endPopup == null) {
			Debug.Log ("Could not load or find End Minigame Panel");
			return;
		}
		
		string title = string.Empty;
		string body = string.Empty;
		
		if (WinCondition) {
			title = "CONGRATULATIONS!";
			body = "You won!\nYou've earned your bonus for this session. Would you like to play again just for fun?\nIf not, you can click the \"done\" button.";
		} else {
			title = "OH NO!";
			body = "You ran out of time!\nYou didn't earn your bonus for this session. Better luck next time!\nWould you like to play again just for fun?\nIf not, you can click the \"done\" button.";
		}
		
		// Labels pair with handlers by index: again goes to HandlePlayClick, done goes to
		// HandleDoneClick.
		_endPopup.Init(title, body, new string[] {"again", "done"}, null, new EZInputDelegate[] {HandlePlayClick, HandleDoneClick}, false);
		
		((UIPanelBase)_endPopup).BringIn();
	}
	
	private void RemoveEndPopup() {
		_endPopup.Dismiss();
	}
	
	protected virtual void HandlePlayClick(ref POINTER_INFO ptr) {
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		// This base version only logs and closes the popup; it does not restart play.
		GATrackingSingleton.GenericEvent("minigameReplay");
		
		RemoveEndPopup();
	}
	
	private void HandleDoneClick(ref POINTER_INFO ptr) {
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		// Order matters: close the popup, dismiss and dispose the panel, and clear the minigame
		// flag before the next queued popup is shown. The result then goes to the controls, if the
		// loader set them.
		RemoveEndPopup();
		UIPanelManager.instance.Dismiss();
		Dispose();
		EZGUIController.minigameActive = false;
		EZGUIController.NextPopup();
		
		if (control!=null){
            control.doneWorking(null, _won, _isCharacterCareer);
		}
	}
	/*----------------*/
	
	/*--Win/Lose--*/
	protected void Win() {
		Debug.Log ("win");
	}
	
	protected void Lose() {
		Debug.Log ("lose");
	}
	/*------------*/
	
	protected void OnPlayClick() {
		soundFXManager.PlaySound ("play");
		GATrackingSingleton.GenericEvent("minigamePlayNew");
		ResetMinigame();
		StartMinigame();
	}
	
	protected void OnSkipClick() {
		GATrackingSingleton.GenericEvent("minigameSkipNew");
		Dispose();
		EZGUIController.minigameActive = false;
		EZGUIController.NextPopup();
		
		if (control!=null){
            control.doneWorking(null, _won, _isCharacterCareer);
		}
	}
	
	
	
	/*--Info Getters--*/
	protected virtual bool WinCondition {
		get{
			// The base result is always a loss unless a subclass overrides it.
			return false;
		}
	}
	/*----------------*/
	
	public void KillTimer(){
	}
	
	protected void GameTimerComplete() {
		EndGame(null);
	}
	
	public override void Dispose() {
		base.Dispose();
	}
}
