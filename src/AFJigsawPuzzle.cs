/*
 * The jigsaw puzzle that ArtJigsawPuzzle builds on. Restart() asks for a new puzzle, which the next
 * Update builds below this object: a "puzzlePlane" showing the picture faintly where the pieces go,
 * the lines between the places over it, and size.x columns by size.y rows of pieces cut from image,
 * scattered beside the board. The pieces are the piece set "<columns>x<rows>" of the "AFJigsawMain"
 * object (the piece "a1" is the top-left one, "b1" the one right of it) and take its materials.
 * In PLAY mode a finger put down on a loose piece picks it up (ActivatePiece), dragging moves it and
 * lifting the finger drops it: within placePrecision of its own place it snaps there for good
 * (PiecePlaced), else it stays where it was dropped (DeactivatePiece). When the last piece is placed
 * the puzzle is SOLVED and PuzzleSolved gets the number of drops and the seconds since it started.
 * The finger comes from the FingerGestures events and is picked through cameraToUse (Camera.main
 * when none is set) against the pieces' colliders on the AFJigsawMain layer.
 */
using System.Collections.Generic;
using UnityEngine;

public enum JigsawMode
{
	PLAY,
	SOLVED
}

public class AFJigsawPuzzle : MonoBehaviour
{
	// Depths below this object: the board at 0, placed pieces over it, loose ones over those, the held one on top.
	private const float PLACED_Z = -1f;
	private const float LOOSE_Z = -2f;
	private const float HELD_Z = -3f;

	public JigsawMode puzzleMode = JigsawMode.PLAY;
	public Camera cameraToUse;
	// columns, rows
	public Vector2 size = new Vector2(3, 4);
	public Texture image;
	// the finished picture's size, centred on this object
	public Vector2 boardSize = new Vector2(240, 320);
	// where loose pieces are scattered, below this object
	public Rect scatterArea = new Rect(150, -160, 240, 320);
	// how near its place a dropped piece must be to snap there
	public float placePrecision = 15f;

	private AFJigsawMain _main;
	private bool _restart;
	private List<GameObject> _boardParts = new List<GameObject>();
	private List<GameObject> _pieces = new List<GameObject>();
	private List<GameObject> _loosePieces = new List<GameObject>();
	private Dictionary<GameObject, Vector3> _places = new Dictionary<GameObject, Vector3>();
	private GameObject _heldPiece;
	private Vector3 _grabOffset;
	private int _moves;
	private float _startTime;

	/// Builds a new puzzle on the next Update.
	public void Restart()
	{
		_restart = true;
	}

	protected void Update()
	{
		if (_restart)
		{
			_restart = false;
			BuildPuzzle();
		}
	}

	private void OnEnable()
	{
		FingerGestures.OnFingerDown += FingerDown;
		FingerGestures.OnDragMove += DragMove;
		FingerGestures.OnFingerUp += FingerUp;
	}

	private void OnDisable()
	{
		FingerGestures.OnFingerDown -= FingerDown;
		FingerGestures.OnDragMove -= DragMove;
		FingerGestures.OnFingerUp -= FingerUp;
	}

	/// called when a new puzzle has been built
	protected virtual void PuzzleStart()
	{
	}

	/// called when a piece is picked up
	protected virtual void ActivatePiece(GameObject piece)
	{
	}

	/// called when a piece is dropped away from its place
	protected virtual void DeactivatePiece(GameObject piece)
	{
	}

	/// called when a piece is dropped on its place
	protected virtual void PiecePlaced(GameObject piece)
	{
	}

	/// called when the last piece is placed
	protected virtual void PuzzleSolved(int moves, float time)
	{
	}

	/// lets a subclass scatter a new piece itself: return the piece, or null to have it put at a random spot of scatterArea
	protected virtual GameObject ScatterPiece(GameObject piece)
	{
		return null;
	}

