/*
 * Builds a grid of number tiles on the base Board and tracks which tiles the player has tapped.
 * Each tap toggles a tile in or out of the selection and then raises SelectionChanged and
 * NumberTileTapped, and totalSelectedValue sums the selected numbers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FinanceBoard : Board
{
	public event BraveBexUtils.Action		SelectionChanged;
	public event BraveBexUtils.Action		NumberTileTapped;
	
	private FinanceMinigame				_game;
	private List<NumberTile>			_selectedTiles;
	
	public FinanceBoard (GameObject pieceAsset, FinanceMinigame game) : base(pieceAsset)
	{
		_game = game;
	}
	
	public override void createBoard (Vector2 topLeft, int width, int height, float spacing)
	{
		base.createBoard(topLeft, width, height, spacing);
		
		_selectedTiles = new List<NumberTile>();
		foreach (UIStateToggleBtn piece in _board) {
			piece.SetInputDelegate(onInput);
		}
	}
	
	public override UIStateToggleBtn createPiece (float x, float y)
	{
		// New tiles start blank, deselected and unable to take input until populateBoardNumbers
		// enables them.
		NumberTile tile = base.createPiece(x, y) as NumberTile;
		tile.SetToggleState(0);
		tile.Text = string.Empty;
		tile.SetInputDelegate(onInput);
		tile.controlIsEnabled = false;
		
		tile.transform.parent = _game.transform;
		
		return tile;
	}
	
	public void populateBoardNumbers (bool andEnableTiles = true)
	{
		foreach (NumberTile tile in _board) {
			// Random.value lies in [0, 1], so the truncated product is 0 to 8 and the result is 1
			// to 9. At 1.0 it gives 8.999999, which truncates to 8, so the value is 9.
			tile.NumberValue = 1 + (int)(UnityEngine.Random.value * 8.999999f);
			
			if (andEnableTiles) {
				tile.Hide(false);
				tile.controlIsEnabled = true;
			}
		}
	}
	
	public void clearBoardNumbers(bool andDisableTiles = true)
	{
		foreach (NumberTile tile in _board) {
			tile.Text = string.Empty;
			
			if (andDisableTiles) {
				// Disabled tiles stay visible.
				tile.Hide (false);
				tile.controlIsEnabled = false;
			}
		}
	}
	
	public void disableTiles()
	{
		foreach (NumberTile tile in _board) {
			tile.controlIsEnabled = false;
		}
	}
	
	private void onInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		NumberTile numberTile = ptr.targetObj as NumberTile;
		// Checks the component's enabled flag, which is separate from controlIsEnabled.
		if (numberTile == null || !numberTile.enabled) {
			return;
		}
		
		if (_selectedTiles.Contains(numberTile)) {
			deselectPiece(numberTile);
		} else {
			selectPiece(numberTile);
		}
		
		SelectionChanged();
		NumberTileTapped();
	}
	
	private void selectPiece(NumberTile tile)
	{
		_selectedTiles.Add(tile);
		tile.Select();
	}
	
	private void deselectPiece(NumberTile tile)
	{
		_selectedTiles.Remove(tile);
		tile.Deselect();
	}
	
	public void hideSelection (bool hide)
	{
		foreach (NumberTile tile in _selectedTiles) {
			tile.Hide(hide);
		}
	}
	
	public void clearSelection ()
	{
		// Iterates over a copy because deselectPiece removes entries from _selectedTiles.
		NumberTile[] tiles = _selectedTiles.ToArray();
		foreach (NumberTile tile in tiles) {
			deselectPiece(tile);
		}
		
		_selectedTiles.Clear();
		
		SelectionChanged();
	}
	
	/// <summary>
	/// A tile with no text counts as 0.
	/// </summary>
	public int totalSelectedValue {
		get {
			int total = 0;
			
			foreach(NumberTile tile in _selectedTiles) {
				total += tile.NumberValue;
			}
		
			return total;
		}
	}

	public override void disablePieces ()
	{
		base.disablePieces ();
		
		if (_board != null) {
			foreach (UIStateToggleBtn piece in _board) {
				piece.RemoveInputDelegate (onInput);
			}
		}
	}
	
	public override void Dispose()
	{
		// Input delegates are detached before the pieces are removed and the events and references
		// are dropped.
		disablePieces();
		removePieces();
		
		_selectedTiles = null;
		SelectionChanged = null;
		NumberTileTapped = null;
		_game = null;
		
		base.Dispose();
	}
}
