/*
 * Builds the static list of gift items from the Gifts XML asset and provides lookups on it.
 * Loading waits until XMLStoreItemProvider reports its data ready, because each GiftItem is
 * created together with the store item of the same uid. The text is then requested through the
 * loader found in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class XMLGiftCatalogProvider : MonoBehaviour
{
    private const string GIFT_CATALOG = "giftCatalog";
    private const string STORE_ITEMS = "storeItems";

    // Where we can load our XML data (and other data) from.
    protected BraveBexLoader _loader;

    // Contains our list of all gift items
    public static List<GiftItem> giftItems = new List<GiftItem>( );

    /// <summary>
    /// Linear search that returns the first item with the uid, or null; duplicate uids in the XML
    /// are all kept, so later ones are never returned.
    /// </summary>
    public static GiftItem FindItemByUID( long uid )
    {
        foreach ( GiftItem item in giftItems )
        {
            if ( item.uid == uid )
            {
                return item;
            }
        }
        return null;
    }

    public static bool IsValidGiftItemID( long itemID )
    {
        bool isValidItemID = false;
        // Checks only fixed numeric ranges, not giftItems. The first four ranges exclude both
        // ends, so 20000 is rejected and 20001 accepted; the last four include their lower bound,
        // so 410000 is accepted.
        if ( ( itemID > 20000L && itemID < 50000L ) ||
             ( itemID > 120000L && itemID < 150000L ) ||
             ( itemID > 220000L && itemID < 250000L ) ||
             ( itemID > 320000L && itemID < 350000L ) ||
             ( itemID >= 410000L && itemID < 430000L ) ||
             ( itemID >= 460000L && itemID < 461000L ) ||
             ( itemID >= 470000L && itemID < 480000L ) ||
             ( itemID >= 530000L && itemID < 540000L )
           )
        {
            isValidItemID = true;
        }
        return isValidItemID;
    }

    // Use this for initialization
    void Awake()
    {
        // A new Loading level (a restart) reads the catalogue afresh instead of adding to the old one.
        giftItems = new List<GiftItem>( );
        GameObject go = GameObject.Find( "AssetLoader" );
        if ( go != null )
        {
            _loader = go.GetComponent< BraveBexLoader >( );
        }
        if ( _loader == null )
        {
            Debug.LogError( "Could Not Find AssetLoader Object.  This is a big problem for loading things."
                           );
        }

    }

    // Start is called just before any of the Update methods is called the first time.
    void Start()
    {
        // Init needs the store items loaded; when they are not ready, it subscribes to DataReady
        // instead of running now.
        if ( XMLStoreItemProvider.IsDataReady( ) )
        {
            Init( );
        }
        else
        {
            XMLStoreItemProvider.DataReady += Init;
        }
    }

    void OnDestroy()
    {
        // Removes the handler so a destroyed provider is not called when store data becomes ready;
        // removing a handler that was never added does nothing.
        XMLStoreItemProvider.DataReady -= Init;
    }

    private void Init()
    {
        _loader.RequestTextAsset( "Gifts" , InitFromXML );
    }

    // Create our list of GiftItem objects from XMLNodes
    private void InitFromXML( string i_giftsXMLText )
    {
        XMLReader reader = new XMLReader( );
        XMLNode doc = reader.read( i_giftsXMLText );

        XPath path = new XPath( );

        XMLNodeList nodes;
        nodes = path.parse( doc , "gift" );

        int rarity = -1;
        int price = -1;
        long uid = -1;
        string fbid = string.Empty;
        string name = string.Empty;
        string description = string.Empty;
        string iconName = string.Empty;

        foreach ( XMLNode node in nodes )
        {
            // Values are reset for every gift, so a missing attribute gives -1 or an empty string
            // instead of the previous gift's value.
            rarity = -1;
            price = -1;
            uid = -1;
            fbid = string.Empty;
            name = string.Empty;
            description = string.Empty;
            iconName = string.Empty;

            foreach ( KeyValuePair< string , string > att in node.attributes )
            {
                switch ( att.Key )
                {
                    case "uid":
                        uid = System.Convert.ToInt64( att.Value );
                        break;
                    case "fbid":
                        fbid = att.Value;
                        break;
                    case "rarity":
                        rarity = eItemRarity.GetTypeByName( att.Value );
                        break;
                    case "name":
                        name = att.Value;
                        break;
                    case "icon_name":
                        iconName = att.Value;
                        break;
                    case "description":
                        description = att.Value;
                        break;
                    case "price":
                        price = System.Convert.ToInt32( att.Value );
                        break;
                }
            } // end of foreach att

            // Each gift element is appended; one without a uid attribute keeps uid -1, which is
            // also what the store lookup receives.
            giftItems.Add( new GiftItem( uid , rarity , price , name , description , iconName , XMLStoreItemProvider.findItemByUID( uid ) , fbid ) );
        } // end of foreach node
    } // end of InitFromXML
} // end of XMLGiftCatalogProvider