	private void BuildPuzzle()
	{
		_main = GameObject.Find("AFJigsawMain").GetComponent<AFJigsawMain>();
		foreach (GameObject part in _boardParts)
		{
			Destroy(part);
		}
		foreach (GameObject piece in _pieces)
		{
			Destroy(piece);
		}
		_boardParts.Clear();
		_pieces.Clear();
		_loosePieces.Clear();
		_places.Clear();
		_heldPiece = null;

		int columns = (int)size.x;
		int rows = (int)size.y;
		float pieceWidth = boardSize.x / columns;
		float pieceHeight = boardSize.y / rows;

		GameObject plane = MakeBoardPart("puzzlePlane", _main.sampleImage, 0f);
		plane.renderer.material.mainTexture = image;
		MakeBoardPart("linesHorizontal", _main.linesHorizontal, -0.5f).renderer.material.SetTextureScale("_MainTex", new Vector2(1, rows));
		MakeBoardPart("linesVertical", _main.linesVertical, -0.5f).renderer.material.SetTextureScale("_MainTex", new Vector2(columns, 1));

		string ident = columns + "x" + rows;
		for (int row = 0; row < rows; row++)
		{
			for (int column = 0; column < columns; column++)
			{
				string pieceName = ((char)('a' + column)).ToString() + (row + 1);
				Transform source = _main.GetPiece(ident, pieceName);
				if (source == null)
				{
					Debug.LogError("No jigsaw piece " + pieceName + " in the piece set AFJigsawPieces/" + ident);
					return;
				}
				GameObject piece = (GameObject)Instantiate(source.gameObject);
				piece.name = source.name;
				piece.layer = _main.layerMask;
				piece.transform.parent = transform;
				piece.transform.localScale = new Vector3(pieceWidth, pieceHeight, 1);

				Material material = new Material(_main.scatteredPieces);
				material.mainTexture = image;
				material.SetTextureScale("_MainTex", new Vector2(1f / columns, 1f / rows));
				material.SetTextureOffset("_MainTex", new Vector2((float)column / columns, (float)(rows - 1 - row) / rows));
				piece.renderer.material = material;

				_places[piece] = new Vector3(-boardSize.x / 2 + (column + 0.5f) * pieceWidth, boardSize.y / 2 - (row + 0.5f) * pieceHeight, PLACED_Z);
				_pieces.Add(piece);
				_loosePieces.Add(piece);

				if (ScatterPiece(piece) == null)
				{
					piece.transform.localPosition = new Vector3(scatterArea.x + Random.value * scatterArea.width, scatterArea.y + Random.value * scatterArea.height, LOOSE_Z);
				}
			}
		}

		puzzleMode = JigsawMode.PLAY;
		_moves = 0;
		_startTime = Time.time;
		PuzzleStart();
	}

	private GameObject MakeBoardPart(string partName, Material source, float z)
	{
		GameObject part = GameObject.CreatePrimitive(PrimitiveType.Quad);
		part.name = partName;
		part.layer = _main.layerMask;
		part.transform.parent = transform;
		part.transform.localPosition = new Vector3(0, 0, z);
		part.transform.localScale = new Vector3(boardSize.x, boardSize.y, 1);
		part.renderer.material = new Material(source);
		_boardParts.Add(part);
		return part;
	}

	private void FingerDown(int fingerIndex, Vector2 fingerPos)
	{
		if (puzzleMode != JigsawMode.PLAY || _heldPiece != null)
		{
			return;
		}
		GameObject piece = LoosePieceAt(fingerPos);
		if (piece == null)
		{
			return;
		}
		_heldPiece = piece;
		_grabOffset = piece.transform.localPosition - BoardPointAt(fingerPos);
		_grabOffset.z = 0;
		MoveHeldPiece(fingerPos);
		ActivatePiece(piece);
	}

	private void DragMove(Vector2 fingerPos, Vector2 delta)
	{
		if (_heldPiece != null)
		{
			MoveHeldPiece(fingerPos);
		}
	}

	private void FingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (_heldPiece == null)
		{
			return;
		}
		MoveHeldPiece(fingerPos);
		GameObject piece = _heldPiece;
		_heldPiece = null;
		_moves++;

		Vector3 place = _places[piece];
		Vector3 at = piece.transform.localPosition;
		float dx = at.x - place.x;
		float dy = at.y - place.y;
		if (dx * dx + dy * dy <= placePrecision * placePrecision)
		{
			piece.transform.localPosition = place;
			_loosePieces.Remove(piece);
			Material material = new Material(_main.pieceBase);
			Material scattered = piece.renderer.material;
			material.mainTexture = scattered.mainTexture;
			material.SetTextureScale("_MainTex", scattered.GetTextureScale("_MainTex"));
			material.SetTextureOffset("_MainTex", scattered.GetTextureOffset("_MainTex"));
			piece.renderer.material = material;
			PiecePlaced(piece);
			if (_loosePieces.Count == 0)
			{
				puzzleMode = JigsawMode.SOLVED;
				PuzzleSolved(_moves, Time.time - _startTime);
			}
		}
		else
		{
			piece.transform.localPosition = new Vector3(at.x, at.y, LOOSE_Z);
			DeactivatePiece(piece);
		}
	}

	private void MoveHeldPiece(Vector2 fingerPos)
	{
		Vector3 point = BoardPointAt(fingerPos) + _grabOffset;
		_heldPiece.transform.localPosition = new Vector3(point.x, point.y, HELD_Z);
	}

	private Camera PointerCamera
	{
		get
		{
			return cameraToUse != null ? cameraToUse : Camera.main;
		}
	}

	// The nearest loose piece under the finger.
	private GameObject LoosePieceAt(Vector2 fingerPos)
	{
		Ray ray = PointerCamera.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0));
		foreach (RaycastHit hit in Physics.RaycastAll(ray, Mathf.Infinity, 1 << _main.layerMask))
		{
			if (_loosePieces.Contains(hit.transform.gameObject))
			{
				return hit.transform.gameObject;
			}
		}
		return null;
	}

	// Where the finger is over the board's plane, below this object.
	private Vector3 BoardPointAt(Vector2 fingerPos)
	{
		Ray ray = PointerCamera.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0));
		Plane board = new Plane(transform.forward, transform.position);
		float distance;
		board.Raycast(ray, out distance);
		return transform.InverseTransformPoint(ray.GetPoint(distance));
	}
}
