using System;
using BraveBexMobile.WebServices.ReturnObjects.Structs;
using BraveBexMobile.WebServices.ServiceProxies;

[Serializable]
public class TeenProfile:CharacterProfile {
    public int characterType;
    private long _friendFacebookID = -1;
    public TeenProfile()
    {
    }

    public long FriendID
    {
        get {return _friendFacebookID;}
    }

    //I prefer these static create/init methods over having the ctor automatically do the assignment
    public static TeenProfile CreateTeenProfile(CharacterProfile charProfile, string friend, 
    											int type)
    {
		TeenProfile profile             = new TeenProfile();
	
		profile.Name                    = charProfile.Name;
		profile.Sex						= charProfile.Sex;
		profile.BodyType                = charProfile.BodyType;
		profile.HairStyle               = charProfile.HairStyle;
		profile.Outfit                  = 1; //wearing default outfit outside the front door
		profile.characterType			= type;
		
		return profile;
    }
	
	public void InitFromWebServiceData(CharacterData charData, long friendFBID)
	{
		_friendFacebookID               = friendFBID;
		
		Name                   			= charData.Name;
		Sex                				= charData.Gender;
		BodyType              			= charData.BodyType;
		HairStyle               		= charData.HairStyle;
		Outfit							= 1; //wearing default outfit outside the front door
		characterType					= charData.CharacterType;
	}
}
