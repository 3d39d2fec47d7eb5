/*
 * Loads the game's XML definitions through the scene's AssetLoader and hands each parsed document
 * to the class that owns that data. Settings, careers, names, quests and house types go to their
 * own initializers, while household items and floor and dirt types are kept here in static
 * collections. Awake clears those collections and then either starts the requests at once or waits
 * for the loader's Ready event. The static lookups at the end search staticItems in order and
 * return the first match.
 */
using UnityEngine;
using System.Collections.Generic;

public class XMLData : MonoBehaviour
{
    protected BraveBexLoader _loader;
    private GlobalDataModel _globalDataModel;

    /// <summary>
    /// Keyed by each item definition's name attribute; BraveBexUtils.GetHitItemsName uses these
    /// keys to recognise item objects.
    /// </summary>
    public static Dictionary<string , HouseholdItemDefinition> houseHoldItems = new Dictionary< string , HouseholdItemDefinition >( );
    public static List< StaticItem > staticItems = new List< StaticItem >( );
    /// <summary>
    /// Maps a floor or dirt source name to a TileGrid.FloorType value stored as an int, or to 0
    /// when the type was neither indoor nor outdoor.
    /// </summary>
    public static Dictionary< string , int > floorAndDirtTypes = new Dictionary< string , int >( );

    void Awake()
    {
        GameObject gdmGO = GameObject.Find( "Data Model/GlobalDataModel" );
        if ( gdmGO != null )
        {
            _globalDataModel = gdmGO.GetComponent<GlobalDataModel>( );
        }
        // Replacing the static collections here drops data from any earlier load before new
        // parsing starts.
        houseHoldItems = new Dictionary<string, HouseholdItemDefinition>( );
        staticItems = new List<StaticItem>( );
        floorAndDirtTypes = new Dictionary<string, int>( );

        GameObject go = GameObject.Find("AssetLoader");
        if( go != null )
        {
            _loader = go.GetComponent<BraveBexLoader>();
        }

        if( _loader != null )
        {
            if( _loader.IsReady )
            {
                Init();
            }
            else
            {
                // When the loader is not ready yet, Init is deferred until its Ready event fires.
                _loader.Ready += Init;
            }
        }
        else
        {
            Debug.LogError("Could Not Find AssetLoader Object.  This is a big problem for loading things.");
        }

    }

    void Start()
    {

    }

    private void Init()
    {
        // Each request names a text asset and the callback that receives its text; the loader
        // decides when the callbacks run.
        _loader.RequestTextAsset("Settings", ParseSettingsXML);
        _loader.RequestTextAsset("Items_FirstPlayable", ParseItemsXML);
        _loader.RequestTextAsset("FloorAndDirtTypes", ParseFloorAndDirtTypesXML);

        _loader.RequestTextAsset("careers", CareerTextLoaded);
        _loader.RequestTextAsset("NamesAndFacts", NameTextLoaded);
        _loader.RequestTextAsset("quests", QuestTextLoaded);
        _loader.RequestTextAsset("AHouseType", HouseTypeDescriptionsLoaded);
    }

    private void NameTextLoaded( string text )
    {
        XMLReader reader = new XMLReader( );
        var nodes = reader.read( text);
        NameGenerator.init( nodes );
    }

    private void CareerTextLoaded( string text )
    {
        XMLReader reader = new XMLReader( );
        XMLNode doc = reader.read( text );
        CareerManager.Init( doc );
    }

    private void QuestTextLoaded( string text )
    {
        XMLReader reader = new XMLReader( );
        XMLNode doc = reader.read( text );
        QuestManager.instance.Init( doc , _globalDataModel );
    }

    private void HouseTypeDescriptionsLoaded( string text )
    {
        XMLReader reader = new XMLReader( );
        XMLNode doc = reader.read( text );
        HouseType.Init( doc );
    }

    private void ParseSettingsXML( string text )
    {
        XMLReader reader = new XMLReader();
        var nodes = reader.read(text);
        Settings.init( nodes);
    }

