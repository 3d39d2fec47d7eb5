// Part of the UI-kit stand-in: the host's UI commands (tap a control, type into a text field, show the screen's texts).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class UIHost
{
	// The control the last successful Tap reached, and its path from the root.
	public static AutoSpriteControlBase LastTapped { get; private set; }
	public static string LastTappedPath { get; private set; }

	public static void Reset()
	{
		LastTapped = null;
		LastTappedPath = null;
		UIManager.PointerOverUI = false;
	}

	// A tap on the active control whose object is name (a name, or a path "A/B" matched against the end of
	// the object's path; "NAME#K" is the K-th of the same-named siblings, as show prints them). Visible,
	// enabled controls are preferred. The control gets PRESS, RELEASE and TAP.
	// Returns "" or an error line.
	public static string Tap(string name)
	{
		string error;
		AutoSpriteControlBase c = FindControl<AutoSpriteControlBase>(name, "control", out error);
		if (c == null)
		{
			return error;
		}
		if (!IsVisible(c))
		{
			return "error: control " + name + " is hidden";
		}
		if (!c.controlIsEnabled)
		{
			return "error: control " + name + " is disabled";
		}
		LastTapped = c;
		LastTappedPath = PathOf(c.transform);
		Vector3 pos = ScreenPosition(c);
		UIManager.PointerOverUI = true;
		try
		{
			foreach (POINTER_INFO.INPUT_EVENT evt in new[] { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.RELEASE, POINTER_INFO.INPUT_EVENT.TAP })
			{
				if (c == null)
				{
					break;
				}
				POINTER_INFO ptr = new POINTER_INFO();
				ptr.evt = evt;
				ptr.targetObj = c;
				ptr.devicePos = pos;
				ptr.origPos = pos;
				c.OnInput(ref ptr);
			}
		}
		finally
		{
			UIManager.PointerOverUI = false;
		}
		return "";
	}

	// Types text into the text field name: it takes focus (focus delegates), gets the text
	// (value-changed delegates) and commits (commit delegates, then its methodToInvoke).
	public static string Type(string name, string text)
	{
		string error;
		UITextField f = FindControl<UITextField>(name, "text field", out error);
		if (f == null)
		{
			return error;
		}
		if (!IsVisible(f))
		{
			return "error: text field " + name + " is hidden";
		}
		if (!f.controlIsEnabled)
		{
			return "error: text field " + name + " is disabled";
		}
		f.GotFocus();
		f.TypeText(text);
		f.Commit();
		return "";
	}

	// What the screen shows: each panel manager's current panel, then every active, visible text (labels,
	// control texts, text-field texts) as "path: text" in hierarchy order; line breaks in a text show as \n.
	// An object with same-named siblings shows as "NAME#K" (K from 1); an enabled toggle button without
	// text (a picture tile) shows its state and its place on screen as "[StateName @x,y]"; a progress bar
	// shows its value as "[N%]".
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UIPanelManager)))
		{
			UIPanelManager m = (UIPanelManager)o;
			UIPanelBase cur = m.CurrentPanel;
			sb.Append("panel: ").Append(m.name).Append(" -> ").Append(cur != null ? cur.name : "(none)").Append('\n');
		}
		foreach (GameObject root in PlayerHost.RootObjects())
		{
			ShowTree(root.transform, null, sb);
		}
		return sb.ToString();
	}

	private static void ShowTree(Transform t, string prefix, StringBuilder sb)
	{
		GameObject go = t.gameObject;
		if (!go.activeSelf || ZeroScale(t))
		{
			return;
		}
		string path = prefix == null ? ShownName(t) : prefix + "/" + ShownName(t);
		string text = ShownText(go);
		if (!string.IsNullOrEmpty(text))
		{
			sb.Append(path).Append(": ").Append(text).Append('\n');
		}
		for (int i = 0; i < t.childCount; i++)
		{
			ShowTree(t.GetChild(i), path, sb);
		}
	}

	// The text go shows, or null: a control's text (on its label), or a label's that belongs to no control.
	private static string ShownText(GameObject go)
	{
		AutoSpriteControlBase c = go.GetComponent<AutoSpriteControlBase>();
		if (c != null)
		{
			if (c.IsHidden())
			{
				return null;
			}
			UIProgressBar bar = c as UIProgressBar;
			if (bar != null)
			{
				return "[" + Mathf.Round(bar.Value * 100f) + "%]";
			}
			SpriteText label = c.FindSpriteText();
			if (label != null)
			{
				return label.IsHidden() ? null : Clean(label.DisplayString);
			}
			UIStateToggleBtn toggle = c as UIStateToggleBtn;
			if (string.IsNullOrEmpty(Clean(c.text)) && toggle != null && c.controlIsEnabled && toggle.StateName.Length > 0)
			{
				Vector3 pos = ScreenPosition(c);
				return "[" + toggle.StateName + " @" + Mathf.Round(pos.x) + "," + Mathf.Round(pos.y) + "]";
			}
			return Clean(c.text);
		}
		SpriteText st = go.GetComponent<SpriteText>();
		if (st == null || st.IsHidden())
		{
			return null;
		}
		Transform parent = go.transform.parent;
		if (parent != null)
		{
			AutoSpriteControlBase owner = parent.GetComponent<AutoSpriteControlBase>();
			if (owner != null && owner.FindSpriteText() == st)
			{
				return null;
			}
		}
		return Clean(st.DisplayString);
	}

	private static string Clean(string s)
	{
		if (s == null)
		{
			return null;
		}
		s = s.Trim();
		return s.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\\n");
	}

	#region finding
	// Active controls of type T whose object matches name; the visible, enabled ones first, then in
	// hierarchy order. Exact names are tried before names in any case.
	private static T FindControl<T>(string name, string what, out string error) where T : AutoSpriteControlBase
	{
		error = "";
		string[] parts = name.Trim().Trim('/').Split('/');
		if (parts.Length == 0 || parts[0].Length == 0)
		{
			error = "error: no " + what + " name given";
			return null;
		}
		UnityEngine.Object[] all = UnityEngine.Object.FindObjectsOfType(typeof(T));
		foreach (StringComparison cmp in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
		{
			T first = null;
			foreach (UnityEngine.Object o in all)
			{
				T c = (T)o;
				if (!Matches(c.transform, parts, cmp))
				{
					continue;
				}
				if (IsVisible(c) && c.controlIsEnabled)
				{
					return c;
				}
				if (first == null)
				{
					first = c;
				}
			}
			if (first != null)
			{
				return first;
			}
		}
		error = "error: no " + what + " " + name;
		return null;
	}

	// Whether the names of t and the objects above it end with parts.
	private static bool Matches(Transform t, string[] parts, StringComparison cmp)
	{
		for (int i = parts.Length - 1; i >= 0; i--)
		{
			if (t == null || !NameMatches(t, parts[i], cmp))
			{
				return false;
			}
			t = t.parent;
		}
		return true;
	}

	// Whether t's name is part, or part is "NAME#K" and t is the K-th child of its parent (or root) named NAME.
	private static bool NameMatches(Transform t, string part, StringComparison cmp)
	{
		if (string.Equals(t.name, part, cmp))
		{
			return true;
		}
		int hash = part.LastIndexOf('#');
		int k;
		if (hash <= 0 || !int.TryParse(part.Substring(hash + 1), out k))
		{
			return false;
		}
		return string.Equals(t.name, part.Substring(0, hash), cmp) && SameNamed(t, out int count) == k;
	}

	// The name show prints for t: its name, with "#K" when siblings share it.
	private static string ShownName(Transform t)
	{
		int count;
		int k = SameNamed(t, out count);
		return count > 1 ? t.name + "#" + k : t.name;
	}

	// t's place (from 1) among its parent's children (or the roots) of the same name, and how many there are.
	private static int SameNamed(Transform t, out int count)
	{
		List<Transform> siblings = new List<Transform>();
		if (t.parent != null)
		{
			for (int i = 0; i < t.parent.childCount; i++)
			{
				siblings.Add(t.parent.GetChild(i));
			}
		}
		else
		{
			foreach (GameObject root in PlayerHost.RootObjects())
			{
				siblings.Add(root.transform);
			}
		}
		count = 0;
		int place = 0;
		foreach (Transform s in siblings)
		{
			if (s.name == t.name)
			{
				count++;
				if (s == t)
				{
					place = count;
				}
			}
		}
		return place;
	}

	// Shown: active, not hidden and not scaled to nothing.
	private static bool IsVisible(AutoSpriteControlBase c)
	{
		return c.gameObject.activeInHierarchy && !c.IsHidden() && !ZeroScale(c.transform);
	}

	private static bool ZeroScale(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			Vector3 s = t.localScale;
			if (s.x == 0f || s.y == 0f)
			{
				return true;
			}
		}
		return false;
	}

	private static string PathOf(Transform t)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent)
		{
			path = p.name + "/" + path;
		}
		return path;
	}

	// The control's place on screen, through its render camera (zero without one).
	private static Vector3 ScreenPosition(AutoSpriteControlBase c)
	{
		Camera cam = c.RenderCamera;
		if (cam == null)
		{
			return Vector3.zero;
		}
		return cam.WorldToScreenPoint(c.transform.position);
	}
	#endregion
}
