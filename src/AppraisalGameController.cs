/*
 * Runs the appraisal that follows an attic round, in the vault. The ten items found in the attic
 * (AtticGameController.getTenThings, in the order they were picked) stand on ten slots, and the
 * player appraises them by tapping them from the least to the most valuable: a tap on an item
 * that costs no more than every item still standing puts it away and scores
 * POINTS_PER_APPRAISAL, any other tap scores nothing. The score starts from the attic's score
 * (SetRoundOneScore). When the tenth item is put away, every whole second left on the ninety-second
 * clock adds AppraisalSuccessPanel.SCORE_PER_REMAINING_SECOND and the success panel shows the
 * total, which pays coins. The skip button ends the appraisal at once with usedSkip set, and the
 * success panel then just shows the items and their prices.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class AppraisalGameController : MonoBehaviour, IDisposable {
	
	/// <summary>
	/// Milliseconds on the clock; the whole seconds still left when the last item is put away earn
	/// the time bonus.
	/// </summary>
	private const int TIME_BONUS_LENGTH = 90000;
	/// <summary>
	/// Points for each item put away in the right order, as much as the slowest find in the attic.
	/// </summary>
	private const int POINTS_PER_APPRAISAL = 500;
	
	[SerializeField] private UIButton _pauseButton;
	[SerializeField] private UIButton _skipButton;
	
	[SerializeField] private SpriteText _scoreText;
	[SerializeField] private SpriteText _timeText;
	
	/// <summary>
	/// The ten slots the items stand on, and the name label under each.
	/// </summary>
	[SerializeField] private List<HiddenAtticThing> _slots;
	[SerializeField] private List<SpriteText> _names;
	
	/// <summary>
	/// True once the player skipped this appraisal; the success panel then pays no coins.
	/// </summary>
	public static bool usedSkip = false;
	
	/// <summary>
	/// The attic round's final score, handed over before this object exists.
	/// </summary>
	private static int _roundOneScore = 0;
	
	private int _currentScore = 0;
	private int _elapsedGameTime = 0;
	/// <summary>
	/// True from OnBeginGame until the round ends, except while the pause panel is up.
	/// </summary>
	private bool _paused = true;
	
	private Camera ezcam;
	
	public static void SetRoundOneScore(int score){
		_roundOneScore = score;
	}
	
	private void Awake(){
		for(int i=0; i<10; i++){
			_names[i].Text = string.Empty;
		}
	}
	
	/// <summary>
	/// Wires the buttons, which stay off until the appraisal begins, and shows the instructions.
	/// </summary>
	private void Start(){
		usedSkip = false;
		_paused = true;
		
		_pauseButton.AddInputDelegate(OnPauseButtonPressed);
		_skipButton.AddInputDelegate(OnSkipButtonPressed);
		SetButtonsEnabled(false);
		
		_scoreText.Text = string.Empty+_roundOneScore;
		_timeText.Text = GetTimeString(TIME_BONUS_LENGTH);
		
		ezcam = GameObject.Find("House GUI/EZGui Camera").GetComponent<Camera>();
		
		UIPanelManager.instance.BringIn("AppraisalInstructionsPanel");
	}
	
	public void Dispose(){
		ezcam = null;
	}
	
	/// <summary>
	/// The FingerGestures event is static, so the handler is removed when the launcher destroys
	/// this object.
	/// </summary>
	private void OnDestroy(){
		Dispose();
		_pauseButton.RemoveInputDelegate(OnPauseButtonPressed);
		_skipButton.RemoveInputDelegate(OnSkipButtonPressed);
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
	}
	
	/// <summary>
	/// Reached from the launcher's StartGameNow: puts the ten items on the slots and starts the
	/// clock and the taps.
	/// </summary>
	public void OnBeginGame(){
		List<AtticGameController.Item_Placement> items = AtticGameController.getTenThings();
		for(int i=0; i<10; i++){
			HiddenAtticThing slot = _slots[i];
			slot.itemname = items[i].name;
			slot.number = items[i].number;
			slot.price = items[i].price;
			slot.addGraphic(items[i].number, slot.myWidth, slot.myHeight);
			slot.ShowMe();
			_names[i].Text = items[i].name;
		}
		
		_currentScore = _roundOneScore;
		_elapsedGameTime = 0;
		_paused = false;
		SetButtonsEnabled(true);
		
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
	}
	
	public void ResumeGame(){
		_paused = false;
	}
	
	protected void PauseGame(){
		_paused = true;
	}
	
	/// <summary>
	/// Hands the total to the success panel before bringing it in, since the panel shows it as it
	/// comes in.
	/// </summary>
	protected void EndGame(){
		_paused = true;
		SetButtonsEnabled(false);
		
		AppraisalSuccessPanel.SetStats(_currentScore);
		UIPanelManager.instance.BringIn("AppraisalSuccessPanel");
	}
	
	void Update(){
		if(_paused){
			return;
		}
		
		_elapsedGameTime += Mathf.FloorToInt(Time.deltaTime * 1000);
		
		_timeText.Text = GetTimeString(TimeLeft());
		_scoreText.Text = string.Empty+_currentScore;
	}
	
	/// <summary>
	/// Milliseconds left on the clock, never below 0. The round does not end when it runs out.
	/// </summary>
	private int TimeLeft(){
		return Mathf.Max(0, TIME_BONUS_LENGTH - _elapsedGameTime);
	}
	
	/// <summary>
	/// Formats milliseconds as m:ss, rounding down: 65900 gives 1:05.
	/// </summary>
	public string GetTimeString(int milliseconds){
		int seconds = milliseconds / 1000;
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}
	
	/// <summary>
	/// Raycasts from the GUI camera like the attic does; the first slot hit whose item is still
	/// standing is the one appraised.
	/// </summary>
	public void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos){
		if(fingerIndex != 0 || _paused) return;
		
		RaycastHit[] hits = Physics.RaycastAll(ezcam.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0)), Mathf.Infinity, ezcam.cullingMask);
		foreach(RaycastHit h in hits){
			HiddenAtticThing t = h.collider.gameObject.GetComponent<HiddenAtticThing>();
			if(t && _slots.Contains(t) && !t.isFound()){
				onAppraisedThing(t);
				break;
			}
		}
	}
	
	/// <summary>
	/// The item is the right one when no standing item costs less (equal prices are both right).
	/// The tenth right item ends the round with the time bonus.
	/// </summary>
	protected void onAppraisedThing(HiddenAtticThing t){
		foreach(HiddenAtticThing other in _slots){
			if(!other.isFound() && other.price < t.price){
				print("Not yet: "+t.itemname+" is worth more than "+other.itemname);
				return;
			}
		}
		
		t.HideMe();
		_names[_slots.IndexOf(t)].Text = string.Empty;
		_currentScore += POINTS_PER_APPRAISAL;
		
		if(isGameComplete()){
			_currentScore += AppraisalSuccessPanel.SCORE_PER_REMAINING_SECOND * (TimeLeft() / 1000);
			_scoreText.Text = string.Empty+_currentScore;
			EndGame();
		}
	}
	
	protected bool isGameComplete(){
		foreach(HiddenAtticThing slot in _slots){
			if(!slot.isFound()){
				return false;
			}
		}
		return true;
	}
	
	private void SetButtonsEnabled(bool enabled){
		_pauseButton.controlIsEnabled = enabled;
		_skipButton.controlIsEnabled = enabled;
	}
	
	private bool IsValidButtonPress(ref POINTER_INFO ptr){
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return false;
		UIButton button = ptr.targetObj as UIButton;
		if(button == null || button.enabled == false) return false;
		
		return true;
	}
	
	private void OnPauseButtonPressed(ref POINTER_INFO ptr){
		if(IsValidButtonPress(ref ptr)){
			UIPanelManager.instance.BringIn("AppraisalPausePanel");
			PauseGame();
		}
	}
	
	/// <summary>
	/// Ends the appraisal without the time bonus; the success panel then pays no coins and just
	/// shows the items with their prices.
	/// </summary>
	private void OnSkipButtonPressed(ref POINTER_INFO ptr){
		if(IsValidButtonPress(ref ptr)){
			usedSkip = true;
			EndGame();
		}
	}
}
