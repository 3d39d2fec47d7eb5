/*
 * Builds character appearance data: gender helpers, part-name strings such as "body_m_03" for
 * body, hair, accessory and outfit variants, and random profiles. The adult and child entry points
 * take per-gender counts from Settings and share one generator. That generator also draws a name
 * that avoids names already used in the player's household, and it looks up GlobalDataModel in the
 * scene on every call.
 */
using UnityEngine;

public class ProfileUtil
{
    public static string BODY = "body";
    public static string ACCESSORY = "accs";
    public static string HAIR = "hair";
    public static string OUTFIT = "outfit";



    /// <summary>
    /// Female becomes one less than its value and every other input one more, so this swaps the two
    /// codes only when they are adjacent integers with female the higher.
    /// </summary>
    public static int getOppositeGender( int gender )
    {
        int thisGender = gender;
        if ( thisGender == Settings.FEMALE )
        {
            thisGender--;
        }
        else
        {
            thisGender++;
        }

        return thisGender;
    }

    /// <summary>
    /// Any value other than Settings.FEMALE maps to "m".
    /// </summary>
    public static string getGenderString( int gender )
    {
        string genderString = string.Empty;
        if ( gender == Settings.FEMALE )
        {
            genderString = "f";
        }
        else
        {
            genderString = "m";
        }

        return genderString;
    }

    public static string getDescriptionString( string type , int num , int gender )
    {
        return getDescriptionString( type , num , gender , false );
    }

    /// <summary>
    /// Joins prefix, type, gender and a two-digit number: body 3 for a male gives "body_m_03", and
    /// for a child "k_body_m_03". Numbers of 10 and above are not padded, so 12 gives "body_m_12".
    /// </summary>
    public static string getDescriptionString( string type , int num , int gender , bool isChild )
    {
        string descString = string.Empty;
        if ( isChild ) { descString += "k_"; }

        descString += type + "_";

        descString += getGenderString( gender ) + "_";

        // Child hair drops the "k_" prefix and puts the marker after the gender instead, so hair 3
        // for a male child becomes "hair_mk_03".
        if ( isChild && type == HAIR )
        {
            descString = "hair_" + getGenderString( gender ) + "k_";
        }

        if ( num < 10 )
        {
            descString += "0";
        }

        descString += num;

        return descString;
    }

    public static CharacterProfile getRandomAdultProfile( int gender )
    {
        CharacterProfile randomProf;
        // get the randomized numbers for the characters parts
        if ( gender == Settings.MALE )
        {
            randomProf = getRandomProfile(
                Settings.ADULT_MALE_BODY_NUM ,
                Settings.ADULT_MALE_HAIR_STYLE_NUM ,
                Settings.ADULT_MALE_ACCESSORY_NUM ,
                Settings.ADULT_MALE_OUTFIT_NUM ,
                gender );
        }
        else
        {
            // Reached for every gender value other than Settings.MALE, not only female.
            randomProf = getRandomProfile(
                Settings.ADULT_FEMALE_BODY_NUM ,
                Settings.ADULT_FEMALE_HAIR_STYLE_NUM ,
                Settings.ADULT_FEMALE_ACCESSORY_NUM ,
                Settings.ADULT_FEMALE_OUTFIT_NUM ,
                gender );
        }
        return randomProf;
    }

    public static CharacterProfile getRandomChildProfile( int gender )
    {
        CharacterProfile randomProf;
        // get the randomized numbers for the children's parts
        if ( gender == Settings.MALE )
        {
            randomProf = getRandomProfile(
                Settings.CHILD_MALE_BODY_NUM ,
                Settings.CHILD_MALE_HAIR_STYLE_NUM ,
                Settings.CHILD_MALE_ACCESSORY_NUM ,
                Settings.CHILD_MALE_OUTFIT_NUM ,
                gender ,
                true );
        }
        else
        {
            randomProf = getRandomProfile(
                Settings.CHILD_FEMALE_BODY_NUM ,
                Settings.CHILD_FEMALE_HAIR_STYLE_NUM ,
                Settings.CHILD_FEMALE_ACCESSORY_NUM ,
                Settings.CHILD_FEMALE_OUTFIT_NUM ,
                gender ,
                true );
        }

        return randomProf;
    }

    private static CharacterProfile getRandomProfile( int numBodies , int numHairs , int numAccessories , int numOutfits , int gender )
    {
        return getRandomProfile( numBodies , numHairs , numAccessories , numOutfits , gender , false );
    }

    private static CharacterProfile getRandomProfile( int numBodies , int numHairs , int numAccessories , int numOutfits , int gender , bool isChild )
    {
        CharacterProfile randomProf = new CharacterProfile( );
        randomProf.Sex = gender;
        randomProf.SexName = getGenderString( randomProf.Sex );

        // Get this household's name
        GlobalDataModel gdm = GameObject.Find( "GlobalDataModel" ).GetComponent<GlobalDataModel>( );
        // The model is found here by object name, not by the "Data Model/GlobalDataModel" path the
        // other classes use; when it exists, the new name avoids the names of the player, the
        // spouse and every current and former kid.
        if ( gdm != null )
        {
            // The array must have room for the player, an optional spouse, every kid and every old
            // kid, or the fills below run past its end; slots left unfilled stay null.
            string[] names = new string[ gdm.houseHold.NumFamilyMemebers + gdm.OldKids.Count ];
            int idx = 0;
            names[ idx++ ] = gdm.You.Profile.Name;
            if ( gdm.YourHousehold.Spouse != null )
            {
                names[idx++] = gdm.YourHousehold.Spouse.Profile.Name;
            }
            foreach ( ChildCharacter kidNew in gdm.YourHousehold.Kids)
            {
                names[idx++] = kidNew.Profile.Name;
            }
            foreach ( BraveBexMobile.WebServices.ReturnObjects.Structs.CharacterData kidOld in gdm.OldKids)
            {
                names[ idx++ ] = kidOld.Name;
            }
            randomProf.Name = NameGenerator.getRandomName( randomProf.Sex, names );
        }

        // Random.value lies in [0, 1], so Ceil(value * n) is 0 only when value is exactly 0, and
        // Max raises that to 1; with 5 bodies and a value of 0.43, 2.15 rounds up to 3. Results
        // run from 1 to n, and a count of 0 still yields 1.
        randomProf.BodyType = (int)Mathf.Max( 1f , Mathf.Ceil( Random.value * numBodies ) );
        randomProf.BodyTypeName = getDescriptionString( BODY , randomProf.BodyType , randomProf.Sex , isChild );

        randomProf.HairStyle = (int)Mathf.Max( 1f , Mathf.Ceil( Random.value * numHairs ) );
        randomProf.HairStyleName = getDescriptionString( HAIR , randomProf.HairStyle , randomProf.Sex , isChild );

        randomProf.Outfit = (int)Mathf.Max( 1f , Mathf.Ceil( Random.value * numOutfits ) );
        randomProf.OutfitName = getDescriptionString( OUTFIT , randomProf.Outfit , randomProf.Sex , isChild );

        // With no accessories counted, Accessory and AccessoryName keep whatever the
        // CharacterProfile constructor set.
        if ( numAccessories > 0 )
        {
            randomProf.Accessory = (int)Mathf.Max( 1 , Mathf.Ceil( Random.value * numAccessories ) );
            randomProf.AccessoryName = getDescriptionString( ACCESSORY , randomProf.Accessory , randomProf.Sex , isChild );
        }

        return randomProf;
    }
}
