using UnityEngine;
using static BraveBexUtils;
using System.Collections.Generic;
/// <summary>
/// 
/// Description: This Minigame takes the AFJigsawPuzzle, modifies it to enable it to work in the Tablet, and uses known graphics
/// to construct the puzzle..
/// </summary>
public class ArtJigsawPuzzle : AFJigsawPuzzle
{

	// ugly camera hack
	// remove all MainCamera tags except EZGUI camera
	// puzzle won't work fully without EZGui camera being set as MainCamera
	private float _LightUp;
    private float _Color;
    private List<string> camstoreset = new List<string>();

	protected GameObject afjigsawmain;
	
	//caller will pass in callback
	public Func<bool> GameWonCallback;
	private SoundFXManager soundFXManager;
	
	private bool _solved;
	public bool solved{get{return _solved;}}
	int _moves;
	public int moves{get{return _moves;}}
	float _time;
	public float time{get{return _time;}}
	
	
	/// Start this instance.
	private void Start ()
	{
		//make sure its now in piece-selection mode
		puzzleMode = JigsawMode.PLAY;
		//hack alert!
		//we need to cease another main camera from interfering with user input
		//so we assume EZGUI's camera is the most important one, and we set 
		//it to be the default MainCamera
		//all others will be reset to being main cameras when this object is destroyed
		SetEZGUIAsMainCamera();
		//create AFJigsawMain, initialize it, etc.
		afjigsawmain = (GameObject)Instantiate(Resources.Load("AFJigsawMain"));
		afjigsawmain.name = "AFJigsawMain";
		AFJigsawMain jigsawMain = (AFJigsawMain)afjigsawmain.GetComponent("AFJigsawMain");	
		jigsawMain.layerMask=LayerMask.NameToLayer("GUI");

        if (soundFXManager == null)
        {
            soundFXManager = GameObject.Find("SoundFXManager").GetComponent<SoundFXManager>();
        }	
	}
	
	private void SetEZGUIAsMainCamera()
	{
		//find all cameras
		Camera[] cams = Camera.allCameras;

		//loop through all cams
		foreach (Camera c in cams)
		{
			//if this camera is EZGui's, make sure its the Main Camera
			if(c.name == "EZGui Camera")
			{
				c.tag = "MainCamera";
				cameraToUse = c;
			}
			//else remove its tag (keep track of its current name
			//so we can revert the tag in this object's destructor)
			else if(c.tag == "MainCamera")
			{
				c.tag = "Untagged";
				camstoreset.Add(c.name);
			}
		}
	}
	
	private void ResetMainCameras()
	{
		//find all cameras
		Camera[] cams = Camera.allCameras;

		//loop through all cams
		foreach (Camera c in cams)
		{
			//if this camera is EZGui's, remove its main-camera tag
			if(c.name == "EZGui Camera")
			{
				c.tag = "Untagged";
			}
			//else, if this camera's name is contained in the store list,
			//then it was one we had defaulted at first, so ensure it gets
			//re-added as a main camera.
			else if(camstoreset.Contains(c.name))
			{
				c.tag = "MainCamera";
			}
		}
		
		camstoreset.Clear();
	}	

	/// Raises the destroy event.
	private void OnDestroy ()
	{
		//make sure we reset the cams to what they were when we're done
		ResetMainCameras();
		Destroy(afjigsawmain);
	}
	
	/// Update this instance.
	private void Update ()
	{
		base.Update();
	}
	
	/// Sets the layers in children.
	/// <returns>
	/// The layers in children.
	/// </returns>
	/// <param name='go'>
	/// UnityEngine.GameObject
	/// </param>
	/// <param name='newlayer'>
	/// System.Int32
	/// </param>
	// Bulk assigns the specified layer to all children object.
	public void SetLayersInChildren(GameObject go, int newlayer)
	{
		// Check if this is the puzzlePlane, do a one time small pull forward as a nudge.
		if (go.name == "puzzlePlane")
		{
			go.transform.Translate(new Vector3(0,0,3.0f));
		}
			
		go.layer = newlayer;
		foreach (Transform child in go.transform)
		{
			SetLayersInChildren(child.gameObject, newlayer);
		}
	}

