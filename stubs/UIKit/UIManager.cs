// Stand-in for the UI kit's UIManager (UI cameras; no rays are cast: the host says when its touch is on a control).
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager s_instance;

	// Set by the host (and the gesture stand-in) while its current touch is on a UI control.
	public static bool PointerOverUI = false;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
	public TextAsset defaultFont;
	public bool warnOnNonUiHits = true;

	// The manager in the scene; one is made if there is none.
	public static UIManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = Object.FindObjectOfType(typeof(UIManager)) as UIManager;
				if (s_instance == null)
				{
					s_instance = new GameObject("UIManager").AddComponent<UIManager>();
				}
			}
			return s_instance;
		}
	}

	public static bool Exists()
	{
		if (s_instance == null)
		{
			s_instance = Object.FindObjectOfType(typeof(UIManager)) as UIManager;
		}
		return s_instance != null;
	}

	protected virtual void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
		}
	}

	protected virtual void OnDestroy()
	{
		if ((object)s_instance == (object)this)
		{
			s_instance = null;
		}
	}

	// The UI cameras, for level files ("UICamera,Other/Camera"): each hits every layer.
	public Camera[] Cameras
	{
		get
		{
			Camera[] cams = new Camera[uiCameras.Length];
			for (int i = 0; i < cams.Length; i++)
			{
				cams[i] = uiCameras[i] == null ? null : uiCameras[i].camera;
			}
			return cams;
		}
		set
		{
			uiCameras = new EZCameraSettings[0];
			if (value != null)
			{
				foreach (Camera cam in value)
				{
					AddCamera(cam, -1, Mathf.Infinity, 0);
				}
			}
		}
	}

	public bool DidAnyPointerHitUI()
	{
		return PointerOverUI;
	}

	public void AddCamera(Camera cam, LayerMask mask, float depth, int rayDepth)
	{
		EZCameraSettings s = new EZCameraSettings();
		s.camera = cam;
		s.mask = mask;
		s.depth = depth;
		s.rayDepth = rayDepth;
		List<EZCameraSettings> list = new List<EZCameraSettings>(uiCameras);
		list.Add(s);
		uiCameras = list.ToArray();
	}

	public void RemoveCamera(int index)
	{
		if (index < 0 || index >= uiCameras.Length)
		{
			return;
		}
		List<EZCameraSettings> list = new List<EZCameraSettings>(uiCameras);
		list.RemoveAt(index);
		uiCameras = list.ToArray();
	}
}
