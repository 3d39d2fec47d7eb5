/*
 * Collects static helpers for formatting integers, percents and millisecond durations, shuffling
 * arrays and lists in place, unloading unused assets once per frame, raising events from list
 * changes, finding objects in the scene, and filtering log flags. The hierarchy helpers read
 * XMLData.houseHoldItems, so they give item names only after that dictionary has been filled. The
 * only state the helpers share is the flag that merges unload requests arriving while one is
 * already waiting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BraveBexUtils
{
    /// <summary>
    /// Inside this class, Action and Func resolve to these nested delegates, so the AFList events
    /// below use them rather than the System types.
    /// </summary>
    public delegate void Action();
    public delegate void Action<T1>( T1 arg1 );
    public delegate void Action<T1, T2>( T1 arg1 , T2 arg2 );
    public delegate void Action<T1, T2, T3>( T1 arg1 , T2 arg2 , T3 arg3 );
    public delegate void Action<T1, T2, T3, T4>( T1 arg1 , T2 arg2 , T3 arg3 , T4 arg4 );
    public delegate TResult Func<TResult>();
    public delegate TResult Func<T, TResult>( T arg );
    public delegate TResult Func<T1, T2, TResult>( T1 arg1 , T2 arg2 );
    public delegate TResult Func<T1, T2, T3, TResult>( T1 arg1 , T2 arg2 , T3 arg3 );
    public delegate TResult Func<T1, T2, T3, T4, TResult>( T1 arg1 , T2 arg2 , T3 arg3 , T4 arg4 );
    public interface IDisposable { void Dispose(); }
    /// <summary>
    /// Set while a CleanUpAfterDestruction coroutine is waiting for the end of the frame; it makes
    /// later calls in that window finish at once.
    /// </summary>
    private static bool _alreadyCalledAndWaitingForEndOfFrame = false;


    public static string PrettyPrintInt( int n )
    {
        return PrettyPrintInt( n , ",");
    }

    public static string PrettyPrintInt( int n , string delim )
    {
        return PrettyPrintInt( n , delim , 3 );
    }

    /// <summary>
    /// Walks the digits right to left, prepending each and inserting delim after every groupNum
    /// digits: 1234567 with "," and 3 gives "1,234,567".
    /// </summary>
    public static string PrettyPrintInt( int n , string delim , int groupNum )
    {
        string returnValue = string.Empty;
        string s = n.ToString( );
        int i = 1;
        for ( ; i < s.Length; i++ )
        {
            returnValue = s.Substring( s.Length - i , 1 ) + returnValue;
            // The '-' check keeps a delimiter from following a leading minus, so -123456 gives
            // "-123,456", not "-,123,456". groupNum must be nonzero, because i % 0 throws.
            if ( i % groupNum == 0 && s[ s.Length - i - 1 ] != '-' )
            {
                returnValue = delim + returnValue;
            }
        }
        // The loop stops before the first character, so it is prepended here; for a one-character
        // string such as "7" the loop body never runs.
        returnValue = s.Substring( s.Length - i , 1 ) + returnValue;
        return returnValue;
    }

    public static string PrettyPrintPercent( float n )
    {
        return PrettyPrintPercent( n , 4 );
    }

    public static string PrettyPrintPercent( float n , int numDigits )
    {
        return PrettyPrintPercent( (double)n , numDigits );
    }

    public static string PrettyPrintPercent( double n )
    {
        return PrettyPrintPercent( n , 4 );
    }

    /// <summary>
    /// Truncates the plain string form of n instead of rounding it, and does not multiply by 100:
    /// 12.3456 with 4 digits gives "12.3%", and 0.5 gives "0.5%". The decimal point counts as a
    /// digit, and Convert.ToString uses the current culture's separator.
    /// </summary>
    public static string PrettyPrintPercent( double n , int numDigits )
    {
        string s = System.Convert.ToString( n );
        if ( s.Length > numDigits )
        {
            s = s.Substring( 0 , numDigits );
        }
        return s + "%";
    }


    // Generates a string describing, to the second,
    // the length in time of the milliseconds that are passed in.
    public static string GetTimeString( double milliseconds )
    {
        // Each unit is floored out in turn and its share subtracted, so 90,061,000 ms gives "1
        // days 1 hours 1 minutes 1 seconds ", with no singular forms and a trailing space. Units
        // of zero are left out and fractional seconds are dropped.
        if ( milliseconds <= 0.0 )
            return "0 seconds";

        double rem = milliseconds;
        rem /= 1000;    // convert to seconds

        int days = (int)System.Math.Floor( rem / ( 60.0 * 60.0 * 24.0 ) );
        rem -= days * 60 * 60 * 24;

        int hours = (int)System.Math.Floor( rem / ( 60.0 * 60.0 ) );
        rem -= hours * 60 * 60;

        int minutes = (int)System.Math.Floor( rem / 60.0 );
        rem -= minutes * 60;

        int seconds = (int)rem;

        string returnString = string.Empty;

        if ( days != 0 )
            returnString += days + " days ";

        if ( hours != 0 )
            returnString += hours + " hours ";

        if ( minutes != 0 )
            returnString += minutes + " minutes ";

        if ( seconds != 0 )
            returnString += seconds + " seconds ";

        // Reached when the input is positive but under one second, such as 500 ms.
        if ( returnString == string.Empty )
            returnString = "0 seconds";

        return returnString;
    }

    // this function will randomize any array using the Fisher-Yates shuffle process
    public static object[ ] RandomizeArray( object[ ] inputArray )
    {
        // Shuffles in place and returns the same array. Unity's integer Random.Range excludes its
        // upper bound, so j runs from 0 to i and an element can stay where it is, as Fisher-Yates
        // requires. Arrays of length 0 or 1 come back unchanged, and a null array throws.
        int i = inputArray.Length;
        while ( i > 1 )
        {
            i--;
            int j = Random.Range( 0 , i + 1 );
            object tempobj = inputArray[ j ];
            inputArray[ j ] = inputArray[ i ];
            inputArray[ i ] = tempobj;
        }
        return inputArray;
    }

    /// <summary>
    /// Same in-place shuffle as the object[] overload, typed so that callers need no cast.
    /// </summary>
    public static T[ ] RandomizeArray<T>( T[ ] inputArray )
    {
        int i = inputArray.Length;
        while ( i > 1 )
        {
            i--;
            int j = Random.Range( 0 , i + 1 );
            T tempobj = inputArray[ j ];
            inputArray[ j ] = inputArray[ i ];
            inputArray[ i ] = tempobj;
        }
        return inputArray;
    }

    /// <summary>
    /// Builds a shuffled copy by repeatedly moving a random element out of inputList, which leaves
    /// the caller's list empty. It is an instance method, unlike the other helpers, so it needs a
    /// BraveBexUtils object.
    /// </summary>
    private List< E > MixList< E >( List< E > inputList )
    {
        List< E > returnList = new List< E >( );
        int randIndex = 0;
        while ( inputList.Count > 0 )
        {
            randIndex = Random.Range( 0 , inputList.Count );
            returnList.Add( inputList[ randIndex ] );
            inputList.RemoveAt( randIndex );
        }
        return returnList;

    }

    public static void ShuffleList< E >( IList< E > list )
    {
        if ( list.Count > 1 )
        {
            // Walks down from the end, swapping each slot with a random slot at or below it; the
            // final pass, i = 0, can only swap the first element with itself.
            for ( int i = list.Count - 1; i >= 0; i-- )
            {
                E tempObject = list[ i ];
                int j = Random.Range( 0 , i + 1 );
                list[ i ] = list[ j ];
                list[ j ] = tempObject;
            }
        }
    }

    /// <summary>
    /// Must be run with StartCoroutine. The first call waits for the end of the current frame and
    /// then unloads unreferenced assets. Calls made during that wait see the flag set and end at
    /// once, so several destructions in one frame lead to a single unload.
    /// </summary>
    public static IEnumerator CleanUpAfterDestruction( )
    {
        if ( !_alreadyCalledAndWaitingForEndOfFrame )
        {
            _alreadyCalledAndWaitingForEndOfFrame = true;
            yield return new WaitForEndOfFrame();

            Resources.UnloadUnusedAssets();

            _alreadyCalledAndWaitingForEndOfFrame = false;
        }
    }

    /// <summary>
    /// A List whose AFAdd and AFRemove also raise events; the inherited Add, Remove and other List
    /// methods change the contents without raising anything.
    /// </summary>
    public class AFList< T > : List< T >
    {
        public event Action< T > OnAdd;
        public event Action< T > OnRemove;
        public event Action OnChange;

        public AFList()
            : base()
        {
        }

        public void AFAdd( T item )
        {
            base.Add( item );
            if ( OnAdd != null )
                OnAdd( item );
            if ( OnChange != null )
                OnChange( );
        }

        /// <summary>
        /// OnRemove and OnChange fire even when the item was absent and Remove returned false; the
        /// return value is the only sign that nothing was removed.
        /// </summary>
        public bool AFRemove( T item )
        {
            bool retVal = base.Remove( item );
            if ( OnRemove != null )
                OnRemove( item );
            if ( OnChange != null )
                OnChange( );
            return retVal;
        }

        /// <summary>
        /// Replaces this list's subscribers with the other list's current delegates instead of
        /// adding to them; handlers added to either list afterwards are not shared.
        /// </summary>
        public void CopyEvents( AFList< T > i_list)
        {
            this.OnAdd = i_list.OnAdd;
            this.OnRemove = i_list.OnRemove;
            this.OnChange = i_list.OnChange;
        }
    }

    /// <summary>
    /// Climbs from the hit transform through its parents until the name is a key of
    /// XMLData.houseHoldItems, the parent is named "Items", or the root is reached. The name where
    /// the walk stops is returned even if it is not an item key.
    /// </summary>
    public static string GetHitItemsName( Transform i_hitXform )
    {
        Transform hit = i_hitXform;
        string hitName = hit.gameObject.name;
        bool isItem = XMLData.houseHoldItems.ContainsKey( hitName ); // is this really an XML recognized name for an household item?

        // loop up through the hit chain until you hit one marked as an item
        // then get it's correct XML name - I think we can safely assume that the main game object name
        // will be an item name, for now anyway
        while ( !isItem && 
                hit.parent != null && 
                hit.parent.gameObject.name != "Items" )
        {
            hit = hit.parent;
            hitName = hit.gameObject.name;
            isItem = XMLData.houseHoldItems.ContainsKey( hitName );
        }
        return hitName;
    }

    /// <summary>
    /// Returns the ancestor, or the transform itself, that sits directly under an object named
    /// "Items"; with no such ancestor the walk ends at the root and the root's GameObject is
    /// returned.
    /// </summary>
    public static GameObject GetItemsBaseGameObject(Transform i_xform)
    {
        Transform hit = i_xform;

        // loop up through the hierarchy until the parent is the "Items" container
        while ( hit != null && hit.parent != null && hit.parent.gameObject.name != "Items" )
        {
            hit = hit.parent;
        }
        return hit.gameObject;
    }
    /// <summary>
    /// Checks only MonoBehaviour components, in GetComponents order, casting each with as, so T may
    /// be an interface; returns null when none match.
    /// </summary>
    public static T GetFirstComponentOfType<T>( GameObject i_go ) where T : class
    {
        T item = null;

        MonoBehaviour[ ] mbs = i_go.GetComponents<MonoBehaviour>( );
        foreach ( MonoBehaviour mb in mbs )
        {
            item = mb as T;
            if ( item != null )
            {
                break;
            }
        }
        return item;

    }

    /// <summary>
    /// GetComponentsInChildren also returns the parent, already checked above, and by default
    /// covers only active children, depth first; the first transform with a matching name wins when
    /// names repeat.
    /// </summary>
    public static Transform FindTransform( Transform parent , string name )
    {
        if ( parent.name == name )
        {
            return parent;
        }
        
        Transform[] children = parent.GetComponentsInChildren<Transform>( );
        foreach ( Transform child in children )
        { 
            if(child.name == name)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// GameObject.Find sees only active objects; when nothing is found the error is logged and null
    /// is still returned, so callers must handle null.
    /// </summary>
    public static GameObject GetItSafely( string objectName )
    {
        GameObject go = GameObject.Find( objectName );
        if ( go == null )
        {
            Debug.LogError( "Couldn't find " + objectName + " in the scene. Check the call stack." );
        }
        return go;
    }
    
    /// <summary>
    /// Looks up the component by its type name string; a missing object returns null after the
    /// first overload has already logged, and a missing component logs its own error.
    /// </summary>
    public static Component GetItSafely( string objectName , string component )
    {
        GameObject go = BraveBexUtils.GetItSafely( objectName );
        if ( go != null )
        {
            Component comp = go.GetComponent( component );
            if ( comp == null )
            {
                Debug.LogError( "No component of type " + component + " exists on GameObject " + objectName );
            }
            return comp;
        }
        return null;
    }

    public static T GetItSafely<T>( string objectName ) where T : Component
    {
        GameObject go = BraveBexUtils.GetItSafely( objectName );
        if ( go != null )
        {
            T comp = go.GetComponent<T>( );
            if ( comp == null )
            {
                Debug.LogError( "No component of type " + typeof( T ).ToString( ) + " exists on GameObject " + objectName );
            }
            return comp;
        }
        return null;
    }

    /// <summary>
    /// A type passes only if all four tests pass: editor-only types are dropped outside the editor,
    /// internal-only types are always dropped, and the type must share a bit with logging_flags in
    /// the type range (bits 0–23) and another in the level range (bits 24–27).
    /// </summary>
    public static bool ShouldLog(long type)
    {
        if((!Application.isEditor) && ( ( type & LF_EDITOR_ONLY ) != 0 ) )
        {
            return false;
        }

        if ( ( type & LF_INTERNAL_ONLY ) != 0)
        {
            return false;
        }

        if ( ( type & BraveBexUtils.logging_flags & LF_ALL_TYPES ) == 0)
        {
            return false;
        }

        if ( ( type & BraveBexUtils.logging_flags & LF_ALL_LEVELS ) == 0 )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Every DebugLog and DebugLogWarning overload returns at once, so their messages are discarded
    /// and the context and type arguments have no effect.
    /// </summary>
    public static void DebugLog(object message)
    {
        return; // no rogue messages
    }
    public static void DebugLog( object message , Object context )
    {
        return; // no rogue messages
    }
    public static void DebugLog( object message , long type)
    {
        return; // no rogue messages
    }
    public static void DebugLog( object message , Object context , long type )
    {
        return; // no rogue messages
    }

    /// <summary>
    /// The error overloads always forward to Debug.LogError; the type argument is accepted but
    /// ShouldLog is not consulted.
    /// </summary>
    public static void DebugLogError(object message)
    {
        Debug.LogError(message);
    }
    public static void DebugLogError( object message , Object context )
    {
        Debug.LogError(message, context);
    }
    public static void DebugLogError(object message, long type)
    {
        Debug.LogError(message);
    }
    public static void DebugLogError( object message , Object context , long type )
    {
        Debug.LogError( message , context );
    }

    public static void DebugLogWarning( object message )
    {
        return; // no rogue messages
    }
    public static void DebugLogWarning( object message , Object context )
    {
        return; // no rogue messages
    }
    public static void DebugLogWarning( object message , long type)
    {
        return; // no rogue messages
    }
    public static void DebugLogWarning( object message , Object context , long type )
    {
        return; // no rogue messages
    }

    /// <summary>
    /// Type flags use bits 0–23 and importance levels use bits 24–27, so one long can carry both
    /// and ShouldLog can mask each range separately.
    /// </summary>
    public const long LF_SERVICE_RESULTS    = 1 << 0;
    private const long LF_ALL_TYPES = 0x00ffffff; // bits 0-23 are for specific types of information/status
    private const long LF_GENERAL           = 1 << 24; // standard messages, rated low importance
    private const long LF_WARNINGS          = 1 << 25;
    private const long LF_ERRORS            = 1 << 26;
    private const long LF_ALL_LEVELS = 0x0f000000; // bits 24-27 are for level of importance, LF_ERRORS > LF_WARNINGS > LF_GENERAL
    private const long LF_ALL_TYPES_AND_LEVELS = LF_ALL_TYPES | LF_ALL_LEVELS;
    public const long LF_INTERNAL_ONLY = 1 << 28;
    public const long LF_EDITOR_ONLY        = 1 << 29;
    private const long LF_DEBUG_ONLY = 1 << 30;
    /// <summary>
    /// The L suffix keeps the shift in 64-bit arithmetic; an int 1 &lt;&lt; 31 is negative and,
    /// widened to long, would set every bit from 31 through 63.
    /// </summary>
    private const long LF_DISABLE_ALL       = 1L << 31;

    /// <summary>
    /// Holds only the three level bits and none in the type range 0–23, so with these settings
    /// ShouldLog's type test fails for every type.
    /// </summary>
    public const long logging_flags = LF_GENERAL | LF_WARNINGS | LF_ERRORS;
}
