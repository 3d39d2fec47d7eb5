/*
 * Adds sex, hair style, outfit and accessory to Profile, each kept as a number plus an asset name
 * built from it. The hair, outfit and accessory setters read SexName, so Sex must be set before
 * them or their names carry a stale or null sex letter. AssetNames gathers the stored names in one
 * list; the copy constructor and PopulateWithDefaultValues write fields directly without
 * rebuilding any name.
 */
using System;
using System.Collections.Generic;
using BraveBexMobile.WebServices.ReturnObjects.Structs;

[Serializable]
public class CharacterProfile:Profile, ICharacterProfile
{
    public const string SEX = "sex";
    public const string BODY = "body";
    public const string HAIR = "hair";
    public const string OUTFIT = "outfit";
    public const string ACCESSORY = "accessory";
    
    private int _sex;
    private string _sexName;
    
    private int _hairStyle;
    private string _hairStyleName;
    
    private int _outfit;
    private string _outfitName;
    
    private int _accessory;
    private string _accessoryName;

    private bool _hairRemovedForAccessory;
    
    public CharacterProfile() : base(){
    
    }
	
	/// <summary>
	/// Copies field by field, so names come across as stored rather than rebuilt from the numbers.
	/// </summary>
	public CharacterProfile(CharacterProfile source) : this()
	{
		_sex = source._sex;
		_sexName = source._sexName;
		_hairStyle = source._hairStyle;
    	_hairStyleName = source._hairStyleName;
   		_outfit = source._outfit;
    	_outfitName = source._outfitName;
    	_accessory = source._accessory;
   		_accessoryName = source._accessoryName;
		_hairRemovedForAccessory = source._hairRemovedForAccessory;
	}
    
    public int Accessory {
        get {
            return _accessory;
        }
        set {
            _accessory = value;
            //This matches the asset naming for the assets.  Needed it in a few places.
            if (value<10){
                // Pads to two digits: with SexName "m", 3 gives "accs_m_03" and 12 gives
                // "accs_m_12"; the sex letter is taken now, so a later Sex change leaves this name
                // as it was.
                AccessoryName = "accs_" + SexName + "_0"+_accessory;
            } else {
                AccessoryName = "accs_"+ SexName + "_"+_accessory;
            }
        }
    }
    
    public string AccessoryName {
        get {
            return _accessoryName;
        }
        set {
            _accessoryName = value;
        }
    }

    //flag to record whether a character has hair being removed for an accessory
    public bool HairRemovedForAccessory
    {
	 get { return _hairRemovedForAccessory; }
	 set { _hairRemovedForAccessory = value; }
    }
    
    public int Outfit {
        get {
            return _outfit;
        }
        set {
            _outfit = value;
            //This matches the asset naming for the assets.  Needed it in a few places.
            if (value<10){
                // Same padding as Accessory: with SexName "f", 5 gives "outfit_f_05".
                OutfitName = "outfit_"+SexName+"_0"+_outfit;
            } else {
                OutfitName = "outfit_"+SexName+"_"+_outfit;
            }
        }
    }
    
    public string OutfitName {
        get {
            return _outfitName;
        }
        set {
           _outfitName = value;
        }
    }
    
    public int HairStyle {
        get {
            return _hairStyle;
        }
        set {
            _hairStyle = value;
            //This matches the asset naming for the assets.  Needed it in a few places.
            if (value<10){
                HairStyleName = "hair_"+SexName+"_0"+_hairStyle;
            } else {
                HairStyleName = "hair_"+SexName+"_"+_hairStyle;
            }
        }
    }
    
    public string HairStyleName {
        get {
            return _hairStyleName;
        }
        set {
            _hairStyleName = value;
            
        }
    }
    
    public int Sex {
        get {
            return _sex;
        }
        set {
            _sex = value;
            
            // Any value other than CharacterAvatarSex.Male maps to "f"; only SexName changes, not
            // the hair, outfit or accessory names already built.
            if (_sex == CharacterAvatarSex.Male){
                SexName = "m";
            } else {
                SexName = "f";
            }
            
        }
    }
    
    public string SexName {
        get {
            return _sexName;
        }
        set {
            _sexName = value;
        }
    }
   
    public List<string> AssetNames {
        get {
            // Order is body, hair, outfit, accessory; a name never set comes back as null.
            List<string> l = new List<string>();
            l.Add(BodyTypeName);
            l.Add(HairStyleName);
            l.Add(OutfitName);
            l.Add (AccessoryName);
            return l;
            
        }
    }
    
    public void PopulateWithDefaultValues(){
        // Bypasses the setters, so these strings are written by hand and have to match what the
        // setters would build for sex "f" and value 1.
        _name = "Joanne";
        _sex = CharacterAvatarSex.Female;
        _sexName = "f";

        _bodyType = 1;
        _bodyTypeName = "body_f_01";

        _hairStyle = 1;
        _hairStyleName = "hair_f_01";

        _outfit = 1;
        _outfitName = "outfit_f_01";

        _accessory = 1;
        _accessoryName = "accs_f_01";
        
        _hairRemovedForAccessory = false;
    }
}
