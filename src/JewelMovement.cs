/*
 * Holds one queued piece animation: a linear move from postion to destination over duration
 * seconds from startTime, with an optional callback that JewelryMinigame.Update runs when the move
 * finishes.
 */
using static BraveBexUtils;
using UnityEngine;

public class JewelMovement
{
    public JewelPiece piece;
    public float duration;
    public float startTime;
    public Vector3 postion;
    public Vector3 destination;
    public Action callback;

    public JewelMovement(JewelPiece piece, float duration, float startTime, Vector3 postion, Vector3 destination, Action callback)
    {
        this.piece = piece;
        this.duration = duration;
        this.startTime = startTime;
        this.postion = postion;
        this.destination = destination;
        this.callback = callback;
    }
}
