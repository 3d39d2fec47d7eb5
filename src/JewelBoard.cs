/*
 * Implements a match-three jewel board on top of Board, whose pieces are toggle buttons whose
 * toggle states stand for five jewel kinds. A press selects a piece, and a second press on a
 * neighbour or a drag from the selected piece swaps the two in the _board list and animates them
 * through JewelryMinigame's movement queue. When the swap animation ends, rows and columns are
 * scanned for runs of three or more. With none the swap is reversed; otherwise the runs are marked
 * matched and reported to the game, which calls dropColumns to shift pieces down and spawn new
 * ones. _swapLock is held from a swap until the board settles, blocking new swaps and letting the
 * game advance movements.
 */
using System.Collections.Generic;
using static BraveBexUtils;
using UnityEngine;

/// <summary>
/// Direction codes returned by computeDirection, in clockwise quarter turns starting from right.
/// </summary>
public class DragDirections
{
    public const int RIGHT = 0;
    public const int DOWN = 1;
    public const int LEFT = 2;
    public const int UP = 3;
}

/// <summary>
/// JewelBoard
/// </summary>
public class JewelBoard : Board
{
    /// <summary>
    /// Seconds per swap or drop animation; moves started in one frame share Time.time and so end in
    /// the same Update pass.
    /// </summary>
    private const float PIECE_SWAP_DURATION = 0.3f;
    private const float PIECE_DROP_DURATION = 0.3f;

    private JewelPiece _selectedPiece;
    private JewelPiece _adjacentPiece;

    /// <summary>
    /// True from the start of a swap until a reversal finishes or drops settle with no further
    /// match; while it is set, presses and drags start no swap.
    /// </summary>
    private bool _swapLock = false;
    /// <summary>
    /// Counts outstanding new-piece drop animations from dropColumns; onDropComplete decrements it
    /// and acts at zero.
    /// </summary>
    private int _dropCount = 0;
    /// <summary>
    /// Tracks whether the pointer is held, so DRAG events only swap during a press.
    /// </summary>
    private bool _mouseDown = false;
    private JewelryMinigame _game;

    public JewelBoard(GameObject pieceAsset, JewelryMinigame game) : base(pieceAsset)
    {
        _game = game;
    }

    public override void createBoard(Vector2 topLeft, int width, int height, float spacing)
    {
        base.createBoard(topLeft, width, height, spacing);

        foreach (UIStateToggleBtn piece in _board)
        {
            // Multiplying by 2 keeps toggle states even; JewelPiece.state maps 0, 2, 4, 6 and 8 to
            // kinds 1 to 5.
            int state = ((int)Mathf.Floor(Random.value * 5f)) * 2;
            piece.SetToggleState(state);
            piece.SetInputDelegate(onInput);
        }

        // Breaks runs of three left by the random fill before play starts, by recolouring centre
        // pieces through JewelGroup.
        removeMatches();
        _swapLock = false;
    }

    public override UIStateToggleBtn createPiece(float x, float y)
    {
        UIStateToggleBtn piece = base.createPiece(x, y);
		
        int state = ((int)Mathf.Floor(Random.value * 5f)) * 2;
        piece.SetToggleState(state);
        piece.SetInputDelegate(onInput);
        // New pieces are parented to the game panel so they move and scale with it.
        piece.transform.parent = _game.transform;
		
        return piece;
    }
	
    private void removeMatches()
    {
        JewelGroup group;
		
        foreach (UIStateToggleBtn piece in _board)
        {
            // Each piece is checked as the centre of a plus-shaped group of its four neighbours.
            group = new JewelGroup(piece as JewelPiece, this);
            if (group.hasMatch())
            {
                group.breakMatch();
            }
        }
    }
	
