/*
 * Keeps pages of labelled actions for the debug panel, tracks which page is current, and runs or
 * labels an entry by its index on that page. Init must run first: it builds the first page and the
 * page list that AddDebugAction, ChangePage, PressButton and ButtonText all read. Dispose clears
 * and drops that list, so those calls then fail with a null reference until Init runs again. Other
 * code can append entries through AddDebugAction. The action methods open panels through
 * UIPanelManager, add money, trigger disasters, toggle an action-timer flag, or put household
 * members and house parts into the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class DebugPanelController : System.IDisposable {
	
	/// <summary>
	/// Pairs a button label with the delegate that PressButton invokes.
	/// </summary>
	public class ButtonAction
	{
		public string text;
		public BraveBexUtils.Action action;
		
		public ButtonAction(string i_text,BraveBexUtils.Action i_action )
		{
			text = i_text;
			action = i_action;
		}
	}
	
	/// <summary>
	/// Each entry's list index is the slot index that the panel's "op-" buttons pass in.
	/// </summary>
	public class PageOfButtons
	{
		public List<ButtonAction> buttonActions = new List<ButtonAction>();
	}
	
	private List<PageOfButtons> _pages;
	private int _currentPageIndex;
	/// <summary>
	/// Throws if _pages is null, which is the case before Init and after Dispose.
	/// </summary>
	public PageOfButtons CurrentPage {
		get{ return _pages[ _currentPageIndex ];
		}
	}
	
	// Models for model references
	HouseBuilder houseBuilder;
	GlobalDataModel globalDataModel;
	
	public void  Init(GlobalDataModel i_gdm) {
		globalDataModel = i_gdm;
		
		// The house builder is found by object name. If it is missing, houseBuilder stays null and
		// only the methods that check it skip their work.
		GameObject houseArchObj = GameObject.Find("House Architecture");
		if( houseArchObj != null )
		{
			houseBuilder = houseArchObj.GetComponent("HouseBuilder") as HouseBuilder;
		}
		
		if( houseBuilder == null ) {
			Debug.Log( "Could not find housebuilder for DebugPanelController.  Buttons that use it won't work.");
		}
		
		// The first page gets twelve entries, so the first two AddDebugAction calls fill slots 12
		// and 13, and the third call opens a second page.
		_pages = new List<PageOfButtons>();
		PageOfButtons firstPage = new PageOfButtons();
		firstPage.buttonActions.Add( new ButtonAction( "Art Minigame", StartArtMinigame ) );
		firstPage.buttonActions.Add( new ButtonAction( "Finance Minigame", StartFinanceMinigame ) );
		firstPage.buttonActions.Add( new ButtonAction( "Computing Game", StartComputingMinigame ) );
		firstPage.buttonActions.Add( new ButtonAction( "Writing Minigame", StartWritingMinigame ) );
		firstPage.buttonActions.Add( new ButtonAction( "Jewelry Minigame", StartJewelryMinigame ) );
		firstPage.buttonActions.Add( new ButtonAction( "Fashion Minigame", StartFashionMinigame ) );
		firstPage.buttonActions.Add (new ButtonAction( "+10000 $", GiveMoney ) );
		firstPage.buttonActions.Add( new ButtonAction( "Open Gifts", OpenSendGift ));
		firstPage.buttonActions.Add( new ButtonAction( "Open Inbox", OpenInbox ));
		firstPage.buttonActions.Add ( new ButtonAction( "Fire", CauseFire ));
		firstPage.buttonActions.Add ( new ButtonAction( "Burst Pipe", CauseBurstPipe ));
		firstPage.buttonActions.Add ( new ButtonAction( "Fast Actions", ToggleShortenedActionTimer ));
		_pages.Add (firstPage);
		_currentPageIndex = 0;
		AddDebugAction( "Newspaper", StartNewspaperPanel );
		AddDebugAction( "Fast Garden", GardenPlotManager.Instance.ToggleShortenedGardenTimer );
	}
	
	/// <summary>
	/// Empties each page's list as well as the page list, so any outside references to those lists
	/// end up empty too.
	/// </summary>
	public void Dispose() {
		if( _pages != null ) {
			foreach( PageOfButtons page in _pages ) {
				page.buttonActions.Clear();
			}
			_pages.Clear ();
		} _pages = null;
	}
	
	public void AddDebugAction (string i_buttonName, BraveBexUtils.Action i_action)
	{
		// Appends to the last page only. Fourteen entries per page matches the fourteen slot
		// buttons, and a full page causes a new page to be created.
		PageOfButtons page = _pages[_pages.Count - 1];
		if( page.buttonActions.Count >= DebugPanel.NUMBER_OF_BUTTONS )
		{
			page = new PageOfButtons();
			_pages.Add (page);
		}
			
		page.buttonActions.Add( new ButtonAction( i_buttonName, i_action ) );
	}
	
	public void ChangePage (int direction)
	{
		// Only the sign of direction matters, so +3 still moves one page. Movement wraps from the
		// last page to the first and the other way. With a single page the index stays at 0.
		if( direction > 0 )
		{
			if( _currentPageIndex == _pages.Count - 1) _currentPageIndex = 0;
			else _currentPageIndex++;
		}
		else if( direction < 0 )
		{
			if( _currentPageIndex == 0 ) _currentPageIndex = _pages.Count - 1;
			else _currentPageIndex--;
		}
		else
		{
			Debug.Log( "Error: Call ChangePage with a non-zero number" );
		}
	}
	
	public void PressButton(int index)
	{
		// Indices beyond the current page's entries do nothing, so unused slots are inert.
		if(index >= 0 && index < CurrentPage.buttonActions.Count )
		{
			CurrentPage.buttonActions[index].action();
		}
	}
	
	public string ButtonText(int index)
	{
		if(index >= 0 && index < CurrentPage.buttonActions.Count )
		{
			return CurrentPage.buttonActions[index].text;
		}
		
		// Shown on slots that have no entry on the current page.
		return "empty";
	}
	
	public void DoNothing(){
	}
	
	public void CauseFire() {
		CauseDisaster(DisasterType.FIRE);
	}
	
	public void CauseBurstPipe() {
		CauseDisaster(DisasterType.BURST_PIPE);
	}
	
	public void CauseDisaster(DisasterType type) {
		DisasterManager.instance.DebugCauseDisaster(type);
	}
	
	public void ToggleShortenedActionTimer() {
		// Flips a static flag, so a second press restores the previous state.
		ActionData.bOverrideTime = !ActionData.bOverrideTime;
	}
	
	public void GiveMoney() {
		globalDataModel.houseHold.AddToBankBalance( 10000 );
	}
	
	public void OpenSendGift()
	{
		UIPanelManager.instance.BringIn( "TestGifts" );
	}
	
	public void OpenInbox() {
		UIPanelManager.instance.BringIn( "InboxPanel" );
	}
	
	public void LoadMainCharacter(){
		Debug.Log("LoadMainCharacter ButtonPressed");
		globalDataModel.Player.AddToScene();
	}
	
	public void LoadChildrenCharacter(){		
		Debug.Log("LoadChildrenCharacter ButtonPressed");
		// Reads Kids by index up to NumKids, so Kids must hold at least NumKids entries.
		for( int i = 0; i < globalDataModel.houseHold.NumKids; i++ ) {
			globalDataModel.houseHold.Kids[i].AddToScene();
		}
		
	}
	
	public void LoadHouseObjects(){
		Debug.Log("LoadHouseObjects ButtonPressed");
		if( houseBuilder != null ) {
			houseBuilder.LoadHouseObjs(  );
		}	
	}
	
	public void LoadSpouseCharacter(){
		Debug.Log("LoadSpouseCharacter ButtonPressed");
		if(globalDataModel.houseHold.Spouse != null)
		{
			globalDataModel.houseHold.Spouse.AddToScene();
		}
	}
	
	public void LoadWalls(){
		Debug.Log("LoadWallsButtonPressed");
		if( houseBuilder != null ) {
			houseBuilder.LoadWalls(  );
		}	
	}
	
	public void StartTestPanel(){
		Debug.Log("OperationFButtonPressed");
		// The prefab is loaded from Resources and instantiated. It is named "TestPanel" so that
		// BringIn can find it by that name once it is added as a child of the panel manager.
		GameObject testPanel = Resources.Load( "TestPanel", typeof(GameObject) ) as GameObject;
		testPanel = MonoBehaviour.Instantiate( testPanel ) as GameObject;
		testPanel.name = "TestPanel";
		testPanel.transform.parent = UIPanelManager.instance.transform;
		testPanel.transform.position = new Vector3( 0f, 0f, 1f );
		UIPanelManager.instance.AddChild( testPanel );
		UIPanelManager.instance.BringIn( "TestPanel" );
	}
	
	public void StartFinanceMinigame(){
		Debug.Log("OperationGButtonPressed");
		UIPanelManager.instance.BringIn( "MinigameFinance" );
	}
	
	/// <summary>
	/// Loops forever, posting user data every 0.15 seconds. It must be run with StartCoroutine and
	/// only ends when that coroutine is stopped.
	/// </summary>
	public IEnumerator ServiceFlood() {
		while( true ) {
			yield return new WaitForSeconds( 0.15f );
			globalDataModel.PostUserData( null );
		}
	}
	
	public void StartWritingMinigame() {
		Debug.Log("OperationjButtonPressed");
		UIPanelManager.instance.BringIn( "MinigameWriting" );			
	}
	
	public void StartArtMinigame () {
		Debug.Log("OperationjButtonPressed");
		UIPanelManager.instance.BringIn( "MinigameArt" );
	}

	public void StartJewelryMinigame() {
		UIPanelManager.instance.BringIn( "MinigameJewelry" );
	}
	
	public void StartFashionMinigame() {
		UIPanelManager.instance.BringIn( "MinigameFashion" );
	}
	
	public void StartComputingMinigame() {
		UIPanelManager.instance.BringIn ( "MinigameComputing" );
	}
	
	public void StartNewspaperPanel(){
		Debug.Log("StartNewspaperPanel");
		UIPanelManager.instance.BringIn( "NewspaperPanel" );
	}
	
	
	public void LoadEverything(){
		Debug.Log("LoadEverything ButtonPressed");
		
		// Walls load before house objects, then the player, the spouse if one exists, and the kids
		// are added. Finally the current panel is dismissed.
		if( houseBuilder != null ) {
			houseBuilder.LoadWalls( );
			houseBuilder.LoadHouseObjs(  );
		}
		
		globalDataModel.Player.AddToScene();
		
		
		if(globalDataModel.houseHold.Spouse != null)
		{
			globalDataModel.houseHold.Spouse.AddToScene();
		}
		
		for( int i = 0; i < globalDataModel.houseHold.NumKids; i++ ) {
			globalDataModel.houseHold.Kids[i].AddToScene();
		}
		
		UIPanelManager.instance.Dismiss();
	}
}
