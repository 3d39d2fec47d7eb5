/*
 * Before the base placement runs, resolves the target transform from a scene path when either axis
 * is aligned to a target. After base setup, it fills in a render camera if none was assigned
 * before Awake: first the UIManager camera at the configured index, then Camera.main.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("MelreTor/AFEZScreenPlacement")]
[ExecuteInEditMode]
public class AFEZScreenPlacement : EZScreenPlacement
{
    [SerializeField]
    private int _uiCameraIndex = 0;

    [SerializeField]
    private string _targetObjectPath = string.Empty;

	protected override void Awake()
	{
        // Captured before base.Awake(), so only a camera assigned before Awake counts as set; any
        // other value is replaced below.
        bool renderCameraSet = (renderCamera != null);

		if( relativeTo.horizontal == HORIZONTAL_ALIGN.TARGET || relativeTo.vertical == VERTICAL_ALIGN.TARGET )
		{
            if (_targetObjectPath != string.Empty)
            {
                // If the path finds nothing, relativeObject keeps its inspector value.
                GameObject targetObject = GameObject.Find(_targetObjectPath);
                if (targetObject != null)
                {
                    relativeObject = targetObject.transform;
                }
            }
		}

        base.Awake();

        if (renderCameraSet)
        {
        }
        else if (UIManager.Exists() && UIManager.instance.uiCameras[_uiCameraIndex].camera != null)
        {
            renderCamera = UIManager.instance.uiCameras[_uiCameraIndex].camera;
        }
        else
        {
            renderCamera = Camera.main;
        }
	}
}
