/*
 * Extends the toggle button with match-three data: a matched flag, the slot position the piece
 * belongs to, and a jewel kind derived from its toggle state.
 */
using UnityEngine;

/// <summary>
/// JewelPiece
/// </summary>
public class JewelPiece : UIStateToggleBtn
{
    private bool _matched = false;
    private int _state;
    private Vector2 _currentPosition = Vector2.zero;

    public JewelPiece()
    {
    }

    public override void Start()
    {
        base.Start();
        // A position set before Start, as dropColumns does for new pieces, is kept; otherwise the
        // slot is taken from where the piece was placed.
        if (currentPosition == Vector2.zero)
        {
            _currentPosition = new Vector2(transform.position.x, transform.position.y);
        }
        _matched = false;
    }

    public Vector2 currentPosition
    {
        get
        {
            return this._currentPosition;
        }
        set
        {
            this._currentPosition = value;
        }
    }

    public bool matched
    {
        get
        {
            return this._matched;
        }
        set
        {
            this._matched = value;
        }
    }
	
    public int state
    {
        get
        {
            // Integer division pairs toggle states: 0 and 1 give kind 1, and 8 and 9 give kind 5.
            return (int)Mathf.Floor(base.StateNum / 2) + 1;
        }
    }
}
