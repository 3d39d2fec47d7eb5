using System;
using System.Collections.Generic; 
using System.Xml.XPath;
using System.Xml.Xsl;
using UnityEngine;

/// <summary>
/// Board of letter tiles for the word writing minigame
/// Keeps track of the tiles the player has selected and reports selection changes
/// </summary>
public class WritingBoard : Board
{
	private GameObject _boardGameObject = null;
	private List<LetterTile> _selectedTiles;

	public WritingBoard(GameObject pieceAsset, GameObject boardGameObject) : base (pieceAsset)
	{
		_boardGameObject = boardGameObject;
	}
	
	public override void createBoard(Vector2 topLeft, int width, int height, float spacing)
	{
		base.createBoard(topLeft, width, height, spacing);

		_selectedTiles = new List<LetterTile>();
		
		foreach(UIStateToggleBtn part in this._board)
		{
			part.SetInputDelegate(this.onInput);
		}
	}
	
	public override UIStateToggleBtn createPiece(float x, float y)
	{
		LetterTile part = base.createPiece(x, y) as LetterTile;
		
		part.SetToggleState(0);
		part.LetterValue = ' ';
		
		part.SetInputDelegate(this.onInput);
		part.controlIsEnabled = false;
		
		part.transform.parent = _boardGameObject.transform;
		
		return part;
	}

	public void populateBoardLetters(char[] chars, bool andEnableTiles = true)
	{
		int charsLength = chars.Length;
		LetterTile tile = null;
		for(int i = 0; i < _board.Count; i++)
		{
			tile = _board[i] as LetterTile;
			
			if (tile == null)
			{
				continue;
			}

			tile.LetterValue = chars[i % charsLength];
			
			if (andEnableTiles == true)
			{
				tile.Hide(false);
				tile.controlIsEnabled = true;
			}
		}
	}

	public void clearBoardLetters(bool andDisableTiles = true)
	{
		foreach (LetterTile tile in this._board)
		{
			tile.LetterValue = ' ';
			
			if (andDisableTiles == true)
			{
				tile.Hide(false);
				tile.controlIsEnabled = false;
			}
		}
	}

	public void disableTiles()
	{
		foreach (LetterTile tile in _board)
		{
			tile.controlIsEnabled = false;
		}
	}

	private void onInput(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		LetterTile target = ptr.targetObj as LetterTile;
		
		if(target == null || !target.enabled)
		{
			return;
		}
		
		if (_selectedTiles.Contains(target))
		{
			deselectPiece(target);
		}
		else
		{
			selectPiece(target);
		}
		
		SelectionChanged();
		
		LetterTileTapped();
	}
	
	private void selectPiece(LetterTile tile)
	{
		_selectedTiles.Add(tile);
		tile.Select();
	}
	
	private void deselectPiece(LetterTile tile)
	{
		_selectedTiles.Remove(tile);
		tile.Deselect();
	}

	public void deselectLastTile()
	{
		if (_selectedTiles.Count > 0)
		{
			LetterTile tile = _selectedTiles[_selectedTiles.Count - 1];
			deselectPiece(tile);
			
			SelectionChanged();
		}
		else
		{
			Debug.LogError("deselecting the last tile when no tiles were selected.");
		}
	}
	
	public string getCurrentWord()
	{
		string currentWord = string.Empty;
		
		foreach (LetterTile tile in _selectedTiles)
		{
			currentWord += tile.LetterValue;
		}
		
		return currentWord;
	}

	public void hideSelection(bool hide)
	{
		foreach (LetterTile tile in _selectedTiles)
		{
			tile.Hide(hide);
		}
	}

	public void clearSelection()
	{
		LetterTile[] selectedTilesCopy = _selectedTiles.ToArray();
		foreach(LetterTile tile in selectedTilesCopy)
		{
			deselectPiece(tile);
		}
		
		_selectedTiles.Clear();
		
		SelectionChanged();
	}

	public override void disablePieces()
	{
		base.disablePieces();
		
		if (_board != null)
		{
			foreach(UIStateToggleBtn part in this._board)
			{
				part.RemoveInputDelegate(this.onInput);
			}
		}
	}
	
	public override void Dispose()
	{	
		this.disablePieces();
		this.removePieces();

		_selectedTiles = null;
		SelectionChanged = null;
		LetterTileTapped = null;
		_boardGameObject = null;

		base.Dispose();
	}

