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

	public static PopupPanel FindPopupPanel()
	{
		if (_instance == null)
		{
			return null;
		}
		return _instance._popupPanel;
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
