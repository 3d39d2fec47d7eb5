/*
 * Offers three random spouse candidates and marries the player to the one picked. Init finds the
 * sound manager, then SetUpDatingScreen builds three SpouseCharacter objects and fills their names
 * and careers. It then starts a coroutine that dresses one temporary model in each candidate's
 * look, waits a frame, and copies the render texture into a texture and material per candidate.
 * Picking a candidate keeps that character as the household spouse and destroys the other two.
 */
using System;
using System.Collections;
using UnityEngine;
using BraveBexMobile.DataModel;
using BraveBexMobile.WebServices.Enums;

public class DatingPanel : AFUIPanel
{
	[SerializeField]
	protected SpriteText [] _spouseNames = new SpriteText[3];
	[SerializeField]
	protected SpriteText [] _spouseCareers = new SpriteText[3];
	[SerializeField]
	protected UISlider [] _spouseSliders = new UISlider[3];
	[SerializeField]
	protected SimpleSprite [] _spouseImages = new SimpleSprite[3];
	[SerializeField]
	protected RenderTexture characterRender;

	private Texture2D [] _spouseTextures = new Texture2D[3];
	private Material [] _spouseMaterials = new Material[3];

	private Character [] _spouseCharacters = new Character[3];

	protected SoundFXManager _soundManager;

	public override void Init()
	{
		base.Init();
		
		GameObject go = GameObject.Find("SoundFXManager");
		
		// A missing sound manager is only logged; SelectSpouse checks for null before playing the
		// marriage sound.
		if( go != null ) { _soundManager = go.GetComponent<SoundFXManager>(); }
		if( _soundManager == null )
		{
			Debug.Log("Could not find soundManager for DatingPanel.  Gui Components that use it won't work.");
		}
		
		SetUpDatingScreen();
	}

