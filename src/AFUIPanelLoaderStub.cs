using UnityEngine;

public class AFUIPanelLoaderStub : MonoBehaviour
{
    // The initial panel will be created when this stub is instantiated.
    protected UIPanelBase _panel;
    [SerializeField]
    protected string _panelResoucePath = string.Empty;

    public UIPanelBase Panel
    {
        get
        {
            return _panel;
        }
    }


    #region MonoBehaviour Implementation
    private void Awake()
    {
        AFUIPanelLoader.instance.RegisterPanelStub( this.gameObject.name, this );
    }
    #endregion

    /// <summary>
    /// Loads an instance of the panel from the resource path, also adds it as a child.
    /// </summary>
    /// <returns><see cref="UIPanelBase"/></returns>
    public UIPanelBase LoadPanel()
    {
        GameObject prefabGameObject = Resources.Load( _panelResoucePath ) as GameObject;
		if( prefabGameObject == null )
		{
			Debug.LogError( "Failed to Load a resource at path: " + _panelResoucePath + "  loading stopped.");
			return null;
		}
		
		GameObject newPanelGameObject = Object.Instantiate( prefabGameObject ) as GameObject;
		
		if( newPanelGameObject == null )
		{
			Debug.LogError( "Failed to instantiate the object loaded from the resource found at path: " + _panelResoucePath + "  loading stopped.");
			return null;
		}
		newPanelGameObject.transform.parent = this.transform;
		
		_panel = newPanelGameObject.GetComponent< AFUIPanel >();
		if( _panel == null )
		{
			Debug.Log( "Didn't get an AFUIPanel Component from panelgameobject named: " + newPanelGameObject.name );
			
			_panel = newPanelGameObject.GetComponent< UIPanel >();
			if( _panel == null )
			{
				Debug.Log( "Didn't get a UIPanel Component from panelgameobject named: " + newPanelGameObject.name );
			}
		}

        return _panel;
    }

    /// <summary>
    /// releases reference to the panels, then attempts to remove any unneeded resources in memory.
    /// </summary>
    public void ReleasePanel()
    {
        ReleasePanel( false );
    }

    public void ReleasePanel( bool callUnload )
    {
        if( _panel != null )
        {
            if( _panel is System.IDisposable )
            {
                ( _panel as System.IDisposable ).Dispose();
            }
            Destroy( _panel.gameObject );
        }
        else
        {
            Debug.Log( "ReleasePanel called on a stub with a null panel." );
        }

        _panel = null;

        if( callUnload )
        {
            // Leave it to unity to destroy other junk as needed...

            StartCoroutine( BraveBexUtils.CleanUpAfterDestruction() );
        }
    }
}
