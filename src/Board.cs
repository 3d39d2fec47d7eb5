/*
 * Keeps a width-by-height grid of toggle-button pieces in one row-major list and builds them at
 * fixed spacing from a top-left point. It converts between list index and grid coordinates.
 * Subclasses may override piece creation and disabling. removePieces and Dispose destroy the
 * pieces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IDisposable = BraveBexUtils.IDisposable;


public class Board : IDisposable
{
	protected List<UIStateToggleBtn> _board;
	protected GameObject _pieceAsset;
	protected Vector2 _topLeft;
	protected int _width;
	protected int _height;
	protected float _spacing;
	
	public Board(GameObject pieceAsset)
	{
		this._pieceAsset = pieceAsset;
	}
	
	public virtual void createBoard(Vector2 topLeft, int width, int height, float spacing)
	{
		this._topLeft = topLeft;
		this._width = width;
		this._height = height;
		this._spacing = spacing;
		
		this._board = new List<UIStateToggleBtn>();
		
		// Each piece moves right by spacing. After a row the cursor returns to the left edge and
		// moves down by spacing, so pieces are added row by row.
		float xmod = topLeft.x;
		float ymod = topLeft.y;
		for (int h = 0; h < height; h++)
		{
			for (int w = 0; w < width; w++)
			{
				UIStateToggleBtn piece = createPiece(xmod, ymod);
				this._board.Add(piece);
				xmod += spacing;
			}
			xmod = topLeft.x;
			ymod -= spacing;
		}
	}
	
	public virtual UIStateToggleBtn createPiece(float x, float y)
	{
		GameObject pieceInst = (GameObject)(GameObject.Instantiate(this._pieceAsset, new Vector3(x, y, 1), Quaternion.identity));
		return pieceInst.GetComponent<UIStateToggleBtn>();
	}
	
	public Vector2 getCoords(UIStateToggleBtn piece)
	{
		int index = this._board.IndexOf(piece);
		// Row-major index to coordinates: with width 4, index 9 gives x = 9 % 4 = 1 and y = 9 / 4
		// = 2.
		int x = index % this._width;
		int y = (int)Mathf.Floor((float)(index / this._width));
		return new Vector2(x, y);
	}
	
	public UIStateToggleBtn getPiece(int x, int y)
	{
		if (x >= this._width || y >= this._height || x < 0 || y < 0) 
		{
			return null;
		}
		int index = y * this._width + x;
		// This guards against a list holding fewer pieces than width times height.
		if (index > this._board.Count - 1)
		{
			return null;
		}
		return this._board[index];
	}
	
	public bool piecesAreAdjacent(UIStateToggleBtn p1, UIStateToggleBtn p2)
	{
		if (p1 == p2) 
		{
			return false;
		}
		Vector2 coords1 = getCoords(p1);
		Vector2 coords2 = getCoords(p2);
		// Only orthogonal neighbours count: same column one row apart, or same row one column
		// apart. Diagonals return false.
		return ((coords1.x == coords2.x && Mathf.Abs(coords1.y - coords2.y) == 1) ||  (coords1.y == coords2.y && Mathf.Abs(coords1.x - coords2.x) == 1)); 
	}	
	
	/** Disable the boxes, essentially with a remove input delegate, and any other settings. */
	public virtual void disablePieces()
	{

	}

	
	public virtual void removePieces()
	{
		this.disablePieces();
		if (this._board != null) 
		{
			foreach(UIStateToggleBtn piece in this._board)
			{
				if (piece != null) {
					GameObject.Destroy(piece.gameObject);
				}
			}
		}
		// removePieces leaves an empty list, and only Dispose sets the list to null.
		this._board = new List<UIStateToggleBtn>();
	}
	
	public virtual void Dispose()
	{
		removePieces();
		this._board = null;
		this._pieceAsset = null;
	}
}
