using UnityEngine;
using System.Collections.Generic;
using System;
using IDisposable = BraveBexUtils.IDisposable;

/// <summary>
/// Pipe sides.
/// </summary>
public class PipeSides {
	// Used to help simplfy the model.
	public const string N = "N";
	public const string E = "E";
	public const string S = "S";
	public const string W = "W";

	/// Gets the opposite.
	/// <returns>
	/// The opposite.
	/// </returns>
	/// <param name='side'>
	/// Side.
	/// </param>
	public static string getOpposite(string side) {
		if (side == PipeSides.N) {
			return PipeSides.S;
		} else if (side == PipeSides.E) {
			return PipeSides.W;
		} else if (side == PipeSides.S) {
			return PipeSides.N;
		} else if (side == PipeSides.W) {
			return PipeSides.E;
		} 
		Debug.LogError ("Error: invalid input: " + side);
		return string.Empty;
	}
}

/// <summary>
/// Pipe types.
/// </summary>
public class PipeTypes {
	public const string I = "I";
	public const string L = "L";
}

public class PipeBoard : IDisposable
{
	private int _width;
	private int _height;
	private List<PipeTile> _board;

	public int width
	{
		get { 
			return _width;
			}
	}
	public int height
	{
		get {
			return _height;
			}
	}
	
	public List<PipeTile> board
	{
		get {
			return _board;
			}
	}
	
	public PipeBoard(int width, int height)
	{	
		this._width = width;
		this._height = height;
		this._board = new List<PipeTile>();
	}
	
	/** Turn every path to inactive. Used if winning combo changes. */
	public void deactivateAll()
	{
		foreach (PipeTile pipe in _board)
		{
			pipe.deactivate();
		}
	}
	
	/** Find the next tile from a given tile on a given edge. Return null if there is no valid next tile. */
	public PipeTile getNextPipe(PipeTile pipe, string from)
	{
		if (from == PipeSides.N)
		{
			return getPipeAt(pipe.x, pipe.y-1);
		}
		else if (from == PipeSides.E)
		{
			return getPipeAt(pipe.x+1, pipe.y);
		}
		else if (from == PipeSides.S)
		{
			return getPipeAt(pipe.x, pipe.y+1);
		}
		else if (from == PipeSides.W)
		{
			return getPipeAt(pipe.x-1, pipe.y);
		}
		return null;
	}
	
	/** Get the PipeTile with the coordinates */
	public PipeTile getPipeAt(int x, int y)
	{
		if (x > _width-1 || y > _height-1 || x < 0 || y < 0) 
		{
			return null;
		}
		return _board[_width * y + x];
	}
	
	/** Get last tile in the list of pipes */
	public PipeTile lastItem
	{
		get {
			return _board[_board.Count - 1];
		}
	}
	
	public int getActiveCount()
	{
		int x = 0;
		foreach (PipeTile piece in _board)
		{
			if (piece.Active)
			{
				x++;
			}
		}
		return x;
	}
	
	public virtual void Dispose() 
	{
		this._board = new List<PipeTile>();
	}
	
}

public class PipeTile : AFUIStateToggleBtn, IDisposable
{
	private int _x;
	private int _y;
	private string _type;
	private SoundFXManager soundFXManager;
	
	public PipeTile()
	{
		
	}
	
	public void init(int x, int y, string type) {
		this._x = x;
		this._y = y;
		this._type = type;
		
        if (this.soundFXManager == null)
        {
            this.soundFXManager = GameObject.Find("SoundFXManager").GetComponent<SoundFXManager>();
        }
		
		transform.eulerAngles = new Vector3(0, 0, (Mathf.Floor(UnityEngine.Random.value * 3) + 1) * 90);	
		AddInputDelegate(new EZInputDelegate(onClick));
	}
	
	public void onClick(ref POINTER_INFO ptr) 
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			soundFXManager.PlaySound("circuit_Rotate");
			transform.Rotate(new Vector3(0, 0, -90));
		}
	}
	
	// move toggle state to last state, connected
	public void activate() {
		SetToggleState(1);
	}
	
	// move toggle state to first state, unconnected
	public void deactivate() {
		SetToggleState(0);
	}
	
	/** Find out to what sides this tile is connected if any. They tile must be active. */
	public List<string> getConnectedSides()
	{
		if (type == PipeTypes.I)
		{
			if (((int)Mathf.Round(transform.eulerAngles.z))%180 == 90)
			{
				return new List<string> { PipeSides.N, PipeSides.S };
			}
			else
			{
				return new List<string> { PipeSides.E, PipeSides.W };
			}
		}
		else if (type == PipeTypes.L)
		{
			if (((int)Mathf.Round(transform.eulerAngles.z))%360 == 0)
			{
				return new List<string> { PipeSides.S, PipeSides.W };
			}
			else if (((int)Mathf.Round(transform.eulerAngles.z))%360 == 270)
			{
				return new List<string> { PipeSides.W, PipeSides.N };
			}
			else if (((int)Mathf.Round(transform.eulerAngles.z))%360 == 180)
			{
				return new List<string> { PipeSides.N, PipeSides.E };
			}
			else if (((int)Mathf.Round(transform.eulerAngles.z))%360 == 90)
			{
				return new List<string> { PipeSides.E, PipeSides.S };
			}
		}
		return new List<string>();
	}
	
	public virtual void Dispose()
	{
		RemoveInputDelegate(new EZInputDelegate(onClick));
	}
	
	public int x{
		get {
			return _x;
		}
	}
	
	public int y{
		get {
			return _y;
		}
	}
	
	public string type{
		get {
			return _type;
		}
	}
		
	public bool Active{
		get {
			return StateNum == 1;
		}
	}
	
	public override string ToString() {
		return "[" + _x + "," + _y + "]";
	}
}
