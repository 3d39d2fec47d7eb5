/*
 * Looks at a piece and its four orthogonal neighbours to detect and break a three-in-a-line
 * centred on it. The constructor reads the neighbours through the board's coordinate lookups.
 * hasMatch compares jewel kinds, and breakMatch recolours the centre to a kind that none of its
 * neighbours has. JewelBoard uses it once per piece when a board is created.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JewelGroup
/// </summary>
public class JewelGroup
{
    private JewelPiece _center;
    private JewelPiece _right;
    private JewelPiece _left;
    private JewelPiece _up;
    private JewelPiece _down;

    public JewelGroup(JewelPiece center, JewelBoard board)
    {
        _center = center;
        Vector2 coords = board.getCoords(_center);
        _right = board.getPiece((int)coords.x + 1, (int)coords.y) as JewelPiece;
        _left = board.getPiece((int)coords.x - 1, (int)coords.y) as JewelPiece;
        _up = board.getPiece((int)coords.x, (int)coords.y - 1) as JewelPiece;
        _down = board.getPiece((int)coords.x, (int)coords.y + 1) as JewelPiece;
    }

    public bool hasMatch()
    {
        // Both neighbours in a line must be present; a missing neighbour rules out that line.
        if (_right && _left && sameState(_right, _center) && sameState(_left, _center))
        {
            return true;
        }
        if (_up && _down && sameState(_up, _center) && sameState(_down, _center))
        {
            return true;
        }
		
        return false;
    }
	
    public void breakMatch()
    {
        if (hasMatch())
        {
            List<int> states = new List<int>();
            addState(_right, states);
            addState(_left, states);
            addState(_up, states);
            addState(_down, states);
			
            // There are kinds 1 to 5, and with at most four neighbour kinds at least one is left,
            // so validStates is never empty.
            List<int> refStates = new List<int>{1, 2, 3, 4, 5};
            List<int> validStates = new List<int>();
            foreach (int state in refStates)
            {
                if (states.IndexOf(state) == -1)
                {
                    validStates.Add(state);
                }
            }
			
            // Random.Range with ints excludes the upper bound. Kind k becomes toggle state (k - 1)
            // × 2; for example, neighbours of kinds 2 and 3 leave 1, 4 and 5, and picking 4 sets
            // state 6.
            int stateNum = validStates[ Random.Range(0, validStates.Count) ];
            _center.SetToggleState((stateNum -1) * 2);
        }
    }

    private bool sameState(JewelPiece p1, JewelPiece p2)
    {
        // Compares jewel kinds, so toggle states 2 and 3 count as the same.
        return (p1.state == p2.state);
    }
	
    private void addState(JewelPiece piece, List<int> array)
    {
        // A missing neighbour adds nothing, and duplicate kinds are added once.
        if (!piece)
        {
            return;
        }
        int state = piece.state;
        if (array.IndexOf(state) == -1)
        {
            array.Add(state);
        }
    }
}
