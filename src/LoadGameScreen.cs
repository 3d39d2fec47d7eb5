using UnityEngine;

/// <summary>
/// Displayed when a scene is first loaded and desplayed again after the scene 
///     is loaded and while the scene transitions out.
/// </summary>
public class LoadGameScreen : MonoBehaviour
{
    [SerializeField]
    private Texture movingTruckTexture;

    [SerializeField]
    private GUITexture movingTruck;

	private Rect startPosition;


    void Awake()
    {
        movingTruck.texture = movingTruckTexture;
    }

    void Start()
    {
        
        // Hidden unless a level load is under way: the same loading states LoadManager.Load checks.
        if (LoadManager.Instance.loadState != LoadManager.LoadState.LOAD_STATE_PRELOADER && LoadManager.Instance.loadState != LoadManager.LoadState.LOAD_STATE_GAME_LOADER && LoadManager.Instance.loadState != LoadManager.LoadState.LOAD_STATE_VISIT_LOADER)
        {
            gameObject.SetActive( false );
        }

        startPosition = new Rect(Screen.width / 4, (Screen.height / 2) - (movingTruckTexture.height / 2), movingTruckTexture.width, movingTruckTexture.height);
        movingTruck.pixelInset = startPosition;
        BraveBexUtils.DebugLog("Dims: " + Screen.width + "   " + Screen.height, (long)DebugLevel.Loading);
    }

    void Update()
    {
        float movingSpeed = 5;
        Rect movingTruckPosition = movingTruck.pixelInset;

        
        // 65% is just under the place this needs to go when the loadmanager comes down, the truck looks like
        //      it hits the middle of the drive way (instead of the right side).
        if (movingTruckPosition.x > ((Screen.width * .65) + movingTruckTexture.width + 5))
        {
            movingTruck.pixelInset = startPosition;
        }
        else
        {
            movingTruckPosition.x = movingTruckPosition.x + movingSpeed;
            movingTruck.pixelInset = movingTruckPosition;
        }
    }

    private void OnLevelWasLoaded(int level)
    {
    }
}
