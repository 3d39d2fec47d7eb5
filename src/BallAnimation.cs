/*
 * Animates the electron along the finished pipe path. Init starts it on the board's last tile.
 * Update moves it one axis at a time, and on arrival NextDestination picks the next tile, until
 * the path leaves the board and ComputingMinigame.EndGame is called.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * This is the electron moving through the computing mini-game
 */
public class BallAnimation : MonoBehaviour {
	
	private PipeTile destinationTile;
	private Vector3 destination = Vector3.zero;
	/// <summary>
	/// This is the side of destinationTile the electron enters through; it leaves through the
	/// tile's other connected side.
	/// </summary>
	private string from;
	[SerializeField] private float speed = 1;
	private Vector3 start;
	private PipeBoard _board;
	private ComputingMinigame _game;


	// Use this for initialization
	void Start () {
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Reset sets destination to zero, so the electron stays still until Init gives it a target
		// again.
		if (destination == Vector3.zero)
		{
			return;
		}
		// It moves along y when start and destination differ in y, otherwise along x. On reaching
		// or passing the target it is snapped onto it, so the next leg starts exactly on the tile.
		if (start.y > destination.y)
		{
			transform.Translate(new Vector3(0, Time.deltaTime * -speed, 0));
			if (transform.position.y <= destination.y)
			{
				transform.position = new Vector3(destination.x, destination.y, 0.9f);
				this.NextDestination();
			}
		}
		else if (start.y < destination.y)
		{
			transform.Translate(new Vector3(0, Time.deltaTime * speed, 0));
			if (transform.position.y >= destination.y)
			{
				transform.position = new Vector3(destination.x, destination.y, 0.9f);
				this.NextDestination();
			}
		}
		else if (start.x > destination.x)
		{
			transform.Translate(new Vector3(Time.deltaTime * -speed, 0, 0));
			if (transform.position.x <= destination.x)
			{
				transform.position = new Vector3(destination.x, destination.y, 0.9f);
				this.NextDestination();
			}
		}
		else if (start.x < destination.x)
		{
			transform.Translate(new Vector3(Time.deltaTime * speed, 0, 0));
			if (transform.position.x >= destination.x)
			{
				transform.position = new Vector3(destination.x, destination.y, 0.9f);
				this.NextDestination();
			}
		}
	}
	
	public void Init(PipeBoard board, ComputingMinigame game)
	{
		this._board = board;
		this._game = game;
		this.destinationTile = _board.lastItem;
		// createBoard always turns the last tile so that it opens south, so the electron enters it
		// from that side.
		this.from = "S";
		this.destination = _board.lastItem.transform.position;
		this.start = transform.position;
		this.gameObject.SetActive(true);
	}
	
	public void NextDestination()
	{
		// A null tile means the electron has just reached the off-board point, so the round ends
		// here.
		if (destinationTile == null) 
		{
			_game.EndGame(null);
			return;
		}
		// It exits through the connected side that is not the entry side. The next tile's entry is
		// the opposite side, e.g. leaving east means entering the neighbour from the west.
		List<string> connected = destinationTile.getConnectedSides();
		foreach (string side in connected) {
			if (side != from) {
				from = side;
				break;
			}
		}
		PipeTile next = this._board.getNextPipe(destinationTile, from);
		from = PipeSides.getOpposite(from);
		if (next == null) 
		{
			// Either fell out of the board, or won
			this.destinationTile = null;
			destination = new Vector3(-177, 100, 0.9f);
			this.start = transform.position;
		} 
		else 
		{
			this.destinationTile = next;
			destination = this.destinationTile.transform.position;
			this.start = transform.position;
		}
	}
	
	/** Reset placement and visibility of the electron. */
	public void Reset()
	{
		_game.soundFXManager.stopSound("circuit_Animation");
		destination = Vector3.zero;
		this.gameObject.SetActive(false);
		transform.position = new Vector3(2, -120, 0.9f);
	}
	
}
