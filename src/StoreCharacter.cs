using UnityEngine;
using System.Collections;

public class StoreCharacter : MonoBehaviour
{
    // Character's clothes, accessories, etc.
    private ArrayList _outfit;
    private ArrayList _hair;
    private ArrayList _accessory;

    GameObject aGameObject;

    Character playerCharacter;
	CharacterProfile _storeCharacterProfile;
	
	public void init(Character i_character)
	{
		init(i_character, null);
	}
	
	public void init(Character i_character, CharacterProfile i_profile){
		playerCharacter = i_character;
		_storeCharacterProfile = null;
		
		if(i_character != null && i_character.Profile != null){
			_storeCharacterProfile = new CharacterProfile(i_character.Profile);
		}else if(i_profile != null){
			_storeCharacterProfile = new CharacterProfile(i_profile);
		}
		animation["idle"].wrapMode = WrapMode.Loop;		
	}

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Takes this gameObject customer and uses information
    ///about the individual pieces of clothing on the player
    ///to inject that same information into this gameObject.
    /// </summary>
    public void Dress()
    {
        if(playerCharacter == null){
            Debug.LogError("StoreCharacter's Character Reference is NULL.");
            return;
        }
	    if(playerCharacter.CharacterType != 2)// 2 means this is a child
		{
			
			SetOutfit(playerCharacter.Profile.OutfitName);
			SetHair(playerCharacter.Profile.HairStyleName);
			SetAccessory(playerCharacter.Profile.AccessoryName);
        }
        else
		{
            if(_outfit != null)
			{
                foreach(GameObject oldClothes in _outfit)
				{
                    Destroy(oldClothes);
                }
            }
            	this._outfit = new ArrayList();
            	foreach(GameObject charClothes in playerCharacter.outfit)
				{
                	this._outfit.Add(AddClothes(charClothes, this.gameObject)[0]);
               	}
			
            if(_hair != null)
            {
                foreach (GameObject oldClothes in _hair)
                {
                    Destroy(oldClothes);
                }
                _hair = null;
            }
        	
			if(playerCharacter.hair != null)
			{
            	this._hair = new ArrayList();
            	foreach (GameObject charClothes in playerCharacter.hair)
            	{
                	this._hair.Add(AddClothes(charClothes, this.gameObject)[0]);
            	}
			}
			
            if (_accessory != null)
            {
                foreach (GameObject oldClothes in _accessory)
                {
                    Destroy(oldClothes);
                }
                _accessory = null;
            }
			if(playerCharacter.accessory != null)
			{
				this._accessory = new ArrayList();
	            foreach (GameObject charClothes in playerCharacter.accessory)
	            {
	                this._accessory.Add(AddClothes(charClothes, this.gameObject)[0]);
	            }
			}
        }
    }

    public ArrayList outfit
    {
        get { return this._outfit; }
        set
        {
            if (_outfit!=null)
            {
                foreach (GameObject oldClothes in _outfit)
                {
                    Destroy(oldClothes);
                }
            }
            this._outfit = value;
        }
    }

    public void SetOutfit(string outfitName)
    {
        aGameObject = Resources.Load("ClothesAndAccessories/Outfits/"+outfitName, typeof(GameObject)) as GameObject;
        if (aGameObject != null)
        {
            aGameObject = Instantiate(aGameObject) as GameObject;
            outfit = AddClothes(aGameObject, this.gameObject);
			Destroy(aGameObject);
        }
    }

    public ArrayList hair
    {
        get { return this._hair; }
        set
        {
            if (_hair != null)
            {
                foreach (GameObject oldClothes in _hair)
                {
                    Destroy(oldClothes);
                }
            }
            this._hair = value;
        }
    }

    public void SetHair(string hairName)
    {
        aGameObject = Resources.Load("ClothesAndAccessories/Hairs/"+hairName, typeof(GameObject)) as GameObject;
        if (aGameObject != null)
        {
            string[] pa = aGameObject.name.Split('_');
            if(_storeCharacterProfile != null){
            	_storeCharacterProfile.HairStyle = System.Convert.ToInt32(pa[pa.Length-1]);//grab the last thing in that array (the number of this outfit)            
			}
			
			aGameObject = Instantiate(aGameObject) as GameObject;
            hair = AddClothes(aGameObject, this.gameObject);
		
			//put the hair back to where the hat used to be            
			if(_storeCharacterProfile != null && _storeCharacterProfile.HairRemovedForAccessory){
				SetHatHairMaterialFromAccessory(GetMaterialFromHair());
				ShowHair(false);
			}
		
			Destroy(aGameObject);
		}
    }

    public ArrayList accessory
    {
        get { return this._accessory; }
        set
        {
            if (_accessory != null)
            {
                foreach (GameObject oldClothes in _accessory)
                {
                    Destroy(oldClothes);
                }
            }
            this._accessory = value;
        }
    }

