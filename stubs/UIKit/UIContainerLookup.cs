// Part of the UI-kit stand-in: finds the container a UI object passes its input on to (no engine runs here).
using UnityEngine;

internal static class UIContainerLookup
{
	// The nearest object above t (t itself excluded) that holds a live IUIContainer component.
	public static IUIContainer Above(Transform t)
	{
		if (t == null)
		{
			return null;
		}
		for (Transform p = t.parent; p != null; p = p.parent)
		{
			foreach (MonoBehaviour mb in p.GetComponents<MonoBehaviour>())
			{
				if (mb != null && mb is IUIContainer)
				{
					return (IUIContainer)mb;
				}
			}
		}
		return null;
	}

	// An explicitly set container counts while its object lives.
	public static bool Alive(IUIContainer c)
	{
		if (c == null)
		{
			return false;
		}
		Object o = c as Object;
		if ((object)o == null)
		{
			return true;
		}
		return o != null;
	}
}
