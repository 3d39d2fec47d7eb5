/*
 * Runs the pipe-rotation minigame. Taps rotate tiles until a path runs from the bottom-right tile,
 * entered from the south, to the top-left tile and out its north side. Each round lays a random
 * stored solution over randomly chosen tiles. Every tap re-traces the lit path. A full path starts
 * the electron, and either the electron or the timer ends the game through EndGame, which removes
 * the board.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static BraveBexUtils;
/**
 * This is where everything for the computing mini-game occurs.
 */
public class ComputingMinigame : MinigamePanel {
	public int difficulty = 2;
	
	public UIButton playNowButton;
	protected UIProgressBar progressBar;
	private Timer timer;
	private bool nowPlaying = false;
	private SolutionManager _solutions;
	private PipeBoard _board;
	private int width = 6;
	private int height = 6;
	
	public BallAnimation _electron;
	private Dictionary<string, string> keyMap = new Dictionary<string, string> { 
		{ "I", "pipeStraight" },
		{ "L", "pipeElbow" }
	};
	private int _activeCount; //needed to play sound when adding new connections
	
	/// Do anything that a new round would need
	public void StartRound() {
		// getSolution returns null when no grid of this size is loaded, and then createBoard picks
		// every tile at random.
		XMLNode solution = this._solutions.getSolution(width, height);
		_board = createBoard(new Vector2(-174, 65), width, height, 0f, solution);

		// The board is traced once before any tap, so the stored count is the starting value for
		// the connection sound.
		updateActive(_board);
		_activeCount = _board.getActiveCount();
	}
	
	/// Triggered by static ui button
	public void PlayNowButtonPressed() {
		this.OnPlayClick();
		StartRound();
		// Start the timer
		nowPlaying = true;
		progressBar.gameObject.SetActive(true);
		progressBar.Value = 1;
		
		timer.reset();
		timer.start();
		
		playNowButton.controlIsEnabled = false;
	}
	
	/// Triggered by static ui button
	public void NoThanksButtonPressed() {
		this.OnSkipClick();
		FinishGame(false);
		
		soundFXManager.stopSound("circuit_Animation");
		this.disableBoxes();
		this.removeBoxes();
		UIPanelManager.instance.Dismiss();
	}
	
	protected void FinishGame(bool wongame) {
	}
	
	/// Time is up, and finish the game.
	public override void EndGame(Timer timer){
		base.EndGame(timer);
		nowPlaying = false;
		this.timer.stop();
		
		progressBar.Value = 0;
		playNowButton.controlIsEnabled = true;
		
		FinishGame(WinCondition);

		// Only a won round has an electron to park. Either way the board is then disabled and
		// destroyed, whether the timer or the electron called this.
		if (WinCondition) {
			_electron.Reset();
		}
		this.disableBoxes();
		this.removeBoxes();
	}
	
	/// Init this instance.
	public override void Start() {
		base.Start();
		difficulty = _difficulty;
		//hook up the progress bar
		progressBar = transform.Find("Timer").GetComponent<UIProgressBar>();
		progressBar.gameObject.SetActive(false);
		
		//create the timer
		GameObject go = new GameObject("ComputingMinigameTimer");
		go.transform.parent = this.transform;
		timer = (Timer)go.AddComponent(typeof(Timer));
		timer.call = this.EndGame;
		// Round length in seconds: difficulty 1 gives 60, 2 gives 80, 3 gives 100.
		timer.delay = 60 + (20 * (difficulty-1));
		
		_solutions = new SolutionManager();
		_solutions.loadSolutions("xml/minigames/pipesolutions");
		
		if (difficulty == 1) {
			width = height = 6;
		} else if (difficulty == 2) {
			width = height = 7;
		} else if (difficulty == 3) {
			width = height = 8;
		}
	}
	
