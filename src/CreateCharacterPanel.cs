/*
 * Builds a character-creation screen that previews a 3D avatar, lets the user cycle sex, body,
 * outfit, hair and accessory with left/right buttons, and writes the chosen values into the global
 * player profile. Choices live in a string-keyed dictionary of 1-based option numbers. Button
 * names are parsed to pick a key, the value is stepped, and ApplySelections wraps it into range
 * and pushes it to the preview model. Changing sex resets the other choices and rebuilds the
 * model. The create button stays disabled until the name field holds text that is neither empty
 * nor its starting text.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;
	
/// <summary>
/// Create character Panel
/// 
/// create a 3D model and let the user change some attributes then rename it
/// 
/// Note: at the this point in time, we work with numbers instead of strings for model attributes
/// </summary>
public class CreateCharacterPanel : AFUIPanel
{
		#region UI Assets
		[SerializeField]
		protected UITextField characterNameEntry;
	
		[SerializeField]
		protected UIButton createButton;	
		#endregion
		
		/// <summary>
		/// Preview model component; replaced on every SetupCharacterModel call and destroyed in
		/// Dispose.
		/// </summary>
		private StoreCharacter _character;
	
		/// <summary>
		/// Profile handed to the preview model; only its Sex is set here, while the saved choices
		/// go to globalDataModel's profile instead.
		/// </summary>
		private CharacterProfile _profile;
		
		/// <summary>
		/// Keys are "sex", "body", "outfit", "hair" and "accessory"; all but "sex" hold 1-based
		/// option numbers, and "sex" holds a CharacterAvatarSex value.
		/// </summary>
		protected Dictionary<string, int> _currentSelections;
		
		/// <summary>
		/// Starting text of the name field, captured in Init; it tells an untouched field from a
		/// typed name.
		/// </summary>
		protected String _originalNameEntryText;
	
		/// <summary> Initialize the object. </summary>
		protected override void Awake()
		{
			base.Awake();
			
			// Must exist before ResetSelections writes into it just below.
			_currentSelections = new Dictionary<string, int>();
			
			// reference to myself
			thisGameObject = this.gameObject;
			
			// set up the default values for our attributes
			ResetSelections();
			
			if (characterNameEntry == null)
				Debug.LogError("Character Name Entry not set");
			
			_character = null;
		}
	
		/// <summary> 
		/// Initializes the panel by adding listeners to certain events. 
		/// </summary>
		public override void Init()
		{
			base.Init();
			globalDataModel.FirstLog = true;			
			
			// Captured before any delegate is added, so later comparisons use the field's initial
			// text.
			_originalNameEntryText = characterNameEntry.Text;
			
			characterNameEntry.AddValueChangedDelegate(OnNameValueChange);
			characterNameEntry.AddInputDelegate(OnNameEntryChange);
			characterNameEntry.AddFocusDelegate(OnNameEntryFocus);
			
			// Committing on lost focus lets OnNameEntryCommit restore the starting text when the
			// field is left empty.
			characterNameEntry.commitOnLostFocus = true;
			characterNameEntry.AddCommitDelegate(OnNameEntryCommit);
			
			_profile = new CharacterProfile();		
			// Male model first, matching the default that ResetSelections writes; ApplySelections
			// then needs this _character to exist.
			SetupCharacterModel(CharacterAvatarSex.Male);
			
			ResetSelections();
			ApplySelections();
			SetCreateButtonEnabled(false);
		}
		
		/// <summary>
		/// Destroys any existing preview, loads the prefab named "CharacterModel" followed by the
		/// sex value's digits, places it at the pose of a scene object, parents it under the camera
		/// object, and attaches a StoreCharacter initialised with _profile.
		/// </summary>
		protected void SetupCharacterModel(int sexType)
		{
			// destroy the previous character (if any)
			if (_character != null)
			{
				GameObject.Destroy(_character.gameObject);
				_character = null;
			}			
		
			// create a character and assign it
			GameObject loadedCharacter = (GameObject)Resources.Load("CharacterModel" + sexType, typeof(GameObject));
	        // The scene must contain objects with this name and "StorePlayerCamera", since their
	        // transforms are used directly.
	        GameObject animations = GameObject.Find("All_Animations_Test2");	
			
			GameObject character = (GameObject)GameObject.Instantiate(loadedCharacter, animations.transform.position, animations.transform.rotation);
			
			if (sexType == CharacterAvatarSex.Male)
			{
				character.name = "MaleCharacter";
			}
			else
			{
				character.name = "FemaleCharacter";
			}
			
			// Set before init below, so the new StoreCharacter receives the matching sex.
			_profile.Sex = sexType;
				
	        character.transform.parent = GameObject.Find("StorePlayerCamera").transform;
			character.AddComponent(typeof(StoreCharacter));
			_character = character.GetComponent<StoreCharacter>();
			_character.init(null, _profile);
			
			Resources.UnloadUnusedAssets();
		}
	
		#region Events
		/// <summary>
		/// Unhooks the four name-field delegates registered in Init and destroys the preview model
		/// before the base disposal.
		/// </summary>
		public override void Dispose()
		{
			_currentSelections = null;
			_originalNameEntryText = null;
			
			if (characterNameEntry != null)
			{
				characterNameEntry.RemoveValueChangedDelegate(OnNameValueChange);
				characterNameEntry.RemoveInputDelegate(OnNameEntryChange);
				characterNameEntry.RemoveFocusDelegate(OnNameEntryFocus);
				characterNameEntry.RemoveCommitDelegate(OnNameEntryCommit);
			}
			
			if (_character != null)
			{
				Destroy(_character.gameObject);
				_character = null;
			}

			Resources.UnloadUnusedAssets();
			
			base.Dispose();
		}
		
		/// <summary>
		/// Only taps on enabled UIButtons act. "AcceptButton" creates the character; other names
		/// are split at "Option" and lowercased into a key, so "HairOptionRightButton" yields
		/// "hair".
		/// </summary>
		protected override void ButtonPressed(ref POINTER_INFO ptr)
		{		
			if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			{
				return;
			}
		
			//Check selected Element
			UIButton curButton = ptr.targetObj as UIButton;
			if (curButton == null || !curButton.enabled)
			{
				return;
			}
		
			
			if (curButton.name == "AcceptButton")
			{
				CreateCharacter(characterNameEntry.Text);
			}
			else if (curButton.name.EndsWith("RightButton"))
			{
				SelectNextItemFor(Regex.Split(curButton.name, "Option")[0].ToLower());
			}
			else if (curButton.name.EndsWith("LeftButton"))
			{
				SelectPreviousItemFor(Regex.Split(curButton.name, "Option")[0].ToLower());
			}			
		}
		
		/// <summary>
		/// "sex" has two values, so both directions toggle; other keys step by one and rely on
		/// ApplySelections to wrap.
		/// </summary>
		private void SelectNextItemFor(string type)
		{
			if (_currentSelections.ContainsKey(type))
			{
				if (type == "sex")
				{
					ToggleSex();
				}
				else
				{
					// No bound here; ApplySelections turns max+1 into 1.
					_currentSelections[type]++;
					ApplySelections();
				}
			}
			else
			{				
				Debug.LogError("ERROR: attribute named "+type+" not supported in CreateCharacterPanel:SelectNextItemFor()");				
			}			
		}	
		
		private void SelectPreviousItemFor(string type)
		{
			
			if (_currentSelections.ContainsKey(type))
			{
				if (type == "sex")
				{
					ToggleSex();
				}
				else
				{
					// No bound here; ApplySelections turns 0 into max.
					_currentSelections[type]--;
					ApplySelections();
				}
			}
			else
			{				
				Debug.LogError("ERROR: attribute named "+type+" not supported in CreateCharacterPanel:SelectPreviousItemFor()");				
			}						
		}
		
		private void ToggleSex()
		{			
			// Read before ResetSelections overwrites "sex" with the male default.
			int sex = _currentSelections["sex"];
			int sexType = sex;
			
			// reset selections to default for this sex
			ResetSelections();
			
			// switch sex and preview appropriate character model
			switch (sex)
			{
				case CharacterAvatarSex.Female:
					_currentSelections["sex"] = CharacterAvatarSex.Male;
					sexType = CharacterAvatarSex.Male;
				break;
				
				case CharacterAvatarSex.Male:
					_currentSelections["sex"] = CharacterAvatarSex.Female;
					sexType = CharacterAvatarSex.Female;			
				break;
			}
			// Model is rebuilt before ApplySelections because that method styles _character.
			SetupCharacterModel(sexType);			
			ApplySelections();
		}
	
		/// <summary> Reset Selections to default </summary>
		private void ResetSelections()
		{
			_currentSelections["sex"] = CharacterAvatarSex.Male;
			_currentSelections["body"] = 1;
			_currentSelections["outfit"] = 1;
			_currentSelections["hair"] = 1;
			_currentSelections["accessory"] = 1;
		}
	
		/// <summary>
		/// Wraps each option number to the current sex's limit from Settings and writes it back, so
		/// the dictionary always holds an in-range value; then tints the skin and sets outfit, hair
		/// and accessory on the preview.
		/// </summary>
		private void ApplySelections()
		{
			int sex = _currentSelections["sex"];
		
			_currentSelections["body"] = CheckAndHandleSelection(_currentSelections["body"], (sex == CharacterAvatarSex.Male) ? Settings.ADULT_MALE_BODY_NUM : Settings.ADULT_FEMALE_BODY_NUM);
			_currentSelections["outfit"] = CheckAndHandleSelection(_currentSelections["outfit"], (sex == CharacterAvatarSex.Male) ? Settings.ADULT_MALE_OUTFIT_NUM : Settings.ADULT_FEMALE_OUTFIT_NUM);
			_currentSelections["hair"] = CheckAndHandleSelection(_currentSelections["hair"], (sex == CharacterAvatarSex.Male) ? Settings.ADULT_MALE_HAIR_STYLE_NUM : Settings.ADULT_FEMALE_HAIR_STYLE_NUM);
			_currentSelections["accessory"] = CheckAndHandleSelection(_currentSelections["accessory"], (sex == CharacterAvatarSex.Male) ? Settings.ADULT_MALE_ACCESSORY_NUM : Settings.ADULT_FEMALE_ACCESSORY_NUM);
			
			// Body numbers are 1-based while the colour array is 0-based, so body 1 uses
			// Colors[0].
			ChangeBody(_character.gameObject, SkinColors.Colors[_currentSelections["body"] - 1]);
			  
			_character.SetOutfit(ProfileUtil.getDescriptionString(ProfileUtil.OUTFIT, _currentSelections["outfit"], _currentSelections["sex"], false));
			_character.SetHair(ProfileUtil.getDescriptionString(ProfileUtil.HAIR, _currentSelections["hair"], _currentSelections["sex"], false));
			_character.SetAccessory(ProfileUtil.getDescriptionString(ProfileUtil.ACCESSORY, _currentSelections["accessory"], _currentSelections["sex"], false));

			Resources.UnloadUnusedAssets();

		}
	
		/// <summary>
		/// Wraps instead of clamping: with max 4, 5 becomes 1, 0 becomes 4 and 3 stays 3; any value
		/// above max goes to 1 and any below 1 goes to max.
		/// </summary>
		protected int CheckAndHandleSelection(int selection, int max)
		{
			if (selection > max)
			{
				selection = 1;
			}
			
			if (selection < 1)
			{
				selection = max;
			}
			return selection;
		}
	
		public void ChangeBody(GameObject character, Color color)
		{
			SkinnedMeshRenderer[] renderers = character.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (SkinnedMeshRenderer renderer in renderers)
			{
				foreach (Material mat in renderer.materials)
				{
					// Only materials whose names contain "skin" or "blinn2" are tinted;
					// renderer.materials hands back per-renderer instances, so the prefab's shared
					// materials are left unchanged.
					if (mat.name.IndexOf("skin") > -1 || mat.name.IndexOf("blinn2") > -1)
					{
						mat.color = color;
					}
				}
			}		
		}	
		
		/// <summary>
		/// Fills the shared globalDataModel.PlayerCharacterProfile rather than _profile, storing
		/// both raw numbers and description strings, then brings in SelectCareerPanel. The name is
		/// not checked here; the create button's disabled state is the gate.
		/// </summary>
		private void CreateCharacter(string name)
		{
			CharacterProfile profile = globalDataModel.PlayerCharacterProfile;
	
			// full profile character name
			profile.Name = name;
			
			int sex = _currentSelections["sex"];
			profile.Sex = sex;
			profile.BodyType = _currentSelections["body"];
			
			// abbrviated sex for callouts and other uses
			switch (sex)
			{
				case CharacterAvatarSex.Male:
					profile.SexName = "m";
				break;
				case CharacterAvatarSex.Female:
					profile.SexName = "f";
				break;
			}
			
			// translated descriptions of these items
			profile.HairStyleName = ProfileUtil.getDescriptionString(ProfileUtil.HAIR, _currentSelections["hair"], sex, false);
			profile.OutfitName = ProfileUtil.getDescriptionString(ProfileUtil.OUTFIT, _currentSelections["outfit"], sex, false);
			profile.AccessoryName = ProfileUtil.getDescriptionString(ProfileUtil.ACCESSORY, _currentSelections["accessory"], sex, false);
			
			// raw attribute numbers
			profile.HairStyle = _currentSelections["hair"];
			profile.Outfit = _currentSelections["outfit"];
			profile.Accessory = _currentSelections["accessory"];
					
			// The representative name depends only on the chosen sex.
			if (profile.Sex == CharacterAvatarSex.Male)
			{
				globalDataModel.Player.insuranceRep = "Robert";
			}
			else
			{
			  	globalDataModel.Player.insuranceRep = "Sarah";
			}
			
            UIPanelManager.instance.BringIn("SelectCareerPanel");
		}
		#endregion
	
		#region character name
	
		/// <summary>
		/// Clears the starting text on focus so typing begins empty; a name the user already typed
		/// is kept.
		/// </summary>
		private void OnNameEntryFocus(UITextField field)
		{
			if (characterNameEntry.Text == _originalNameEntryText)
			{
				// empty the text entry field to make way for new text
				characterNameEntry.Text = string.Empty;
			}
		}
	
		/// <summary>
		/// Sets both the enabled flag and the visual state; ButtonPressed also skips buttons whose
		/// enabled flag is false.
		/// </summary>
		private void SetCreateButtonEnabled(bool enabled)
		{
			if (enabled)
			{
				createButton.controlIsEnabled = true;
				createButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
			}
			else
			{
				createButton.controlIsEnabled = false;
				createButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
			}
				
		}	
		
		private void OnNameValueChange(IUIObject obj)
		{
			NameChanged();
		}
		
		private void OnNameEntryChange(ref POINTER_INFO ptr)
		{
			NameChanged();
		}
		
		/// <summary>
		/// Runs on both value-change and input events. The button is enabled only for text that is
		/// not empty and not the starting text, and names are cut to 30 characters, so 35 typed
		/// characters keep the first 30.
		/// </summary>
		private void NameChanged()
		{			
			if (characterNameEntry.Text == String.Empty || characterNameEntry.Text == _originalNameEntryText)
			{
				SetCreateButtonEnabled(false);
			}
			else
			{
				SetCreateButtonEnabled(true);
			}
			
			// enforce the maximum name length
			if (characterNameEntry.Text.Length > 30)
			{
				characterNameEntry.Text = characterNameEntry.Text.Substring(0, 30);
			}			
		}
		
		private void OnNameEntryCommit(IKeyFocusable control)
		{			
			// don't allow the name entry to have no characters (default to original text)
			if (characterNameEntry.Text == string.Empty)
			{
				// A fresh copy of the starting text, which keeps the create button off through the
				// comparison in NameChanged.
				characterNameEntry.Text = new string(_originalNameEntryText.ToCharArray());
			}
		}  	
		#endregion character name
}