    /// <summary>
    /// onInput
    /// </summary>
    /// <param name="ptr"></param>
    private void onInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            _mouseDown = true;
            if (!_swapLock)
            {
                _game.soundFXManager.PlaySound("jewelry_Click");
                // On a second press, a neighbour of the selected piece is swapped with it, and any
                // other piece becomes the new selection.
                if (_selectedPiece)
                {
                    JewelPiece adj = ptr.targetObj as JewelPiece;
                    if (piecesAreAdjacent(_selectedPiece, adj))
                    {
                        _adjacentPiece = adj;
                        // The lock is taken before the model swap and the animation, so further
                        // presses are ignored until the board settles.
                        _swapLock = true;
                        swapPieces(_selectedPiece, adj);
                        showPieceSwap(_selectedPiece, adj, onSwapComplete);
                    }
                    else
                    {
                        deselectPiece(_selectedPiece);
                        selectPiece(adj);
                    }
                }
                else
                {
                    selectPiece(ptr.targetObj as JewelPiece);
                }
            }
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            _mouseDown = false;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // A tap steps the toggle state down by one, wrapping 0 to 9.
            JewelPiece piece = ptr.targetObj as JewelPiece;
            if (piece.StateNum == 0)
            {
                piece.SetToggleState(9);
            }
            else
            {
                piece.SetToggleState(piece.StateNum - 1);
            }
            _mouseDown = false;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            if (!_mouseDown)
            {
                return;
            }
			
