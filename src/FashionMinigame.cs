/*
 * Runs the fashion minigame. Start loads the clothing data, creates the rack and the round timer,
 * and sets the submission count and goal score from difficulty. PlayNowButtonPressed starts a
 * round: it sets up the model, fills the rack and starts the timer. ModelStand calls
 * onOutfitSubmitted for each valid outfit. The round ends through EndGame, either from the timer
 * or once the submission count reaches its total.
 */
using UnityEngine;

public class FashionMinigame : MinigamePanel
{
	// Global Data Connections
	public UIButton playNowButton;
	
	//Timer
	protected UIProgressBar	progressBar;
	private Timer timer;
	private bool nowPlaying;

	[SerializeField]
	private UIButton _newRackBtn;
	
	[SerializeField]
	private SpriteText _submitCountTxt;
	[SerializeField]
	private SpriteText _scoreTxt;
	[SerializeField]
	private FloatingTextController flooatingText;
	
	// references
	private ClothingManager _clothing;
	private ClothesRack _clothesRack;
	public ModelStand _model;
	
	// properties
	private int _submitCount;
	private int _totalCount;
	private int _totalScore;
	private int _goalScore;
	
	public int difficulty = 1;
	//set from the panel's difficulty at Start (1, 2, or 3)
	
	// ======================================================================================
	// START ROUND
	
	public void StartRound ()
	{
		placeModels ();
		// Six items give two rows of three.
		_clothesRack.fillRack (6);
		_newRackBtn.gameObject.SetActive (true);
		
		_submitCount = 0;
		_totalScore = 0;
		updateSubmitCount ();
		
		// Shows the score as 0/goal; onOutfitSubmitted later updates it in the same format.
		_scoreTxt.Text = 0.ToString () + "/" + _goalScore;
		
		_submitCountTxt.gameObject.SetActive (true);
		_scoreTxt.gameObject.SetActive (true);
	}
	
	// ======================================================================================
	// USER INPUT

	public void PlayNowButtonPressed()
	{

		OnPlayClick ();
		StartRound ();

		// nowPlaying turns on the progress bar countdown in Update.
		nowPlaying = true;
		progressBar.gameObject.SetActive (true);
		progressBar.Value = 1;
		timer.reset ();
		timer.start ();

		playNowButton.controlIsEnabled = false;

	}

	public void NoThanksButtonPressed()
	{
		OnSkipClick ();
		removeModels ();
		_clothesRack.clear ();
		
		FinishGame(false);
		UIPanelManager.instance.Dismiss ();
	}

	// ================================================================================
	// End of minigame logic
	protected void FinishGame(bool wongame)
	{

	}
	
	public override void EndGame (Timer timer)
	{
		base.EndGame (timer);

		nowPlaying = false;
		progressBar.Value = 0;
		playNowButton.controlIsEnabled = true;
		// Stops this object's own timer field, not the parameter, which is null when a submission
		// ends the game.
		this.timer.stop ();
		
		// The model and rack are torn down before FinishGame receives the win result.
		removeModels ();
		_clothesRack.clear ();
		
		_newRackBtn.gameObject.SetActive (false);
		_submitCountTxt.gameObject.SetActive (false);
		_scoreTxt.gameObject.SetActive (false);

		FinishGame(WinCondition);
	}

	public override void Start ()
	{
		// Run Base Start for Logic
		base.Start ();
		// The base Start has to run first because it provides _difficulty.
		difficulty = _difficulty;
		globalDataModel = GameObject.Find ("Data Model/GlobalDataModel").GetComponent <GlobalDataModel> ();
		
		progressBar = transform.Find ("Timer").GetComponent<UIProgressBar>();
		progressBar.gameObject.SetActive (false);

		GameObject timerObj = new GameObject ("ComputingMinigameTimer");
		timerObj.transform.parent = transform;
		timer = timerObj.AddComponent (typeof(Timer)) as Timer;
						
		timer.call = new BraveBexUtils.Action <Timer> (EndGame);
		// Gives 90, 120 or 150 for difficulty 1, 2 or 3.
		timer.delay = 90 + 30 * (difficulty - 1);		 
		
		_newRackBtn.gameObject.SetActive (false);
		_newRackBtn.SetValueChangedDelegate (handleNewRack);
		
		_submitCountTxt.gameObject.SetActive (false);		
		_scoreTxt.gameObject.SetActive (false);
		
		_clothing = new ClothingManager ();
		_clothing.loadClothing ("xml/minigames/clothing");
		// Resources.Load is synchronous, so the rack can be built immediately after loading.
		onClothingLoadComplete ();
		
		// Any other difficulty leaves the total count and the goal score at zero.
		if (difficulty == 1) {
			_totalCount = 6;
			_goalScore = 6000;
		} else if (difficulty == 2) {
			_totalCount = 8;
			_goalScore = 10000;
		} else if (difficulty == 3) {
			_totalCount = 10;
			_goalScore = 14000;
		}
		
	}

	void Update ()
	{
		if (nowPlaying) {
			// The bar drains from 1 toward 0 as the timer runs.
			progressBar.Value = 1 - timer.getTimeAsPercent ();
		}
	}
	
	private void onClothingLoadComplete ()
	{
		_clothesRack = new ClothesRack (_clothing, new Rect (-70, 78, 216, 100), this);
	}
	
	private void updateSubmitCount ()
	{
		_submitCountTxt.Text = _submitCount + " / " + _totalCount;
	}
	
	// ======================================================================================
	// PLACE OBJECTS

	private void placeModels ()
	{
		_model = gameObject.GetComponent<ModelStand>();
		_model.init (this);
		
		// Picks the style the model asks for this round.
		_model.style = Styles.ALL [UnityEngine.Random.Range (0, Styles.ALL.Length)];
	}
	
	// ======================================================================================
	// SUBMITTED

	public void onOutfitSubmitted ()
	{
		int score = 0;
		
		foreach (ModelItem item in _model.clothes) {
			// Each worn item scores 1000 if any of its styles matches the model's style, and 0
			// otherwise. With three items of which two match, the submission adds 2000.
			score = 0;
			foreach (string style in item.styles) {
				if (style == _model.style) {
					score = 1000;
					break;
				}
			}
			
			flooatingText.position.y = item.transform.position.y;
			flooatingText.displayFloatingText("+" + score);
			
			_totalScore += score;
			_scoreTxt.Text = _totalScore + "/" + _goalScore;
		}
		
		_submitCount++;
		updateSubmitCount ();
		
		// Place new clothes
		_clothesRack.replaceClothes (_model.clothes);
		
		// remove all clothes from model and set new style
		_model.removeClothes ();
		_model.style = Styles.ALL [UnityEngine.Random.Range (0, Styles.ALL.Length)];
		
		// End game if all combos are submitted
		if (_submitCount == _totalCount) {
			// Submitting the last allowed outfit ends the round before the timer does.
			EndGame (null);
		}
	}
	
	// ======================================================================================
	// REROLL

	private void handleNewRack (IUIObject obj)
	{
		soundFXManager.PlaySound("fashion_Newrack");
		_clothesRack.rerollRack ();
	}
	   
	// ======================================================================================
	// DISPOSE

	private void removeModels ()
	{
		if (_model != null) {
			_model.dispose ();
		}
		
		_model = null;
	}
	
	// ======================================================================================
	// ACCESSORS
	
	protected override bool WinCondition
	{
		get { 
			// The round is won once the score reaches the goal. At difficulty 1 that means six
			// matching items across the six submissions.
			return (_totalScore >= _goalScore);
		}
	}
}
