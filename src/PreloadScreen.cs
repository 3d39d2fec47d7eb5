/// <summary>
/// Sets up the preload screen from the attached components.
/// </summary>
public class PreloadScreen : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// The background image.
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GUITexture backgound;

    /// <summary>
    /// The loading graphic or text when the application launches.
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject loadingText;

    /// <summary>
    /// The laoding graphic indicating that game is waiting to finish launching.
    /// </summary>
    [UnityEngine.SerializeField]
    private SpinnySprite loadingGraphic;
    
    /// <summary>
    /// To stretch the background image or keep the aspect ratio.
    /// </summary>
    public bool stretchBackground;

    private void Awake()
    {
    } // end method - Awake()

    /// <summary>
    /// Set up the preload screen. If the background gets stretched, a thin line may appear on the which is a missing pixel on the texture.
    /// </summary>
    private void Start()
    {
        if (backgound == null || loadingText == null || loadingGraphic == null)
        {
            UnityEngine.Debug.Log("Component References Not Set Up In Preload Screen");
        }

        UnityEngine.Rect pixelInset = new UnityEngine.Rect(0, 0, backgound.texture.width, backgound.texture.height);

        if (stretchBackground)
        {
            pixelInset.width = UnityEngine.Screen.width;
            pixelInset.height = UnityEngine.Screen.height;
        }
        else
        {
            //if the background is larger then the screen
            float aspect = (float) backgound.texture.width/backgound.texture.height;
            if (backgound.texture.width > UnityEngine.Screen.width)
            {
                pixelInset.width = UnityEngine.Screen.width;
                pixelInset.height = pixelInset.width/aspect;
            }
            if (backgound.texture.height > UnityEngine.Screen.height)
            {
                pixelInset.height = UnityEngine.Screen.height;
                pixelInset.width = pixelInset.height*aspect;
            }
            pixelInset.x = UnityEngine.Screen.width/2 - pixelInset.width/2;
            pixelInset.y = UnityEngine.Screen.height/2 - pixelInset.height/2;
        }

        backgound.pixelInset = pixelInset;

    } // end method - Start()

    /// <summary>
    /// Turn this off when the level loads.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (level != (int)LoadManager.Levels.LEVEL_LOADER && level != (int)LoadManager.Levels.LEVEL_EMPTY)
        {
            loadingText.gameObject.SetActive(false);
            loadingGraphic.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    } // end method - OnLevelWasLoaded()

}