            if (_selectedPiece && !_swapLock)
            {
                // p1 is passed as the current point and p2 as the origin, matching
                // computeDirection's parameters.
                Vector3 p1 = ptr.devicePos;
                Vector3 p2 = ptr.origPos;
                Vector2 coords = getCoords(_selectedPiece);


                // The drag direction picks the neighbour on that side; for example, a result of 1
                // (DOWN) takes the piece one row lower, at (x, y + 1).
                if (computeDirection(p1, p2) == DragDirections.RIGHT)
                {
                    _adjacentPiece = getPiece((int)coords.x + 1, (int)coords.y) as JewelPiece;
                }
                else if (computeDirection(p1, p2) == DragDirections.DOWN)
                {
                    _adjacentPiece = getPiece((int)coords.x, (int)coords.y + 1) as JewelPiece;
                }
                else if (computeDirection(p1, p2) == DragDirections.LEFT)
                {
                    _adjacentPiece = getPiece((int)coords.x - 1, (int)coords.y) as JewelPiece;
                }
                else if (computeDirection(p1, p2) == DragDirections.UP)
                {
                    _adjacentPiece = getPiece((int)coords.x, (int)coords.y - 1) as JewelPiece;
                }

				
                // If there is no neighbour on that side, nothing is swapped.
                if (_adjacentPiece)
                {
                    _swapLock = true;
                    swapPieces(_selectedPiece, _adjacentPiece);
                    showPieceSwap(_selectedPiece, _adjacentPiece, onSwapComplete);
                }
                else
                {
                    _swapLock = false;
                }
            }
        }
    }
	
    private void selectPiece(JewelPiece piece)
    {
        _selectedPiece = piece;
        // The gray tint marks the selection, and deselectPiece restores white.
        piece.Color = Color.gray;
    }
	
    private void deselectPiece(JewelPiece piece)
    {
        // Only the current selection is cleared; passing another piece does nothing.
        if (piece == _selectedPiece)
        {
            piece.Color = Color.white;
            _selectedPiece = null;
        }
    }
	
    /// <summary>
    /// Swaps the pieces' entries in _board and their stored slot positions; transforms move only
    /// through queued movements.
    /// </summary>
    private void swapPieces(JewelPiece p1, JewelPiece p2)
    {
        int index1 = _board.IndexOf(p1);
        int index2 = _board.IndexOf(p2);

        JewelPiece temp = _board[index1] as JewelPiece;
        _board[index1] = _board[index2];
        _board[index2] = temp;
		
        Vector2 pos = p1.currentPosition;
        p1.currentPosition = p2.currentPosition;
        p2.currentPosition = pos;
    }
	
    private void showPieceSwap(JewelPiece p1, JewelPiece p2, Action callback)
    {
        _game.soundFXManager.PlaySound("jewelry_Swipe");

        // This is called after swapPieces, so each currentPosition is already the new slot; each
        // piece travels from the other's slot to its own, at z 1.
        Vector3 p1pos = new Vector3(p1.currentPosition.x, p1.currentPosition.y, 1);
        Vector3 p2pos = new Vector3(p2.currentPosition.x, p2.currentPosition.y, 1);

        _game.AddMovement(new JewelMovement(p1, PIECE_SWAP_DURATION, Time.time, p2pos, p1pos, null));
        // Only the second movement carries the callback, so it runs once when the pair finishes.
        _game.AddMovement(new JewelMovement(p2, PIECE_SWAP_DURATION, Time.time, p1pos, p2pos, callback));
    }
	
    private void onSwapComplete()
    {
        // The model already holds the swapped pieces, so the scan sees the board as it would be
        // after the swap.
        List<List<JewelPiece>> matches = findAllMatches();
		
        if (matches.Count > 0)  //check if for matches
        {
            handleMatches(matches);	//clear the matches and drop the other pieces down.
        }
        else
        {
            //swap back the pieces because there will be no match.
            swapPieces(_selectedPiece, _adjacentPiece);
            // The reversal ends in onSwapReversalComplete, which releases the lock; when there are
            // matches, the lock stays held through the drops instead.
            showPieceSwap(_selectedPiece, _adjacentPiece, onSwapReversalComplete);
        }
		
        // The selection is cleared in both cases, since the reversal has already received the
        // pieces.
        deselectPiece(_selectedPiece);
        _adjacentPiece = null;
    }
	
    private void onSwapReversalComplete()
    {
        _swapLock = false;
    }
	
    private void handleMatches(List<List<JewelPiece>> matches)
    {
        foreach (List<JewelPiece> match in matches)
        {
            foreach (JewelPiece match2 in match)
            {
                // A piece in both a horizontal and a vertical run is visited twice, and matched is
                // simply set again.
                match2.matched = true;
                showMatchedAnimation(match2);
            }
        }

        // The count is of runs, not pieces: an L of five pieces is two runs and scores 2.
        // registerMatches calls dropColumns straight away.
        _game.registerMatches(matches.Count);
    }
		
    private void onDropComplete()
    {
        // Only new-piece drops carry this callback, so the check below runs once after the last of
        // them lands.
        _dropCount--;
        if (_dropCount == 0)
        {
            // Fallen pieces may form new runs; these cascade through handleMatches and another
            // dropColumns while the lock is still held.
            List<List<JewelPiece>> matches = findAllMatches();
            if (matches.Count > 0)
            {
                handleMatches(matches);
            }
            else
            {
                _swapLock = false;
            }
        }
    }
	
    /// <summary>
    /// showMatchedAnimation
    /// </summary>
    private void showMatchedAnimation(JewelPiece piece)
    {
        removePieceView(piece);
    }
	
    private void removePieceView(JewelPiece piece)
    {
	
    }
	
    public override void removePieces()
    {
        // The selection is dropped before the base removes the pieces, so no removed piece stays
        // selected.
        _selectedPiece = null;
        base.removePieces();
    }
	
    private List<List<JewelPiece>> findAllMatches()
    {
        List<List<JewelPiece>> matches = new List<List<JewelPiece>>();
        findHorizontalMatches(matches);
        findVerticalMatches(matches);
        return matches;
    }
	
    private void findHorizontalMatches(List<List<JewelPiece>> matches)
    {
        List<JewelPiece> list = new List<JewelPiece>();
		
        // Scans each row left to right, growing a run while the raw toggle state repeats; a run of
        // three or more is kept when a different state breaks it or the row ends. For example, 2,
        // 2, 2, 4 keeps the first three when 4 arrives.
        for (int i = 0; i < _height; i++)
        {
            for (int j = 0; j < _width; j++)
            {
                UIStateToggleBtn cp = getPiece(j, i);
                if (list.Count == 0)
                {
                    list.Add(cp as JewelPiece);
                    continue;
                }
                UIStateToggleBtn lp = list[list.Count-1];
                if (cp.StateNum == lp.StateNum)
                {
                    list.Add(cp as JewelPiece);
                }
                else
                {
                    if (list.Count >= 3)
                    {
                        matches.Add(list);
                    }
                    list = new List<JewelPiece>();
                    list.Add(cp as JewelPiece);
                }
            }
			
            if (list.Count >= 3)
            {
                matches.Add(list);
            }
            // The run is reset at each row end so runs never wrap onto the next row.
            list = new List<JewelPiece>();
        }
    }
	
    private void findVerticalMatches(List<List<JewelPiece>> matches)
    {
        List<JewelPiece> list = new List<JewelPiece>();
		
        // The same scan runs per column, by increasing row index.
        for (int i = 0; i < _width; i++)
        {
            for (int j = 0; j < _height; j++)
            {
                UIStateToggleBtn cp = getPiece(i, j);
                if (list.Count == 0)
                {
                    list.Add(cp as JewelPiece);
                    continue;
                }
				
                UIStateToggleBtn lp = list[list.Count-1];
                if (cp.StateNum == lp.StateNum)
                {
                    list.Add(cp as JewelPiece);
                }
                else
                {
                    if (list.Count >= 3)
                    {
                        matches.Add(list);
                    }
					
                    list = new List<JewelPiece>();
                    list.Add(cp as JewelPiece);
                }
            }
			
            if (list.Count >= 3)
            {
                matches.Add(list);
            }
            list = new List<JewelPiece>();
        }
    }

    public void dropColumns()
    {
        _dropCount = 0;

        for (var c = _width - 1; c >= 0; c--)
        {
            int count = 0;
            JewelPiece sp;
            // Rows are scanned from the highest index up, and count is the number of matched
            // pieces seen so far; each unmatched piece above them slides down count rows. Example:
            // with rows 5 and 6 matched, row 4 moves to row 6 and row 0 to row 2.
            for (var r = _height - 1; r >= 0; r--)
            {
                JewelPiece p = getPiece(c, r) as JewelPiece;
                if (p.matched)
                {
                    count++;						
                }
                else if (count > 0)
                {
                    sp = getPiece(c, r + count) as JewelPiece;
                    // The target is read before swapPieces, while sp still holds the lower slot's
                    // position; after the swap the matched piece holds the vacated slot.
                    _game.AddMovement(new JewelMovement(p, PIECE_DROP_DURATION, 
                                                   Time.time, p.transform.position, 
                                                   new Vector3(sp.currentPosition.x, sp.currentPosition.y, 1), null));
                    swapPieces(p, sp);
                }
            }
			
            // After the scan the top count rows hold matched pieces. n = 1 fills row count - 1 and
            // n = count fills row 0, each new piece starting n spacings from _topLeft.y, so the
            // stack keeps its order while falling.
            for (int n = 1; n <= count; n++)
            {
                sp = getPiece(c, (-n)+count) as JewelPiece;
                int index = _board.IndexOf(sp);
                UIStateToggleBtn np = createPiece(sp.currentPosition.x, _topLeft.y + n * _spacing);
                (np as JewelPiece).currentPosition = sp.currentPosition;
                _board[index] = np;
                // Only these new-piece movements are counted and given onDropComplete.
                _dropCount++;
				//drop in new pieces and move into place.
                _game.AddMovement(new JewelMovement(np as JewelPiece, PIECE_DROP_DURATION, 
                                               Time.time, np.transform.position, 
                                               new Vector3(sp.currentPosition.x, sp.currentPosition.y, 1), onDropComplete));
                // The matched piece is destroyed once its _board slot belongs to the new piece.
                Object.Destroy(sp.gameObject);
            }
        }
    }

    /// <summary>
    /// Calculates the angle and direction from a p1 to a point given the points trajectory as p2. 
    /// </summary>
    /// <remarks>
    /// 0 = right, 1 =  down, 2 = left, 3 = up.
    /// </remarks>
    /// <param name='p1'>
    /// p1 Position
    /// </param>
    /// <param name='p2'>
    /// p2 Previous Position (trajectory)
    /// </param>
    private float computeDirection(Vector3 p1, Vector3 p2)
    {
        // Atan2 of (p2.y - p1.y, p1.x - p2.x): motion to the right gives 0, and motion toward
        // lower y gives π/2.
        float angle = Mathf.Atan2(p2.y - p1.y, p1.x - p2.x);
        // Converts the angle to quarter turns, adds 4 to make it positive before rounding, then
        // wraps. Right gives 4 % 4 = 0, π/2 gives 5 % 4 = 1 (DOWN), π gives 2 (LEFT) and -π/2
        // gives 3 (UP).
        return Mathf.Round((4 * angle / Mathf.PI / 2) + 4) % 4;
    }

    public override void disablePieces()
    {
        base.disablePieces();
        if (_board != null)
        {
            foreach (UIStateToggleBtn piece in _board)
            {
                // Removing onInput stops presses, taps and drags from reaching the board.
                piece.RemoveInputDelegate(onInput);
            }
        }
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public bool SwapLock
    {
        get
        {
            // Read by JewelryMinigame.Update, which animates queued movements only while this is
            // true.
            return _swapLock;
        }
    }
}
