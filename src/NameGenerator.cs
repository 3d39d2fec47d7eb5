/*
 * Keeps name and fun-fact pools for each gender, filled from XML by init and sampled at random
 * afterwards. Row 0 takes Male elements and row 1 takes Female ones, so the gender argument must
 * be 0 or 1, and init must run before either getter.
 */
using UnityEngine;

public class NameGenerator
{
    static string[][] _nameArray = new string[ 2 ][ ];
    static string[][] _factArray = new string[ 2 ][ ];

    public static void init( XMLNode i_namesXMLData )
    {
        // Rows are fixed at 30 names and 24 facts; extra XML entries throw
        // IndexOutOfRangeException and missing ones leave null slots.
        _nameArray[0] = new string[30];
        _nameArray[1] = new string[30];

        _factArray[ 0 ] = new string[ 24 ];
        _factArray[ 1 ] = new string[ 24 ];
        XPath path = new XPath();

        XMLNodeList nameFields;
        // Only the first Names element is read; children with other tag names are skipped.
        nameFields = path.parse( i_namesXMLData , "Names" )[ 0 ].children;
        int n = 0;
        int m = 0;
        foreach ( XMLNode node in nameFields )
        {
            if ( node.tagName == "Male" )
            {
                _nameArray[0][n] = node.attributes["name"];
                n++;
            }
            else if ( node.tagName == "Female" )
            {
                _nameArray[1][m] = node.attributes["name"];
                m++;
            }
        }

        XMLNodeList factFields;
        factFields = path.parse( i_namesXMLData , "FunFacts" )[ 0 ].children;
        n = 0;
        m = 0;
        foreach ( XMLNode node in factFields )
        {
            if ( node.tagName == "Male" )
            {
                _factArray[ 0 ][ n ] = node.attributes[ "fact" ];
                n++;
            }
            else if ( node.tagName == "Female" )
            {
                _factArray[ 1 ][ m ] = node.attributes[ "fact" ];
                m++;
            }
        }
    }

    public static string getRandomName( int gender, string[] exclusions = null )
    {
        // Clones the row so that nulling excluded names affects only this call's pool.
        string[] names = (string[])_nameArray[ gender ].Clone( );
        
        // if we're given a list of names to exclude, take them out of the pool for this generation
        if ( exclusions != null )
        {
            foreach ( string ex in exclusions )
            {
                int removeIndex = -1;
                for ( int i = 0, l = names.Length; i < l; i++ )
                {
                    if ( names[i] == ex )
                    {
                        removeIndex = i;
                        break;
                    }
                }
                if ( removeIndex >= 0 )
                {
                    // Only the first slot holding each excluded name is cleared, so a name that
                    // appears twice in the pool can still be drawn.
                    names[ removeIndex ] = null;
                }
            }
        }

        string returnValue = null;
        // Draws again until a non-null slot comes up, which skips both excluded and unfilled
        // slots; at least one non-null name must remain, or the loop never ends.
        while ( returnValue == null )
        {
            returnValue = names[ Random.Range( 0 , names.Length ) ];
        }

        return returnValue;
    }

    public static string getRandomFact ( int gender )
    {
        // Unfilled fact slots are not skipped, so this returns null when it picks a slot left
        // empty because the XML held fewer than 24 facts.
        string[] facts = _factArray[ gender ];
        int randIndex = Random.Range( 0 , facts.Length );
        string returnValue = facts[ randIndex ];
        return returnValue;
    }

}
