using UnityEngine;
using System.Collections.Generic;

public class AFUIPanelLoader : System.IDisposable
{
	static protected AFUIPanelLoader _instance = null;
	static public AFUIPanelLoader instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new AFUIPanelLoader();
			}
            return _instance;
		}
	}

    /// <summary>
    /// This is slightly expensive, possibly just take the existing panel and instantiate the others.
    /// But it would cost a data count (extra string, but only causes list to grow when something is loaded?)
    /// </summary>
    protected const int MAX_PANELS_LOADED = 1;
    protected Dictionary<string, AFUIPanelLoaderStub> _registeredStubs = new Dictionary<string, AFUIPanelLoaderStub>();
    protected List<AFUIPanelLoaderStub> _loadedPanelStubs = new List<AFUIPanelLoaderStub>();

    // For compatibility with IDisposable
    public void Dispose()
    {
        _instance = null;
    }

    public void RegisterPanelStub( string name, AFUIPanelLoaderStub stub )
    {

        _registeredStubs[ name ] = stub;
    }

    public UIPanelBase LoadPanel( string i_stubName )
    {
        AFUIPanelLoaderStub stub = null;
        if( !_registeredStubs.TryGetValue( i_stubName, out stub ) )
        {
            Debug.Log( "stubName: " + i_stubName + " not found amongst registered stubs.  Make sure your asking for it by its correct name and that there is a stub for it" );
            return null;
        }

        return LoadPanel( stub );
    }

    public UIPanelBase LoadPanel( AFUIPanelLoaderStub i_stub )
    {
        if( i_stub == null )
        {
            Debug.LogError("LoadPanel got a null stub, exiting load.");
            return null;
        }

        // if necessary load the panel.  Its possible to be loaded just after dismiss or before bring in.
        if( !_loadedPanelStubs.Contains( i_stub ) )
        {
            if( i_stub.Panel == null )
            {
                i_stub.LoadPanel();
                // panel should be loaded by the stub, don't think I need to store it here.
            }
            else
            {
                Debug.Log( "A panel was not unloaded properly.  Panel's name: " + i_stub.Panel.name + "  Stub's name" + i_stub.name );
            }
        }
        else // panel already loaded.
        {
        }

        // remove the stub, but don't throw away its a set increasing?
        if( !_loadedPanelStubs.Remove( i_stub ) && ( _loadedPanelStubs.Count >= MAX_PANELS_LOADED ) )
        {
            AFUIPanelLoaderStub oldStub = _loadedPanelStubs[ 0 ];
            _loadedPanelStubs.RemoveAt( 0 );
            if( oldStub != null )
            {
                UIPanelManager.instance.RemoveChild( oldStub.Panel.gameObject );
                oldStub.ReleasePanel( true );
            }
            else
            {
                Debug.Log("older stub found to be null, check its type and that its not being set to null");
            }
        }
        if( i_stub.Panel != null )
        {
            _loadedPanelStubs.Add( i_stub );
        }

        return i_stub.Panel;
    }

    public bool UnloadPanel( string i_stubName )
    {
        AFUIPanelLoaderStub stub = null;
        if( !_registeredStubs.TryGetValue( i_stubName, out stub ) )
        {
            Debug.Log( "stubName: " + i_stubName + " not found amongst registered stubs.  Make sure your asking for it by its correct name and that there is a stub for it" );
            return false;
        }

        return UnloadPanel( stub );
    }

    public bool UnloadPanel( AFUIPanelLoaderStub i_stub )
    {
        bool success = false;

        if( i_stub == null )
        {
            Debug.LogError("UnloadPanel got a null stub, exiting load.");
            return false;
        }

        if( _loadedPanelStubs.Contains( i_stub ) )
        {
            _loadedPanelStubs.Remove( i_stub );
            if( i_stub.Panel != null )
            {
                if( i_stub.Panel.gameObject != null )
                {
                    UIPanelManager.instance.RemoveChild( i_stub.Panel.gameObject );
                }
                else
                {
                    Debug.Log( "A stubs Panel's gameobject was null when trying to unload the panel.");
                }
                i_stub.ReleasePanel( true );
                success = true;
            }
            else
            {
                Debug.Log( "A panel was not loaded properly.  Stub's name" + i_stub.name );
            }
        }
        else
        {
            Debug.Log( "Trying to unload a panel that wasn never loaded. Stub's name" + i_stub.name );
        }

        return success;
    }
}