	public event BraveBexUtils.Action SelectionChanged;
	public event BraveBexUtils.Action LetterTileTapped;
}

public class WritingMinigame : MinigamePanel 
{
	private const int WMG_BTN_STATE_HIDDEN = 0;
	private const int WMG_BTN_STATE_DISABLED = 1;
	private const int WMG_BTN_STATE_ENABLED = 2;
	
	private XMLNode wordList;
	
	[SerializeField] private UnityEngine.GameObject _gameBoard = null;
	[SerializeField] private SpriteText fillTheseBoxes = null;
	[SerializeField] private SpriteText howToPlayText = null;
	[SerializeField] private SpriteText currentWord = null;
	[SerializeField] private PackedSprite invalidWordSprite = null;
	[SerializeField] private PackedSprite[] letterBack_1 = new PackedSprite[3];
	[SerializeField] private PackedSprite[] letterBack_2 = new PackedSprite[4];
	[SerializeField] private PackedSprite[] letterBack_3 = new PackedSprite[4];
	[SerializeField] private PackedSprite[] letterBack_4 = new PackedSprite[5];
	[SerializeField] private PackedSprite[] letterBack_5 = new PackedSprite[5];
	[SerializeField] private UIButton playNowButton = null;
	[SerializeField] private UIButton clearLettersButton = null;
	[SerializeField] private UIButton submitWordButton = null;

	private SpriteText[] letterText_1 = new SpriteText[3];
	private SpriteText[] letterText_2 = new SpriteText[4];
	private SpriteText[] letterText_3 = new SpriteText[4];
	private SpriteText[] letterText_4 = new SpriteText[5];
	private SpriteText[] letterText_5 = new SpriteText[5];
	
	protected UIProgressBar progressBar = null;
	private Timer timer = null;
	
	private int[] wordSizes = new int[5];
	private bool[] wordFilled = new bool[5];
	private int maxLettersNeeded = 5;
	
	private bool nowPlaying = false;
	
	private WritingBoard _board = null;

	private List<string> usedWords = new List<string>();
	
