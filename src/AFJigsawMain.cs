/*
 * Loads jigsaw piece prefabs from Resources by identifier, caching only the most recent one, and
 * finds single pieces among its children by name.
 */
using System;
using UnityEngine;

public class AFJigsawMain : MonoBehaviour
{
	public Material linesHorizontal;
	public Material linesVertical;
	public Material sampleImage;
	public Material scatteredPieces;
	
	public Material pieceBase;
	
	private String currentPiecesName;
	private Transform currentPieces;
	
	public int layerMask = 31;

	void Start () 
	{
		
	}
	
	public Transform GetBase(String ident)
	{
		// Loads only when the identifier changes; a failed load returns null.
		if (ident != currentPiecesName) {
			if (currentPieces != null) {
				currentPieces = null;
				currentPiecesName = String.Empty;
			}
			GameObject go = Resources.Load( "AFJigsawPieces/" + ident, typeof(GameObject) ) as GameObject;
			if (go != null) {
				currentPieces = go.transform;
				currentPiecesName = ident;
			}
		}
		return currentPieces;
	}
	
	public Transform GetPiece(String ident, String piece)
	{
		Transform retVal = GetBase (ident);
		if (retVal != null) {
			// The child name is ident followed by the upper-cased piece, so "A" with "b3" finds
			// "AB3".
			return retVal.FindChild( ident + piece.ToUpper() );
		}
		return null;
	}
	
}
