/*
 * Runs the treasure hunt. Setting metalDetectorModeOn to true shows the detector UI, starts the
 * search sound and hides the treasure at a random floor cell. Repeated calls to
 * checkTreasureDistance compare the character's distance to that spot, set the UI frame and switch
 * sounds, and they reveal the treasure once the character is close. removeTreasure ends the hunt.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class MetalDetectorManager
{
	private static MetalDetectorManager _instance;
	private bool _metalDetectorModeOn;
	public MetalDetectorUI metalDetectorUI;
	public Character currentCharacter;
	private GameObject revealingTreasure;
	/// <summary>
	/// The distance from the previous check; sounds change only when a band boundary is crossed
	/// inward.
	/// </summary>
	private float _lastClosestDistance;
	private Vector3 position;
	
	private SoundFXManager soundFXManager;
	
	
	private Grid m_grid;
	
	private Transform _parent;
	protected Transform parent
	{
		get
		{
			if (_parent == null)
			{
				_parent = GameObject.Find("House Architecture/Items").transform;
			}
			return _parent;
		}
	}
	
	public static MetalDetectorManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MetalDetectorManager();
				_instance.metalDetectorModeOn = false;
			}			
			return _instance;
		}
	}
	
	public MetalDetectorManager()
	{
		metalDetectorModeOn = false;
		soundFXManager = GameObject.Find("SoundFXManager").GetComponent<SoundFXManager>();
		m_grid = GameObject.Find("House Architecture").GetComponent<Grid>();
	}
	
	public static void dispose()
	{		
		_instance = null;
	}
	
	public void reset()
	{
		_parent = null;
		_metalDetectorModeOn = false;
		currentCharacter = null;
	}
	
	/// <summary>
	/// Returns at once after a reveal. Distance bands: up to 113 reveals and shows frame 4, up to
	/// 225 frame 3, up to 375 frame 2, up to 750 frame 1, otherwise frame 0. A step from 800 to 700
	/// switches to the closer sound, but a single step from 800 to 300 shows frame 2 with no sound
	/// change.
	/// </summary>
	public void checkTreasureDistance()
	{
		if (revealingTreasure) return;
		
		AFCharacter graphics = currentCharacter.Source;
		float dist = calculateDistance(graphics.transform.position, position);
		int frame = 0;
		if (dist <= 113f)
		{
			revealTreasure();
			frame = 4;
		}
		else if (dist <= 225f)
		{
			frame = 3;
			if(_lastClosestDistance > 225f)
			{
				changeSound("bravebex_sfx_MetalDetectorClosest");
			}
			
			
		}
		else if (dist <= 375f)
		{
			frame = 2;
		}
		else if (dist <= 750f)
		{
			frame = 1;
			
			if(_lastClosestDistance > 750f)
			{
				changeSound("bravebex_sfx_MetalDetectorCloser");	
			}
			
			
		}
		
		_lastClosestDistance = dist;
		metalDetectorUI.gotoAndStop(frame);
	}
	
	/// <summary>
	/// Stops all three detector loops first, so at most one plays; a null or empty name only
	/// silences.
	/// </summary>
	private void changeSound(String sound)
	{
		soundFXManager.stopSound("bravebex_sfx_MetalDetector");
		soundFXManager.stopSound("bravebex_sfx_MetalDetectorCloser");
		soundFXManager.stopSound("bravebex_sfx_MetalDetectorClosest");
		if(sound != null && sound != String.Empty)
		{
			soundFXManager.PlaySound(sound,true);
		}
	}
	
	/// <summary>
	/// Uses only x and z, so height differences don't count toward the distance.
	/// </summary>
	private float calculateDistance(Vector3 pointOne, Vector3 pointTwo)
	{
		float distance = Mathf.Sqrt(Mathf.Pow(pointTwo.x-pointOne.x,2) + Mathf.Pow(pointTwo.z - pointOne.z,2));
		return distance;
	}
	
	public void giveHint()
	{
	}
	
	//Treasure Chest positioning
	private void revealTreasure()
	{
		if(revealingTreasure) return;

 		// Placed at the hidden position under House Architecture/Items and registered with the
 		// grid so it occupies its cell.
 		GameObject treasure = Resources.Load("GameItems/" + "AFItem_Outdoor_Buried_Treasure", typeof(GameObject)) as GameObject;
		
		revealingTreasure = GameObject.Instantiate(treasure, position, Quaternion.identity) as GameObject;
		revealingTreasure.name = treasure.name;
		revealingTreasure.transform.parent = parent;
		
		m_grid.AddObject(revealingTreasure);
	}
	
	/// <summary>
	/// Works on the object made by revealTreasure, so it belongs after a reveal.
	/// </summary>
	public void removeTreasure()
	{
		metalDetectorUI.gotoAndStop(0);
		m_grid.RemoveItemFromGrid(revealingTreasure);
		UnityEngine.Object.Destroy(revealingTreasure);
		
		TimedAction action = TimedActionManager.instance.getAction(TimedActionType.ACTIVATE_TREASURE);
		action.update();
		
		changeSound(null);
		UnityEngine.Object.Destroy(metalDetectorUI.gameObject);
		_metalDetectorModeOn = false;
	}


	public bool metalDetectorModeOn
	{
		get
		{
			return _metalDetectorModeOn;
		}
		set
		{
				// Acts only on a real change, though the backing field is assigned either way.
				if(_metalDetectorModeOn != value)
				{
					if(value)
					{
						GameObject metalDetectorUIPrefab = Resources.Load("Gui/MetalDetectorUI", typeof(GameObject)) as GameObject;
						metalDetectorUIPrefab = GameObject.Instantiate(metalDetectorUIPrefab) as GameObject;
						metalDetectorUIPrefab.transform.parent = GameObject.Find("House GUI/EZGui Camera/Screen Placement/HUD/ToolBarPanel").transform;
						metalDetectorUIPrefab.transform.localPosition = new Vector3(0,0,0);

						metalDetectorUI = metalDetectorUIPrefab.GetComponent<MetalDetectorUI>();
						metalDetectorUI.gotoAndStop(0);
						
						changeSound("bravebex_sfx_MetalDetector");
						
						// Candidate cells have floor type 2, no walls and no contents, with both
						// indices between 9 and 66. When none match, the previous position is
						// kept, which is the origin before any hunt.
						Cell[] cells = m_grid.GetCells(delegate(Cell a)
						{
							return ((a.floorType == 2) && (!a.walls.HasAny()) && (a.empty) && ((a.i > 8) && (a.i < 67)) && ((a.j > 8) && (a.j < 67)));
						});
						if(cells.Length >0)
						{
							Cell randomCell = cells[UnityEngine.Random.Range(0,cells.Length)];
						
							position = new Vector3(randomCell.x, 0, randomCell.y);
						}
					}
					else
					{
						changeSound(null);
						if(metalDetectorUI != null)
						{
							UnityEngine.Object.Destroy(metalDetectorUI.gameObject);
						}
					}
				}
				
				_metalDetectorModeOn = value;
		}
	}
}