	/// <summary>
	/// loads in a list of valid words to check against
	/// </summary>
	private bool initWordList()
	{
		TextAsset txtAsset = Resources.Load("xml/minigames/wordlist", typeof(TextAsset)) as TextAsset;
		
		if (!txtAsset)
		{
			return false;
		}
		
		try
		{
			XMLReader reader = new XMLReader();
			
			this.wordList = reader.read(txtAsset.text);
		}
		catch
		{
			wordList = null;
			
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// picks out a random list of the target word size then chooses a few randomly
	/// </summary>
	private void getRandomWords(int wordlength, int numwords, ref string words)
	{
		XMLNodeList listOf_WordSize_Lengths = new XMLNodeList();
		XMLNode wordNode = this.wordList;

		XPath wordPath = new XPath();
		XMLNodeList listOfFiveWordSizes = wordPath.parse(wordNode, "LengthGroup");
		
		foreach (XMLNode listOfWords in listOfFiveWordSizes)
		{
			if (System.Convert.ToInt32(listOfWords.attributes["length"]) == wordlength)
			{
				listOf_WordSize_Lengths = listOfWords.children;
				
				break;
			}
		}

		if (listOf_WordSize_Lengths.Count > 0)
		{
			for (int i = 0; i < numwords; i++)
			{
				int rndval = (int)(UnityEngine.Random.value * listOf_WordSize_Lengths.Count);
				rndval = rndval % listOf_WordSize_Lengths.Count;
				words += listOf_WordSize_Lengths[rndval].innerText.ToUpper();
			}
		}
	}

	/// <summary>
	/// gets letters to load into the board as playing tiles
	/// </summary>
	private char[] getLetterArray()
	{
		char [] chars = new char[64];
		string words = string.Empty;
		
		//get a bunch of words that will be used in correctly filling the grid
		if (_difficulty == 1)
		{
			this.getRandomWords(3, 3, ref words);
			this.getRandomWords(4, 2, ref words);
		}
		else if (_difficulty == 2)
		{
			this.getRandomWords(3, 2, ref words);
			this.getRandomWords(4, 3, ref words);
		}
		else // difficulty 3
		{
			this.getRandomWords(3, 1, ref words);
			this.getRandomWords(4, 2, ref words);
			this.getRandomWords(5, 2, ref words);
		}
		
		for (int i = 0; i < 5; i++)
		{
			wordFilled[i] = false;
		}
		
		//fill the board with the letters
		//make sure that each word is at least spelled out in the board first
		//then take randomly selected letters out of that word and add them to the board
		List<char> letterPile = new List<char>();
		for (int i = 0; i < words.Length; i++)
		{
			letterPile.Add(words[i]);
		}
		for (int i = words.Length; i < 64; i++)
		{
			int rndLtr = (int)(UnityEngine.Random.value * words.Length);
			rndLtr = rndLtr % words.Length;
			letterPile.Add(words[rndLtr]);
		}
		for (int i = 0; i < 64; i++)
		{
			int rndLtr = (int)(UnityEngine.Random.value * letterPile.Count);
			rndLtr = rndLtr % letterPile.Count;
			chars[i] = letterPile[rndLtr];
			letterPile.RemoveAt(rndLtr);
		}
		
		return chars;
	}
	
	/// <summary>
	/// hides and shows relevant elements of the display based on the game difficulty
	/// clears out letters in case the player is returning to the game or playing again
	/// </summary>
	private void SetupDisplay()
	{
		//first clear the word text for each word
		for (int i = 0; i < 3; i++)
		{
			this.letterText_1[i].Text = string.Empty;
			this.letterText_2[i].Text = string.Empty;
			this.letterText_3[i].Text = string.Empty;
			this.letterText_4[i].Text = string.Empty;
			this.letterText_5[i].Text = string.Empty;
			this.letterText_1[i].Hide(false);
			this.letterBack_1[i].Hide(false);
			this.letterText_2[i].Hide(false);
			this.letterBack_2[i].Hide(false);
			this.letterText_3[i].Hide(false);
			this.letterBack_3[i].Hide(false);
			this.letterText_4[i].Hide(false);
			this.letterBack_4[i].Hide(false);
			this.letterText_5[i].Hide(false);
			this.letterBack_5[i].Hide(false);
		}
		letterText_2[3].Text = string.Empty;
		letterText_3[3].Text = string.Empty;
		letterText_4[3].Text = string.Empty;
		letterText_5[3].Text = string.Empty;
		letterText_4[4].Text = string.Empty;
		letterText_5[4].Text = string.Empty;
		letterText_4[3].Hide(false);
		letterBack_4[3].Hide(false);
		letterText_5[3].Hide(false);
		letterBack_5[3].Hide(false);
		
		// show and hide the right boxes for each of the three difficulties
		if (_difficulty == 1)
		{
			wordSizes[0] = 3;
			wordSizes[1] = 3;
			wordSizes[2] = 3;
			wordSizes[3] = 4;
			wordSizes[4] = 4;
			maxLettersNeeded = 4; //only need 4 out of any one type of tile
			
			letterBack_2[3].Hide(true);
			letterBack_3[3].Hide(true);
			letterBack_4[4].Hide(true);
			letterBack_5[4].Hide(true);
			letterText_2[3].Hide(true);
			letterText_3[3].Hide(true);
			letterText_4[4].Hide(true);
			letterText_5[4].Hide(true);
		}
		else if (_difficulty == 2)
		{
			wordSizes[0] = 3;
			wordSizes[1] = 3;
			wordSizes[2] = 4;
			wordSizes[3] = 4;
			wordSizes[4] = 4;
			maxLettersNeeded = 4; //only need 4 out of any one type of tile
			
			letterBack_2[3].Hide(true);
			letterBack_3[3].Hide(false);
			letterBack_4[4].Hide(true);
			letterBack_5[4].Hide(true);
			letterText_2[3].Hide(true);
			letterText_3[3].Hide(false);
			letterText_4[4].Hide(true);
			letterText_5[4].Hide(true);
		}
		else // difficulty 3
		{
			wordSizes[0] = 3;
			wordSizes[1] = 4;
			wordSizes[2] = 4;
			wordSizes[3] = 5;
			wordSizes[4] = 5;
			maxLettersNeeded = 5; //only need 5 out of any one type of tile
			
			letterBack_2[3].Hide(false);
			letterBack_3[3].Hide(false);
			letterBack_4[4].Hide(false);
			letterBack_5[4].Hide(false);
			letterText_2[3].Hide(false);
			letterText_3[3].Hide(false);
			letterText_4[4].Hide(false);
			letterText_5[4].Hide(false);
		}
		
		this.fillTheseBoxes.Hide(false);
		
		
		this.howToPlayText.Hide(true);
	}

	private void OnBoardTileSelectionChanged()
	{
		if (nowPlaying == false || this._board == null)
		{
			return;
		}

		string currentWord = this._board.getCurrentWord();
	
		if (currentWord.Length > maxLettersNeeded)
		{
			this.soundFXManager.PlaySound("number_Bust");
			this._board.deselectLastTile();
			return;
		}
		
		int submitButtonState = WMG_BTN_STATE_DISABLED;
		for (int i = 0; i < 5; i++)
		{
			if (wordFilled[i] == false && wordSizes[i] == currentWord.Length)
			{
				submitButtonState = WMG_BTN_STATE_ENABLED;
				break;
			}
		}
		
		this.currentWord.Text = currentWord;
		SetButtonStates(WMG_BTN_STATE_HIDDEN, submitButtonState, currentWord.Length > 0 ? WMG_BTN_STATE_ENABLED : WMG_BTN_STATE_DISABLED);
	}
	
	/// <summary>
	/// plays the click sound when a letter tile is tapped
	/// </summary>
	public void LetterButtonPressed()
	{
		if (nowPlaying == false || this._board == null)
		{
			return;
		}
		
		this.soundFXManager.PlaySound("wordfind_Click");
	}

	public void ClearLettersButtonPressed()
	{
		if (nowPlaying == false || this._board == null)
		{
			return;
		}
		
		this._board.clearSelection();
	}
	
	/// <summary>
	/// checks to see if the user has entered a valid unused word
	/// if it is valid, it is added it to an array of used words
	/// added to the list in the display of the type of word
	/// and checks to see if we have completed the set of words
	/// </summary>
	private void SubmitWord()
	{
		XMLNode wordNode = this.wordList;
		
		XMLNodeList listOfFiveWordSizes = wordNode.children[0].children;
		XMLNodeList listOf_WordSize_Lengths = new XMLNodeList();
		
		string currentWord = this._board.getCurrentWord();
		
		int wordLength = currentWord.Length;
		
		foreach (XMLNode listOfWords in listOfFiveWordSizes)
		{
			if (System.Convert.ToInt32(listOfWords.attributes["length"]) == wordLength)
			{
				listOf_WordSize_Lengths = listOfWords.children;
				
				break;
			}
		}
		
		XMLNodeList nodeList = new XMLNodeList();
		
		foreach(XMLNode listNode in listOf_WordSize_Lengths)
		{
			if(listNode.innerText == currentWord.ToLower())
			{
				nodeList.Add(listNode);
			}
		}

		//if the word is valid and has not already been used and is in the array of words that still needs to be completed
		if (usedWords.Contains(currentWord) == false && nodeList.Count > 0)
		{
			for (int i = 0; i < 5; i++)
			{
				if (wordFilled[i] == false && wordSizes[i] == wordLength)
				{
					this.soundFXManager.PlaySound("wordfind_Correct");
					
					SetWord(currentWord, i);
					usedWords.Add(currentWord);
					this._board.clearSelection();
					CheckForFinished();
					
					return;
				}
			}
		}

		this.soundFXManager.PlaySound("wordfind_Invalid");
		ShowInvalidWordSprite();
	}
	
	private void ShowInvalidWordSprite()
	{
		this.invalidWordSprite.Hide(false);
		
		this.Invoke("HideInvalidWordSprite", 0.7f);
	}
	
	private void HideInvalidWordSprite()
	{
		this.invalidWordSprite.Hide(true);
	}

	/// <summary>
	/// sets the letters of a word in the word display for a specific length of word
	/// </summary>
	/// <param name="word">
	/// A <see cref="System.String"/>
	/// the word that was just correctly filled
	/// </param>
	/// <param name="position">
	/// A <see cref="System.Int32"/>
	/// the type of the word i.e. three, four or five letters
	/// </param>
	private void SetWord(string word, int position)
	{
		for (int i = 0; i < wordSizes[position]; i++)
		{
			switch (position)
			{
				case 0:
					this.letterText_1[i].Text = word[i].ToString();
					this.letterText_1[i].Hide(false);
					break;
				case 1:	
					this.letterText_2[i].Text = word[i].ToString();
					this.letterText_2[i].Hide(false);
					break;
				case 2:
					this.letterText_3[i].Text = word[i].ToString();
					this.letterText_3[i].Hide(false);
					break;
				case 3:
					this.letterText_4[i].Text = word[i].ToString();
					this.letterText_4[i].Hide(false);
					break;
				case 4:
					this.letterText_5[i].Text = word[i].ToString();
					this.letterText_5[i].Hide(false);
					break;
				default:
					break;
			}
		}
		wordFilled[position] = true;
	}

	/// <summary>
	/// checks to see if all words in the word display have been filled and calls a win if it is so
	/// </summary>
	private void CheckForFinished()
	{
		if (WinCondition == false)
		{
			return;
		}
		
		nowPlaying = false;
		
		this.timer.stop();
		
		this.EndGame(null);
	}

	/// <summary>
	/// plays the sound for pressing start and sets everything up to go once player is ready
	/// </summary>
	public void PlayNowButtonPressed()
	{
		this.OnPlayClick();
		
		this._board.populateBoardLetters(getLetterArray());
		this._board.SelectionChanged -= this.OnBoardTileSelectionChanged;
		this._board.SelectionChanged += this.OnBoardTileSelectionChanged;
		this._board.LetterTileTapped -= this.LetterButtonPressed;
		this._board.LetterTileTapped += this.LetterButtonPressed;
		this._board.clearSelection();
		
		SetupDisplay();
		nowPlaying = true;
		currentWord.Text = string.Empty;
		usedWords.Clear();
		
		this.progressBar.gameObject.SetActive(true);
		this.progressBar.Value = 1.0f;
		
		this.timer.delay = 45.0f + 15.0f * this._difficulty;
		this.timer.reset();
		this.timer.start();

		SetButtonStates(WMG_BTN_STATE_HIDDEN, WMG_BTN_STATE_DISABLED, WMG_BTN_STATE_DISABLED);
	}

	private void SetButtonStates(int playNow, int submitWord, int clearLetters)
	{
		if (this.playNowButton != null)
		{
			this.playNowButton.Hide(playNow == WMG_BTN_STATE_HIDDEN);
			this.playNowButton.controlIsEnabled = playNow == WMG_BTN_STATE_ENABLED;
		}
		else
		{
			Debug.LogError("Play Now Button not specified");
		}
		
		if (this.submitWordButton != null)
		{
			this.submitWordButton.Hide(submitWord == WMG_BTN_STATE_HIDDEN);
			this.submitWordButton.controlIsEnabled = submitWord == WMG_BTN_STATE_ENABLED;
		}
		else
		{
			Debug.LogError("Submit Word Button not specified");
		}
		
		if (this.clearLettersButton != null)
		{
			this.clearLettersButton.Hide(clearLetters == WMG_BTN_STATE_HIDDEN);
			this.clearLettersButton.controlIsEnabled = clearLetters == WMG_BTN_STATE_ENABLED;
		}
		else
		{
			Debug.LogError("Clear Letters Button not specified");
		}
	}

	/// <summary>
	/// handles the player saying no thanks to playing the mini game
	/// </summary>
	public void NoThanksButtonPressed()
	{
		this.OnSkipClick();
		FinishGame(false);
		UIPanelManager.instance.Dismiss();
	}
	
	protected void FinishGame(bool wongame)
	{
	}

	/// <summary>
	/// ends the game when the timer runs out or when all the words have been filled
	/// </summary>
	override public void EndGame(Timer timer)
	{
		base.EndGame(timer);
		nowPlaying = false;
		this.progressBar.Value = 0.0f;
		
		_board.disableTiles();
		SetButtonStates(WMG_BTN_STATE_ENABLED, WMG_BTN_STATE_HIDDEN, WMG_BTN_STATE_HIDDEN);
	}

	override protected void HandlePlayClick(ref POINTER_INFO ptr)
	{
		base.HandlePlayClick(ref ptr);

		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		//clear the sprites that show up in the main minigame screen
		this._board.clearBoardLetters();

		ClearCompletedWordsLetters();
	}

	private void ClearCompletedWordsLetters()
	{
		foreach (SpriteText letterText in this.letterText_1)
		{
			letterText.Text = string.Empty;
		}

		foreach (SpriteText letterText in this.letterText_2)
		{
			letterText.Text = string.Empty;
		}

		foreach (SpriteText letterText in this.letterText_3)
		{
			letterText.Text = string.Empty;
		}

		foreach (SpriteText letterText in this.letterText_4)
		{
			letterText.Text = string.Empty;
		}

		foreach (SpriteText letterText in this.letterText_5)
		{
			letterText.Text = string.Empty;
		}
	}

	/// <summary>
	/// creates the letter board and the timer, loads the word list
	/// looks up the letter texts of the word boxes
	/// initializes everything to the waiting start state
	/// </summary>
	override public void Init()
	{
		base.Init();

		this._board = new WritingBoard(Resources.Load("Gui/Minigames/LetterTile", typeof(GameObject)) as GameObject, this._gameBoard);

		this.initWordList();

		this._board.createBoard(new Vector2(-183f, 88f), 8, 8, 27.4f);
		
		if (Camera.main.aspect < 1.4f)
		{
			this.transform.localScale *= 0.95f;
		}

		this.progressBar = this.transform.Find("Timer").GetComponent<UIProgressBar>();
		this.progressBar.gameObject.SetActive(false);
		
		GameObject go = new GameObject("WritingMinigameTimer");
		go.transform.parent = transform;
		this.timer = go.AddComponent(typeof(Timer)) as Timer;
		
		this.timer.call = this.EndGame;
		this.timer.delay = 45.0f + 15.0f * this._difficulty;

		this.fillTheseBoxes.Hide(true);
		this.howToPlayText.Hide(false);
		
		this.invalidWordSprite.Hide(true);
		
		//tedious by hard setting preassigned arrays but the only way I can figure to get the sprites 3,4,5 attached to an array position
		//but then I can pre assign them instead of having to do a bunch of searches each play
		//set all of the letters not being used by the current difficulty to not show up to start with
		for (int i = 0; i < 3; i++)
		{
			letterBack_1[i].Hide(true);
			this.letterText_1[i] = this.letterBack_1[i].transform.Find("control_text").GetComponent<SpriteText>();
			this.letterText_1[i].Hide(true);
			
			letterBack_2[i].Hide(true);
			this.letterText_2[i] = this.letterBack_2[i].transform.Find("control_text").GetComponent<SpriteText>();
			this.letterText_2[i].Hide(true);
			
			letterBack_3[i].Hide(true);
			this.letterText_3[i] = this.letterBack_3[i].transform.Find("control_text").GetComponent<SpriteText>();
			this.letterText_3[i].Hide(true);
			
			letterBack_4[i].Hide(true);
			this.letterText_4[i] = this.letterBack_4[i].transform.Find("control_text").GetComponent<SpriteText>();
			this.letterText_4[i].Hide(true);
			
			letterBack_5[i].Hide(true);
			this.letterText_5[i] = this.letterBack_5[i].transform.Find("control_text").GetComponent<SpriteText>();
			this.letterText_5[i].Hide(true);
		}
		
		letterBack_2[3].Hide(true);
		this.letterText_2[3] = this.letterBack_2[3].transform.Find("control_text").GetComponent<SpriteText>();
		this.letterText_2[3].Hide(true);
		
		letterBack_3[3].Hide(true);
		this.letterText_3[3] = this.letterBack_3[3].transform.Find("control_text").GetComponent<SpriteText>();
		this.letterText_3[3].Hide(true);
		
		letterBack_4[3].Hide(true);
		this.letterText_4[3] = this.letterBack_4[3].transform.Find("control_text").GetComponent<SpriteText>();
		this.letterText_4[3].Hide(true);
		
		letterBack_5[3].Hide(true);
		this.letterText_5[3] = this.letterBack_5[3].transform.Find("control_text").GetComponent<SpriteText>();
		this.letterText_5[3].Hide(true);
		
		letterBack_4[4].Hide(true);
		this.letterText_4[4] = this.letterBack_4[4].transform.Find("control_text").GetComponent<SpriteText>();
		this.letterText_4[4].Hide(true);
		
		letterBack_5[4].Hide(true);
		this.letterText_5[4] = this.letterBack_5[4].transform.Find("control_text").GetComponent<SpriteText>();
		this.letterText_5[4].Hide(true);

		SetButtonStates(WMG_BTN_STATE_ENABLED, WMG_BTN_STATE_HIDDEN, WMG_BTN_STATE_HIDDEN);
	}

	private void Update()
	{
		if (nowPlaying)
		{
			this.progressBar.Value = 1.0f - this.timer.getTimeAsPercent();
		}
	}

	protected override bool WinCondition
	{
		get
		{
			for (int i = 0; i < 5; i++)
			{
				if (wordFilled[i] == false)
				{
					return false;
				}
			}
			return true;
		}
	}

	public override void Dispose()
	{
		if (this._board != null)
		{
			this._board.Dispose();
			this._board = null;
		}

		base.Dispose();
	}
}
