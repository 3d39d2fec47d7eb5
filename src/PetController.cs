using UnityEngine;

/// <summary>
/// This object holds references to the Pet objects and a base
/// Game Object.
/// </summary>
public class PetController {
	private static PetController _instance;

	private Pet _dog;
	private Pet _cat;

	private GameObject _fish;

	private GameObject _petBowl;

	// 2013.09.16 Don't know why this is needed other than
	// the start orient is overwritten to 0 after first purchase.
	private int fishStartOrient;

	//-------------V  there are two starting reference stuff that's been added to the xml files
	//					those references will be property of the PetController for now, although they
	//					will be edited by other classes as they need it.
	private Vector3 petStartRef = Vector3.zero;
	private Vector3 fishStartRef = Vector3.zero;
	
	public GameObject PetBowl{
		get { return _petBowl;}
	}
	
	//-------------V  I removed the Awake() function and put this stuff here instead to support creating a pet controller mid-game,
	//					which is why the instance field has to be public.
	public static PetController instance
	{
		get
		{
			if (_instance == null) 
			{
				_instance = new PetController();
			}

			return _instance;
		}
	}
	
	//-------------V  being able to set the _instance to null is needed because the destroy is lagging on restart.
	public void Dispose()
	{
		_instance	= null;
	}

	public bool HasPet()
	{
		return Dog != null || Cat != null;
	}

	// 2013.09.09
	// Added these get & set methods to easy reading.
	public Pet Dog
	{
		get
		{
			return _dog;
		}
		// 2013.09.23 - this is needed for Childproofing.
		// Used in Pet.cs for hideDog as well
		set
		{
			_dog = value;
		}
	}

	public Pet Cat
	{
		get
		{
			return _cat;
		}
		// 2013.09.23 - this is needed for Childproofing.
		// Used in Pet.cs for hideCat as well
		set
		{
			_cat = value;
		}
	}

	public GameObject Fish
	{
		get
		{
			return _fish;
		}
		set
		{
			_fish = value;
		}
	}

	// 2013.09.16
	// Creates the Fish GameObject.
	public GameObject CreateFish()
	{
		GameObject prefab = Resources.Load("GameItems/Fish_Aquarium", typeof(GameObject)) as GameObject;
		if (prefab)
		{
			Vector3 vector3 = GetFishStartReference();
			Quaternion rotation = GetFishStartRotation();

			_fish = Object.Instantiate(prefab, vector3, rotation) as GameObject;
			_fish.name = "fish";

			Grid grid = GameObject.Find("House Architecture").GetComponent<Grid>();
			
			_fish.transform.parent = grid.transform.Find("Items").transform;

			_fish.AddComponent(typeof(FootprintComponent));
			
			//-------------V  you always want to add it to the grid hashtable, even if you don't
			//					have a box collider on it.  That way the item is present in the
			//					world to the house, even if it has no physical presence.
			if(grid)
			{
				grid.AddObject(_fish);
			}

		}

		return _fish;
	}

	public void PlaceFish()
	{
		// a new house's build destroyed the fish with the old house's items: it gets a new one
		if (_fish == null && (object)_fish != null)
		{
			CreateFish();
		}
		if (_fish != null)
		{
			_fish.transform.position = GetFishStartReference();
			_fish.transform.rotation = GetFishStartRotation();
			// the build emptied the grid after CreateFish put the fish in it
			GameObject.Find("House Architecture").GetComponent<Grid>().AddObject(_fish);
		}
	}

	// 2013.09.16
	// Wrappers for the code in Pet.cs (so it doesn't need to construct/destruct a new PetController instance).
	//-------------V  added a test get the PetStartReference since it will now
	//					come from the XML
	public Vector3 GetPetStartReference()
	{
		if(petStartRef == Vector3.zero){
			StaticItem startReference = null;
			foreach(StaticItem si in XMLData.staticItems){
				if(si.ID == "PetStartReference"){
					startReference = si;
					break;
				}
			}
		
			if(startReference != null){
				petStartRef = startReference.Coordinates;
			}
			else{
				petStartRef = new Vector3(2252, 0, 2389);
			}
		}
		return petStartRef;
	}
	
	private Vector3 GetFishStartReference()
	{
		StaticItem startReference = null;
		foreach(StaticItem si in XMLData.staticItems){
			if(si.ID == "FishStartReference"){
				startReference = si;
				break;
			}
		}
		
		if(startReference != null){
			
			fishStartRef = startReference.Coordinates;
			fishStartOrient = startReference.Orientation;
		}
		else{
			fishStartRef = new Vector3(2402, 0, 2052);
		}
		
		return fishStartRef;
	}
	
	private Quaternion GetFishStartRotation()
	{
		return Quaternion.Euler(0.0f, (float)fishStartOrient, 0.0f);
	}
	
	public Vector3 SetPetBowl()
	{
		if(_petBowl == null)
		{
			HouseholdItemDefinition bowlDefinition = XMLData.houseHoldItems["AFItem_Pet_Dogfood_Bowl"];
			
			GameObject prefab = Resources.Load("GameItems/" + bowlDefinition.name, typeof(GameObject)) as GameObject;
			if(prefab)
			{
				Vector3 vector3 = GetPetStartReference();
				vector3.x = vector3.x+64;
				
				GameObject newBowl = Object.Instantiate(prefab, vector3, Quaternion.identity) as GameObject;
				newBowl.name = "AFItem_Pet_Dogfood_Bowl";
			
				Grid grid = GameObject.Find ("House Architecture").GetComponent<Grid>();
			
				Transform itemHolder = grid.transform.Find ("Items").transform;
				newBowl.transform.parent = itemHolder;
			
				if (newBowl.transform.GetComponent<BoxCollider>() != null)
				{
					newBowl.AddComponent(typeof(FootprintComponent));
				}
				
					//-------------V  you always want to add it to the grid hashtable, even if you don't
					//					have a box collider on it.  That way the item is present in the
					//					world to the house, even if it has no physical presence.
					if(grid)
					{
						grid.AddObject(newBowl);
					}

					XMLData.houseHoldItems[prefab.name].item = newBowl;
					_petBowl = newBowl;
					EmptyPetBowl();
				}
				else
				{
					return GetPetStartReference();
				}
			}

		return _petBowl.transform.position;
	}

	public void FeedPets()
	{
		MeshRenderer[] meshRenderers = PetBowl.GetComponentsInChildren<MeshRenderer>();

		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			if (meshRenderer.name == "Food")
			{
				meshRenderer.enabled = true;
			}
		}

		Pet.petsFed = true;
		
	}
	
	//-------------V  this fixes pet weirdness on restart, where the food is showing as full when it should be empty.
	public void EmptyPetBowl()
	{
		MeshRenderer[] meshRenderers = PetBowl.GetComponentsInChildren<MeshRenderer>();
		
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			if (meshRenderer.name == "Food")
			{
				meshRenderer.enabled = false;
			}
		}
		
		Pet.petsFed = false;
		
	}
}