	/// <summary>
	/// Sets the difficulty.
	/// 
	/// Sets the puzzle size based on the difficulty level
	/// </summary>
	/// <param name='difficulty'>
	/// Difficulty: (int) current implementation is 1,2,3
	/// </param>
	public void SetDifficulty (int difficulty)
	{
		switch(difficulty)
		{
		case 1:
			size = new Vector2(3, 4);			
			break;
		case 2:
			size = new Vector2(4, 5);
			break;
		case 3:
			size = new Vector2(5, 6);
			break;												
		}
	}
	
	/// <summary>
	/// Disable as a minigame.
	/// 
	/// Puts the puzzle back into play mode when quitting out of minigame.
	/// </summary>
	public void Disable ()
	{
		puzzleMode = JigsawMode.PLAY;
	}	
	
	
	/// Sets the new image.
	public void SetNewImage()
	{
		//  Randomizes which picture is selected from the group.
		int randomnumber = (int)(Random.value*11f);
		string textureName = string.Empty;
		switch (randomnumber)
		{
			case 0:
				textureName = "puzzle_painting_AmericanGothic";
				break;
			case 1:
				textureName = "puzzle_painting_Birth_Venus";
				break;
			case 2:
				textureName = "puzzle_painting_ChristinasWorld";
				break;
			case 3:
				textureName = "puzzle_painting_Lady_ofShallot";
				break;
			case 4:
				textureName = "puzzle_painting_MonaLisa";
				break;
			case 5:
				textureName = "puzzle_painting_Scream";
				break;	
			case 6:
				textureName = "puzzle_painting_SelfPortrait_VanGogh";
				break;					
			case 7:
				textureName = "puzzle_painting_Son_of_Man";
				break;	
			case 8:
				textureName = "puzzle_painting_Sunflowers";
				break;
			case 9:
				textureName = "puzzle_painting_Warhol";
				break;	
			default:
				textureName = "puzzle_painting_whistlersMother";
				break;
		}
		
    	Texture tex2D = Resources.Load("Textures/" + textureName, typeof(Texture)) as Texture;
    	if(tex2D != null) 
		{
			image = tex2D;
		}
	}
	
	/// called when AFJigsawMain.Puzzlestart() is called
	protected override void PuzzleStart()
	{
		SetLayersInChildren(this.gameObject, LayerMask.NameToLayer("GUI"));
		
		_solved = false;
	}
	
	/// called when a piece is selected
	protected override void ActivatePiece(GameObject piece)
	{
		piece.renderer.material.color = new Color(1f, 1f, 1f);
		this.soundFXManager.PlaySound("jigsaw_Pickup");
	}
	
	/// called when a piece is deselected
	protected override void DeactivatePiece(GameObject piece)
	{
        piece.renderer.material.color = new Color(0.8f, 0.8f, 0.8f);
		this.soundFXManager.PlaySound("jigsaw_Placewrong");
	}
	
	/// called when a piece is placed
	protected override void PiecePlaced(GameObject piece)
	{
		piece.renderer.material.color = new Color(1f, 1f, 1f);
		this.soundFXManager.stopSound("jigsaw_Placewrong");
		this.soundFXManager.PlaySound("jigsaw_Placecorrect");
	}
	
	/// called when the puzzle is solved
	/// <param name='moves'>
	/// how many moves the player made before solving the puzzle
	/// </param>
	/// <param name='time'>
	/// time that the player took to solve the puzzle
	/// </param>
	protected override void PuzzleSolved(int moves, float time)
	{
		_solved = true;
		_moves = moves;
		_time = time;
		GameWonCallback();
	}
	
	/// not used
	protected override GameObject ScatterPiece(GameObject piece)
	{
		return null;
	}
}
