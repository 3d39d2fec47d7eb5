/*
 * The game's popup queue, on the "EZGUIController" object of the Loading level (kept across loads)
 * together with the one PopupPanel every popup is shown in. AddPopup queues a popup and shows it
 * when no other popup is up; the PopupPanel calls RemovePopup when it is dismissed, which drops
 * that popup and shows the next one in line. A popup given no button labels gets one "OK" button,
 * which the PopupPanel closes itself on; an empty label list gives a popup without buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class EZGUIController : MonoBehaviour
{
	[SerializeField]
	private PopupPanel _popupPanel = null;

	/// <summary>
	/// The disaster dialog (repair, claim, ignore, watch a video), beside the PopupPanel; the
	/// DisasterManager fills it and brings it in itself.
	/// </summary>
	public UIPanel disasterPopupPanel = null;

	private static EZGUIController _instance = null;

	// The popups waiting to be shown; the first one is the one showing.
	private List<PopupData> _popups = new List<PopupData>();

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// The debug panel's pages of shortcuts, made afresh and initialised each time the house game
	/// is loaded (its actions reach the house there).
	/// </summary>
	public static DebugPanelController debugPanelController;

	void OnLevelWasLoaded(int level)
	{
		if (level != (int)LoadManager.Levels.LEVEL_HOUSE_GAME)
		{
			return;
		}
		if (debugPanelController != null)
		{
			debugPanelController.Dispose();
		}
		debugPanelController = new DebugPanelController();
		debugPanelController.Init(BraveBexUtils.GetItSafely<GlobalDataModel>("Data Model/GlobalDataModel"));
	}

	public static PopupPanel FindPopupPanel()
	{
		if (_instance == null)
		{
			return null;
		}
		return _instance._popupPanel;
	}

	/// <summary>
	/// True while a mini-game is being played.
	/// </summary>
	public static bool minigameActive { get; set; }

	/// <summary>
	/// Shows the popup first in line again, if there is one: a mini-game's end popup borrows the
	/// PopupPanel, so a popup queued during the game comes back when the game is done.
	/// </summary>
	public static void NextPopup()
	{
		if (_instance != null && _instance._popups.Count > 0)
		{
			_instance.ShowFirstPopup();
		}
	}

	/// <summary>
	/// Brings the view back to the character: its own camera, which follows it, takes over from the
	/// free-moving Camera2.
	/// </summary>
	public static void PointCameraAtHead(Character character)
	{
		if (character == null || character.playerCamera == null)
		{
			return;
		}
		GameObject cam2 = GameObject.Find("Camera2");
		if (cam2 != null && cam2.camera != null)
		{
			cam2.camera.enabled = false;
		}
		character.playerCamera.SetActive(true);
	}

	// The panel the code redemption screen goes back to when it is done.
	private static string _codeRedemptionReturnPanel;

	/// <summary>
	/// Brings in the gift-code screen (panel "CodeRedemptionPanel"); Done goes back to returnPanel.
	/// </summary>
	public static void BringInCodeRedemption(string returnPanel)
	{
		_codeRedemptionReturnPanel = returnPanel;
		UIPanelManager.instance.BringIn("CodeRedemptionPanel");
	}

	public static void DismissCodeRedemption()
	{
		DismissCodeRedemption(true);
	}

	/// <summary>
	/// Takes the gift-code screen away, back to the panel that brought it in or (false) to the house.
	/// </summary>
	public static void DismissCodeRedemption(bool returnToPanel)
	{
		if (returnToPanel && !string.IsNullOrEmpty(_codeRedemptionReturnPanel))
		{
			UIPanelManager.instance.BringIn(_codeRedemptionReturnPanel);
		}
		else
		{
			UIPanelManager.instance.Dismiss();
		}
		_codeRedemptionReturnPanel = null;
	}

	public static void AddPopup(string title, string message)
	{
		AddPopup(title, message, new string[] { "OK" }, null, null);
	}

	public static void AddPopup(string title, string message, BraveBexUtils.Action closeHandler)
	{
		AddPopup(title, message, new string[] { "OK" }, closeHandler, null);
	}

	public static void AddPopup(string title, string message, string[] buttonLabels)
	{
		AddPopup(title, message, buttonLabels, null, null);
	}

	public static void AddPopup(string title, string message, string[] buttonLabels, EZInputDelegate[] buttonHandlers)
	{
		AddPopup(title, message, buttonLabels, null, buttonHandlers);
	}

	private static void AddPopup(string title, string message, string[] buttonLabels, BraveBexUtils.Action closeHandler, EZInputDelegate[] buttonHandlers)
	{
		if (_instance == null)
		{
			Debug.LogError("No EZGUIController to show the popup: " + title);
			return;
		}
		_instance._popups.Add(new PopupData(title, message, buttonLabels, closeHandler, buttonHandlers));
		if (_instance._popups.Count == 1)
		{
			_instance.ShowFirstPopup();
		}
	}

	/// <summary>
	/// Drops the popup that was showing and shows the next one, if any.
	/// </summary>
	public static void RemovePopup()
	{
		if (_instance == null || _instance._popups.Count == 0)
		{
			return;
		}
		_instance._popups.RemoveAt(0);
		if (_instance._popups.Count > 0)
		{
			_instance.ShowFirstPopup();
		}
	}

	private void ShowFirstPopup()
	{
		if (_popupPanel == null)
		{
			Debug.LogError("No PopupPanel to show the popup in: " + _popups[0].title);
			_popups.Clear();
			return;
		}
		PopupData popup = _popups[0];
		// The panel may never have been shown yet; its Start (run once) hooks up its buttons.
		_popupPanel.Start();
		_popupPanel.Init(popup.title, popup.message, popup.buttonLabels, popup.closeHandler, popup.buttonHandlers, true);
		_popupPanel.BringIn();
	}
}