	// Periodically update the GUI.
	private void Update() {
		if (nowPlaying){
			progressBar.Value = 1 - timer.getTimeAsPercent();
		}
	}
	
	
	private PipeBoard createBoard(Vector2 upperLeft, int width, int height, float padding, XMLNode solution) {
		
		PipeBoard board = new PipeBoard(width, height);

		float xmod = upperLeft.x;
		float ymod = upperLeft.y;

		PipeTile pipeInstance = null;
		// The outer loop walks rows (w) and the inner loop walks columns (h). Tiles get x = h and
		// y = w and are appended in row-major order, the order getPipeAt reads on these square
		// boards.
		for (int w = 0; w < width; w++)
		{
			for (int h = 0; h < height; h++)
			{
				XMLNode pipedata = null;
				string pipetype = string.Empty;
				// This finds the solution child whose x and y match this cell. pipetype is
				// overwritten by each child read, but it is used only when a match breaks out with
				// its own type.
				if (solution != null)
				foreach (XMLNode child in solution.children)
				{
					int x = -1;
					int y = -1;
					foreach(KeyValuePair<string, string> attr in child.attributes)
					{
						switch(attr.Key)
						{
						case "x":
							x = Convert.ToInt32(attr.Value);
							break;
						case "y":
							y = Convert.ToInt32(attr.Value);
							break;
						case "type":
							pipetype = attr.Value;
							break;
						}
					}
					
					
					if (h == x && w == y)
					{
						pipedata = child;
						break;
					}
				}
				
				
				
				GameObject assetPipe;
				if (pipedata != null) {
					//check xml
					assetPipe = Resources.Load("Gui/Minigames/"+keyMap[pipetype], typeof(GameObject)) as GameObject;
					assetPipe = (GameObject)GameObject.Instantiate(assetPipe, new Vector3(xmod, ymod, 1), Quaternion.identity);
					pipeInstance = assetPipe.GetComponent<PipeTile>();
					pipeInstance.init(h, w, pipetype);
				} else {
					// Choose a pipe at random
					float rand = UnityEngine.Random.value;
					if (rand < 0.5) {
						// Straight pipe
						assetPipe = Resources.Load("Gui/Minigames/pipeStraight", typeof(GameObject)) as GameObject;
						assetPipe = (GameObject)GameObject.Instantiate(assetPipe, new Vector3(xmod, ymod, 1), Quaternion.identity);
						pipeInstance = assetPipe.GetComponent<PipeTile>();
						pipeInstance.init(h, w, "I");
					} else {
						// Elbow pipe
						assetPipe = Resources.Load("Gui/Minigames/pipeElbow", typeof(GameObject)) as GameObject;
						assetPipe = (GameObject)GameObject.Instantiate(assetPipe, new Vector3(xmod, ymod, 1), Quaternion.identity);
						pipeInstance = assetPipe.GetComponent<PipeTile>();
						pipeInstance.init(h, w, "L");
					}
				}

				if (assetPipe != null)
				{
					assetPipe.transform.parent = this.transform;
				}
				// Tile scale depends on board width: 1.22 for 6 and 0.9 for 8. Spacing follows,
				// because the cursor moves by each scaled width and, per row, by the last tile's
				// height.
				if (width == 6) {
					pipeInstance.width *= 1.22f;
					pipeInstance.height *= 1.22f;
				}
				else if (width == 7) {
					
				} else if (width == 8) {
					pipeInstance.width *= 0.9f;
					pipeInstance.height *= 0.9f;
				}
				
				pipeInstance.AddInputDelegate(new EZInputDelegate(onPipeClick));
				board.board.Add(pipeInstance);
				
				
				xmod += pipeInstance.width + padding;		
			}
			xmod = upperLeft.x;
			ymod -= (pipeInstance.height + padding);
		}
		//Special logic for setting the tile where the round is won from
		PipeTile finalPipe = board.lastItem;
		if (finalPipe.type == "I") {
			finalPipe.transform.eulerAngles = new Vector3(0f, 0f, 90f);
		} else if(finalPipe.type == "L") {
			finalPipe.transform.eulerAngles = Vector3.zero;
		}
				
		return board;
	}
	
	private void onPipeClick(ref POINTER_INFO ptr) 
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			updateActive(_board);
			int count = this._board.getActiveCount();
			if (count > _activeCount)
			{
				soundFXManager.PlaySound("circuit_Connection");
			}
			_activeCount = count;
		}
	}
	
	private void updateActive(PipeBoard board)
	{
		// Traces the path from the last tile. A tile is lit only if it opens toward the previous
		// one, and the walk stops at the board edge or at the first tile that does not connect
		// back.
		board.deactivateAll();
		PipeTile activePipe = board.lastItem;
		List<string> connectedSides = activePipe.getConnectedSides();
		string prev = PipeSides.S;
		if (connectedSides.IndexOf(prev) == -1)
		{
			return;
		}
		activePipe.activate();
		foreach (string side in connectedSides) {
			if (side != prev) {
				prev = side;
				break;
			}
		}
		while (true) {
			// Reaching tile (0,0) with a north opening wins the round: taps are removed and the
			// electron starts with a looping sound. Since N is then the exit side, the next step
			// leaves the board and ends the walk.
			if (this._board.getPipeAt(0, 0) == activePipe && this.WinCondition)
			{
				this.disableBoxes();
				this._electron.Init(_board, this);
				soundFXManager.PlaySound("circuit_Animation", true);	
			}
			PipeTile pipe = board.getNextPipe(activePipe, prev);
			if (pipe == null)
			{
				return;
			}
			// The next tile must open on the side facing back, e.g. leaving east needs a west
			// opening.
			string opposite = PipeSides.getOpposite(prev);
			connectedSides = pipe.getConnectedSides();
			if (connectedSides.IndexOf(opposite) == -1)
			{
				return;
			}
			pipe.activate();
			foreach (string side in connectedSides) {
				if (side != opposite) {
					prev = side;
					break;
				}
			}
			activePipe = pipe;
		}
	}
	
	/// Signals if the receiving city has a connection.
	/// <value>
	/// The win condition.
	/// </value>
	protected override bool WinCondition {
		get {
			return (_board.getPipeAt(0, 0).Active && _board.getPipeAt(0, 0).getConnectedSides().IndexOf(PipeSides.N) != -1);
		}
	}
	
	private void disableBoxes() {
		if (_board != null) {
			foreach(PipeTile piece in _board.board) {
			    // Both tap handlers are removed so rotations can no longer change the path, e.g.
			    // while the electron runs.
			    piece.RemoveInputDelegate(new EZInputDelegate(this.onPipeClick));
			    piece.RemoveInputDelegate(new EZInputDelegate(piece.onClick));
				piece.Dispose();
			}
		}
	}
	private void removeBoxes() {
		if (_board != null) {
			foreach(PipeTile piece in _board.board) {
				GameObject.Destroy(piece.gameObject);
			}
			// _board becomes null, so a second call to disableBoxes or removeBoxes does nothing.
			this._board.Dispose();
			_board = null;
		}
	}
			
	public override void Dispose() {
		soundFXManager.stopSound("circuit_Animation");
		this.disableBoxes();
		this.removeBoxes();
		base.Dispose();
	}
}