    public void SetAccessory(string accessoryName)
    {
		if(accessoryName == "k_accs_m_01" || accessoryName == "k_accs_f_01"){
			accessory = null;
			if(_storeCharacterProfile != null && _storeCharacterProfile.HairRemovedForAccessory){
				_storeCharacterProfile.HairRemovedForAccessory = false;
				ShowHair(true);
			}
			return;
		}
        aGameObject = Resources.Load("ClothesAndAccessories/Accessories/"+accessoryName, typeof(GameObject)) as GameObject;
        if (aGameObject != null)
        {
            string[] pa = aGameObject.name.Split('_');
            if(_storeCharacterProfile != null){
				_storeCharacterProfile.Accessory = System.Convert.ToInt32(pa[pa.Length - 1]);//grab the last thing in that array (the number of this outfit)
			}
            aGameObject = Instantiate(aGameObject) as GameObject;
            accessory = AddClothes(aGameObject, this.gameObject);
			Destroy(aGameObject);
			
			if(_storeCharacterProfile != null){
				StoreClothingItem clothingItem = XMLStoreItemProvider.findClothingItemByClothingName(accessoryName);
				if(clothingItem.removeHair && !_storeCharacterProfile.HairRemovedForAccessory){
					ShowHair(false);
					_storeCharacterProfile.HairRemovedForAccessory = true;
				}else if(_storeCharacterProfile.HairRemovedForAccessory && !clothingItem.removeHair){
					_storeCharacterProfile.HairRemovedForAccessory = false;
					SetHair(_storeCharacterProfile.HairStyleName);
				}
			
				if(_storeCharacterProfile.HairRemovedForAccessory){
					SetHatHairMaterialFromAccessory(GetMaterialFromHair());
				}
			}
		}
    }
	
	

    private void ShowHair(bool show)
    {
        if (hair != null)
        {
            foreach(GameObject hairPiece in  hair){
                if(hairPiece.renderer != null)
                    hairPiece.renderer.enabled = show;
            }
        }
    }
	
	/// <summary>
	/// Returns null if it could not find a material.
	/// </summary>
	/// <returns></returns>
	private Material GetMaterialFromHair()
	{
		Material mat = null;
		if(hair != null && hair.Count>0)
		{
			Renderer r = (hair[0] as GameObject).renderer;
			if(r != null)
			{
				mat = r.material;
			}
		}
		
		return mat;
	}
	
	/// <summary>
	/// Returns false it it could not find a hat Hair piece.
	/// </summary>
	/// <param name="mat"></param>
	/// <returns></returns>
	private bool SetHatHairMaterialFromAccessory(Material mat)
	{
		bool retVal = false;
		if(_accessory != null){			
			GameObject hatHairPiece = null;
			foreach(GameObject go in _accessory)
			{
				if(go.name.Contains("HatHair")){
					hatHairPiece = go;
					break;
				}
			}

			if(hatHairPiece != null)
			{
				
				Renderer r = hatHairPiece.renderer;
				if(r != null)
				{
					r.material = mat;
					retVal = true;
				}
			}
		}
		
		return retVal;
	}
	
	
   /// <summary>
   /// Takes the BonedObj and adds it to the character as a 
   /// new set of bones (the character animates on its own),
   /// and its skin is rendered as well.
   /// </summary>
   /// <param name="BonedObj">
   /// A <see cref="GameObject"/>
   /// </param>
   /// <param name="RootObj">
   /// A <see cref="GameObject"/>
   /// </param>
   private ArrayList AddClothes(GameObject BonedObj, GameObject RootObj)
   {
	  ArrayList createdObjects = new ArrayList();
      // Get the renderer of the source mesh <BonedObj>
      SkinnedMeshRenderer[] ThisRenderer = BonedObj.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
	  foreach(SkinnedMeshRenderer smr in ThisRenderer)
	  {
      	// Create a clothes renderer and initialise it from the
      	// source mesh renderer
      	createdObjects.Add(ProcessBonedObject(smr, RootObj));
	  }
	  return createdObjects;
   }
   private GameObject ProcessBonedObject(SkinnedMeshRenderer ThisRenderer,GameObject RootObj)
   {
      // Create new game object
      GameObject NewObj = new GameObject(ThisRenderer.gameObject.name);
      // Parent the new game object to the character's root object
      NewObj.transform.parent = RootObj.transform;
      if(name != "Customer")
      	NewObj.layer = LayerMask.NameToLayer("GUI");
      
      NewObj.AddComponent<SkinnedMeshRenderer>();
      SkinnedMeshRenderer NewRenderer = NewObj.GetComponent<SkinnedMeshRenderer>();
      // Get all bones and store them in the new renderer
      Transform[] Bones = new Transform[ThisRenderer.bones.Length];
      for(int i=0; i<ThisRenderer.bones.Length; i++)
      {
         Bones[i] = FindChildByName(ThisRenderer.bones[i].name, RootObj.transform);
      }
      NewRenderer.bones = Bones;
      // Copy the mesh from the source to the new object
      NewRenderer.sharedMesh = ThisRenderer.sharedMesh;
      // Copy the materials from the source to the new object
      NewRenderer.materials = ThisRenderer.materials;
	  return NewObj;
   }
   /// <summary>
   /// Finds the bone named "ThisName" recursively
   /// </summary> 
   /// <param name="ThisName">
   /// A <see cref="System.String"/>
   /// </param>
   /// <param name="ThisGObj">
   /// A <see cref="GameObject"/>
   /// </param>
   /// <returns>
   /// A <see cref="Transform"/>
   /// </returns>
   private Transform FindChildByName(string ThisName, Transform ThisGObj)
   {
      if(ThisGObj.name == ThisName)
      {
        
         return ThisGObj.transform;
      }
      
      foreach(Transform child in ThisGObj)
      {
         Transform FoundObj = FindChildByName(ThisName, child);
         if(FoundObj)
         {
            return FoundObj;
         }
      }
      
      return null;
   }
}
