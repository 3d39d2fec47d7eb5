/*
 * Shows the end-of-drive score and the stat rewards. SetStats stores the six results and writes
 * them to the text fields. OnBringIn writes them again, so the display is correct whether the
 * stats arrive before or after the panel opens. The total score is derived rather than stored. The
 * share button only shows a coming-soon popup.
 */
using UnityEngine;

public class DrivingSuccessPanel : DrivingBasePanel
{
	public const int SCORE_PER_SAFTEY_POINT = 500;
	public const int SCORE_PER_HIT = -1000;
	public const int SCORE_PER_REMAINING_SECOND = 100;
	
	[SerializeField] private SpriteText _totalScoreText;
	[SerializeField] private SpriteText _safetyPointsText;
	[SerializeField] private SpriteText _positivesEarnedText;
	[SerializeField] private SpriteText _energyEarnedText;
	[SerializeField] private SpriteText _cleanlinessEarnedText;
	
	/// <summary>
	/// All stats start at zero, so the panel shows zeros until SetStats is called.
	/// </summary>
	private int _obstaclesHit = 0;
	private int _pointsCollected = 0;
	private int _totalScore = 0;
	private int _positivesEarned = 0;
	private int _energyEarned = 0;
	private int _cleanlinessEarned = 0;
	private float _remainingTime = 0;
	
	
	public override void Init ()
	{
		base.Init ();
	}
	
	public override void OnBringIn ()
	{
		base.OnBringIn ();
		ApplyStatValues();
	}
	
	public override void OnDismiss ()
	{
		base.OnDismiss ();
	}
	
	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || !btn.enabled)
			return;
		
		bool bHandled = false;
		string btnName = btn.name.ToLower().Replace("button",string.Empty);
		switch( btnName ) {
		case "share":
			OnShareButton();
			bHandled = true;
			break;
		}
		
		if( !bHandled ) {
			base.ButtonPressed(ref ptr);
		}
	}
	
	private void OnShareButton()
	{
		EZGUIController.AddPopup("COMING SOON","This feature will be available\nin a future update.");
	}
	
	public int TotalScore {
		get {
			// 500 per safety point, minus 1000 per hit, plus 100 per remaining second, floored and
			// then clamped at zero. For example, 4 points, 1 hit and 12.5 s gives 2000 - 1000 +
			// 1250 = 2250. 1 point, 2 hits and 3 s gives -1200, which is shown as 0.
			return Mathf.Max(0, Mathf.FloorToInt(_pointsCollected*SCORE_PER_SAFTEY_POINT + _obstaclesHit*SCORE_PER_HIT + _remainingTime*SCORE_PER_REMAINING_SECOND));
		}
	}
	
	public void SetStats(int i_obstaclesHit, int i_pointsCollected, float i_remainingTime, int i_positivesEarned, int i_energyEarned, int i_cleanlinessEarned )
	{
		_obstaclesHit = i_obstaclesHit;
		_pointsCollected = i_pointsCollected;
		_remainingTime = i_remainingTime;
		_positivesEarned = i_positivesEarned;
		_energyEarned = i_energyEarned;
		_cleanlinessEarned = i_cleanlinessEarned;
		ApplyStatValues();
	}
	
	private void ApplyStatValues()
	{
		// Each text field is optional. Unassigned fields are skipped rather than throwing.
		if(_totalScoreText != null)
		{
			_totalScoreText.Text = TotalScore+string.Empty;
		}
		
		if(_safetyPointsText != null)
		{
			_safetyPointsText.Text = _pointsCollected+string.Empty;
		}
		
		if(_positivesEarnedText != null)
		{
			_positivesEarnedText.Text = _positivesEarned+string.Empty;
		}
		
		if(_energyEarnedText != null)
		{
			_energyEarnedText.Text = _energyEarned+string.Empty;
		}
		
		if(_cleanlinessEarnedText != null)
		{
			_cleanlinessEarnedText.Text = _cleanlinessEarned+string.Empty;
		}
	}
}