	public override void Dispose()
	{
		// Entries are set to null after destruction, so a second Dispose skips them.
		for(int i = 0; i < _spouseTextures.Length; i++)
		{
			if(_spouseTextures[i] != null)
			{
				DestroyImmediate(_spouseTextures[i]);
				_spouseTextures[i] = null;
			}
		}
		
		for(int i = 0; i < _spouseMaterials.Length; i++)
		{
			if(_spouseMaterials[i] != null)
			{
				DestroyImmediate(_spouseMaterials[i]);
				_spouseMaterials[i] = null;
			}
		}
		
		base.Dispose();
	}

	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || btn.enabled == false) return;
		
		switch(btn.name.ToLower())
		{
			case "selectbutton1":
				SelectSpouse(0);
				break;
			case "selectbutton2":
				SelectSpouse(1);
				break;
			case "selectbutton3":
				SelectSpouse(2);
				break;
			default:
				break;
		}
	}

	private void SetUpDatingScreen()
	{
		// Index i ties each candidate to the name, career, slider and image entries at the same
		// index, and to select button i+1.
		for(int i = 0; i < 3; i++)
		{
			_spouseCharacters[i] = CreateRandomCharacter();
			_spouseNames[i].Text = _spouseCharacters[i].Profile.Name;
			_spouseCareers[i].Text = CareerManager.GetCareerById(_spouseCharacters[i].CareerId).name;
		}
		
		StartCoroutine(SetUpSpouseImages());
	}
	
	private IEnumerator SetUpSpouseImages()
	{
		// The model is loaded once, by the first candidate's sex, and reused for all three;
		// CreateRandomCharacter gives every candidate the player's opposite sex.
		GameObject model = Resources.Load("CharacterModel" + _spouseCharacters[0].Profile.Sex,typeof(GameObject)) as GameObject;
		
		// The temporary model takes the place and rotation of All_Animations_Test2 under
		// StorePlayerCamera. The player's store character stays switched off until all three
		// images are taken.
		GameObject spouseStoreCharacter = Instantiate(model, GameObject.Find("All_Animations_Test2").transform.position, GameObject.Find("All_Animations_Test2").transform.rotation) as GameObject;
		spouseStoreCharacter.name = "All_Animations_Test1";
		spouseStoreCharacter.transform.parent = GameObject.Find("StorePlayerCamera").transform;
		spouseStoreCharacter.AddComponent(typeof(StoreCharacter));
		
		GameObject storeCharacter = globalDataModel.CurrentCharacter.storeCharacter;
		storeCharacter.SetActive(false);
		
		spouseStoreCharacter.GetComponent<StoreCharacter>().init(null);
							
        for(int i = 0; i < 3; i++)
		{
			// BodyType is 1-based, so BodyType 1 reads SkinColors.Colors[0].
			ChangeBody (spouseStoreCharacter, (Color)SkinColors.Colors[_spouseCharacters[i].Profile.BodyType - 1]);
	        spouseStoreCharacter.GetComponent<StoreCharacter>().SetOutfit(_spouseCharacters[i].Profile.OutfitName);
	        spouseStoreCharacter.GetComponent<StoreCharacter>().SetAccessory(_spouseCharacters[i].Profile.AccessoryName);
	        spouseStoreCharacter.GetComponent<StoreCharacter>().SetHair(_spouseCharacters[i].Profile.HairStyleName);

			// Waiting one frame gives the camera a chance to render the newly dressed model into
			// characterRender before its pixels are read.
			yield return 0;
			
			// ReadPixels copies from the active render texture, so characterRender is made active
			// first; the 512 by 512 read fills the whole new texture.
			RenderTexture.active = characterRender;
			_spouseTextures[i] = new Texture2D(512, 512, TextureFormat.ARGB32, false);
			_spouseTextures[i].ReadPixels(new Rect(0, 0, 512, 512), 0, 0);
			_spouseTextures[i].Apply();
			_spouseMaterials[i] = new Material(Shader.Find("Mobile/Transparent/Flat"));
			_spouseMaterials[i].SetTexture("_MainTex", _spouseTextures[i]);
			_spouseImages[i].SetMaterial(_spouseMaterials[i]);
			_spouseSliders[i].Value = 1f;
		}
		storeCharacter.SetActive(true);
		Destroy(spouseStoreCharacter);
	}

	//gets the material(s) that needs to be changed for the character
	//and changes its color
	public void ChangeBody(GameObject character, Color color)
	{
		SkinnedMeshRenderer[] renderers = character.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach(SkinnedMeshRenderer thisRenderer in renderers)
		{
			foreach(Material thisMaterial in thisRenderer.materials)
			{
				// Only materials whose names contain "skin" or "blinn2" are recoloured,
				// case-sensitively; all other materials keep their colour.
				if(thisMaterial.name.IndexOf("skin") > -1 || thisMaterial.name.IndexOf("blinn2") > -1)
				{
					//change the material color
					thisMaterial.color = color;
				}
			}
		}
	}

	private void SelectSpouse(int index)
	{
		for(int i = 0; i < 3; i++)
		{
			if(i == index)
			{
				if( _soundManager != null ) { _soundManager.PlaySound("bravebex_sfx_Marriage"); }
				// The chosen character is sent to CreateCharacter with PostCharacterResult as its
				// callback, then added to the scene and moved to the first SpouseStartReference
				// object.
				globalDataModel.houseHold.Spouse = (SpouseCharacter)_spouseCharacters[i];
				globalDataModel.CreateCharacter(_spouseCharacters[i], PostCharacterResult);
				_spouseCharacters[i].AddToScene();
				_spouseCharacters[i].objPlayer.transform.parent.position = XMLData.GetAllObjectsWithIdString("SpouseStartReference")[0].Coordinates;
				QuestManager.instance.HandleQuestRelatedAction((int)QuestActionCounters.MARRIAGE);
				GATrackingSingleton.GenericEvent("marriage");
                OCTrackingSingleton.GenericEvent(new string[] { "event8" }, "iBraveBex:Marriage", string.Empty, string.Empty, float.NaN);
			}
			else
			{
				Destroy(_spouseCharacters[i].gameObject);
			}
		}
		
		UIPanelManager.instance.Dismiss();
	}

	private Character CreateRandomCharacter()
	{
		GameObject go = new GameObject("Spouse");
		go.transform.parent = globalDataModel.transform;
		SpouseCharacter spouse = go.AddComponent(typeof(SpouseCharacter)) as SpouseCharacter;
		spouse.Init(null, null, globalDataModel.houseHold);
		
		//set up some stats
		spouse.CareerId = UnityEngine.Random.Range(0, Settings.CAREER_NUM);
		spouse.PositionId = 1;
		spouse.SetInitialValues(3, 30);
		
		CharacterProfile profile = ProfileUtil.getRandomAdultProfile(ProfileUtil.getOppositeGender(globalDataModel.Player.Profile.Sex));
		spouse.Profile = profile;
		
		return spouse;
	}

	private void PostCharacterResult(int errorVal)
	{
		if (errorVal == (int)BraveBexMobile.WebServices.Enums.eBraveBexError.NO_ERROR)
			Debug.Log("Post successful: character created");
		else
		{
			Debug.Log("t#result.Erroval is: " + errorVal);
			Debug.Log("postResult Error creating character... Error was: " + BraveBexMobile.WebServices.Enums.eBraveBexErrorLookup.eBraveBexErrorToString((eBraveBexError)errorVal));
		}
	}
}