    /// <summary>
    /// Every objectDefinition element becomes one HouseholdItemDefinition; unknown attributes are
    /// ignored and unset ones keep the type's defaults. Numeric and boolean attributes go through
    /// Convert, which throws on text it cannot parse.
    /// </summary>
    private void ParseItemsXML( string text )
    {
        XMLReader reader = new XMLReader();
        XMLNode doc = reader.read( text );

        XPath path = new XPath();

        XMLNodeList nodes;
        nodes = path.parse( doc , "objectDefinition" );

        foreach ( XMLNode node in nodes )
        {
            HouseholdItemDefinition householdItem = new HouseholdItemDefinition();
            foreach ( KeyValuePair< string , string > att in node.attributes )
            {
                switch ( att.Key )
                {
                    case "name":
                        householdItem.name = att.Value;
                        break;
                    case "uid":
                        householdItem.uid = System.Convert.ToInt32( att.Value );
                        break;
                    case "key":
                        householdItem.key = att.Value;
                        break;
                    case "moveEnabled":
                        householdItem.moveEnabled = System.Convert.ToBoolean( att.Value );
                        break;
                    case "clickEnabled":
                        householdItem.clickEnabled = System.Convert.ToBoolean( att.Value );
                        break;
                    case "clickAction":
                        householdItem.clickAction = att.Value;
                        break;
                    case "hoverEnabled":
                        householdItem.hoverEnabled = System.Convert.ToBoolean( att.Value );
                        break;
                    case "charOrientation":
                        householdItem.charOrientation = System.Convert.ToInt32( att.Value );
                        break;
                    case "tooltip":
                        householdItem.tooltip = att.Value;
                        break;
                    case "allowMultiple":
                        householdItem.allowMultiple = System.Convert.ToBoolean( att.Value );
                        break;
                    case "disaster":
                        householdItem.disaster = att.Value;
                        break;
                }
            }
            // Writes a console line whenever an item with this one uid is parsed.
            if ( householdItem.uid == 410226 )
            {
                print( "******** Found " + householdItem.key + ", " + householdItem.tooltip );
            }
            // When a name repeats, the first definition stays and later ones are dropped.
            if ( !XMLData.houseHoldItems.ContainsKey( householdItem.name ) )
            {
                XMLData.houseHoldItems.Add( householdItem.name , householdItem );
            }
        }
    }

    private void ParseFloorAndDirtTypesXML( string text )
    {
        XMLReader reader = new XMLReader();
        XMLNode doc = reader.read( text );

        XPath path = new XPath();

        // Floor types are processed first, so if a dirt type repeats a floor type's src, the floor
        // entry is the one kept.
        ProcessFloorOrDirtTypes( path.parse( doc , "floortype" ) );
        ProcessFloorOrDirtTypes( path.parse( doc , "dirttype" ) );
    }

    private void ProcessFloorOrDirtTypes( XMLNodeList i_nodes )
    {
        foreach ( XMLNode node in i_nodes )
        {
            string src = node.attributes[ "src" ];
            string type = node.attributes[ "type" ];

            int newValue = 0;
            // Any type other than "indoor" or "outdoor" leaves the value at 0.
            switch ( type )
            {
                case "indoor":
                    newValue = (int)TileGrid.FloorType.INSIDE;
                    break;
                case "outdoor":
                    newValue = (int)TileGrid.FloorType.OUTSIDE;
                    break;
            }
            if ( !XMLData.floorAndDirtTypes.ContainsKey( src ) )
            {
                XMLData.floorAndDirtTypes.Add( src , newValue );
            }
        }
    }

    public static List< StaticItem > GetAllObjectsWithIdString( string id )
    {
        List< StaticItem > returnItems = new List< StaticItem >();
        foreach ( StaticItem item in staticItems )
        {
            // Matches by substring, not equality, so an id matches every ID containing it; an
            // empty id matches every item, since IndexOf returns 0 for it.
            if ( item.ID.IndexOf( id ) > -1 )
            {
                returnItems.Add( item );
            }
        }
        return returnItems;
    }

    // Returns the item with the passed in GameObject instanceID, or null
    public static StaticItem GetStaticItemByInstance( int id )
    {
        foreach ( StaticItem item in staticItems )
        {
            // Entries whose GameObject has been destroyed compare equal to null and are skipped.
            if ( item.gameObject != null && item.gameObject.GetInstanceID() == id )
            {
                return item;
            }
        }
        return null;
    }

    // Returns the item with the definition (or name) with the passed in string, or null
    public static StaticItem GetStaticItemByName( string name )
    {
        foreach ( StaticItem item in staticItems )
        {
            // Exact, case-sensitive comparison with Definition; the first match wins.
            if ( item.Definition == name )
            {
                return item;
            }
        }
        return null;
    }
}
