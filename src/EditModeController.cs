/*
 * The edit-mode controls (Resources/Gui/EditMode), put under the HUD's screen placement by HouseGame
 * when edit mode starts. The exit button leaves edit mode; the placement buttons (rotate and sell)
 * stand beside the item just put down, at the finger. Each button calls the house game.
 */
using UnityEngine;

public class EditModeController : MonoBehaviour
{
	[SerializeField]
	protected UIButton _exitButton;
	[SerializeField]
	protected GameObject _placement;
	[SerializeField]
	protected UIButton _rotateButton;
	[SerializeField]
	protected UIButton _sellButton;

	private HouseGame _houseGame;

	void Awake()
	{
		GameObject go = GameObject.Find("HouseGame");
		if (go != null)
		{
			_houseGame = go.GetComponent<HouseGame>();
		}
		if (_houseGame == null)
		{
			Debug.LogWarning("HouseGame not set and not found.");
		}

		_exitButton.AddInputDelegate(ExitPressed);
		_rotateButton.AddInputDelegate(RotatePressed);
		_sellButton.AddInputDelegate(SellPressed);
	}

	public void ShowExit(bool show)
	{
		_exitButton.gameObject.SetActive(show);
	}

	public void ShowPlacment(bool show)
	{
		_placement.SetActive(show);
	}

	/// <summary>
	/// Puts the placement buttons at the screen point (x, y) in pixels.
	/// </summary>
	public void MovePlacment(float x, float y)
	{
		// The GUI camera is orthographic and centred on the screen: one screen height spans twice
		// its orthographic size.
		float unitsPerPixel = 1f;
		Camera guiCamera = FindGuiCamera();
		if (guiCamera != null && guiCamera.orthographic)
		{
			unitsPerPixel = guiCamera.orthographicSize * 2f / Screen.height;
		}
		Vector3 local = _placement.transform.localPosition;
		_placement.transform.localPosition = new Vector3((x - Screen.width / 2f) * unitsPerPixel, (y - Screen.height / 2f) * unitsPerPixel, local.z);
	}

	private Camera FindGuiCamera()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			Camera c = t.GetComponent<Camera>();
			if (c != null)
			{
				return c;
			}
		}
		return null;
	}

	private void ExitPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			_houseGame.ExitEdit();
		}
	}

	private void RotatePressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			_houseGame.RotateItem();
		}
	}

	private void SellPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			_houseGame.SellItem();
		}
	}
}
