// Stand-in for the UI kit's ComponentContainer (groups the controls below it; their input passes through it).
using System.Collections.Generic;
using UnityEngine;

public class ComponentContainer : MonoBehaviour, IUIContainer
{
	protected IUIContainer m_container;
	// the objects the container treats as its parts; found below it on first use
	protected List<GameObject> m_children;

	#region IUIObject / IUIContainer
	public IUIContainer Container
	{
		get
		{
			if (UIContainerLookup.Alive(m_container))
			{
				return m_container;
			}
			return UIContainerLookup.Above(transform);
		}
		set { m_container = value; }
	}

	// Input from a control inside goes on to the container above.
	public virtual void OnInput(POINTER_INFO ptr)
	{
		IUIContainer c = Container;
		if (c != null)
		{
			c.OnInput(ptr);
		}
	}

	public void AddChild(GameObject go)
	{
		FindChildren();
		if (go != null && !m_children.Contains(go))
		{
			m_children.Add(go);
		}
	}

	public void RemoveChild(GameObject go)
	{
		FindChildren();
		m_children.Remove(go);
	}
	#endregion

	public GameObject[] GetChildren()
	{
		FindChildren();
		m_children.RemoveAll(g => g == null);
		return m_children.ToArray();
	}

	protected void FindChildren()
	{
		if (m_children != null)
		{
			return;
		}
		m_children = new List<GameObject>();
		foreach (Transform t in GetComponentsInChildren<Transform>(true))
		{
			if (t != transform)
			{
				m_children.Add(t.gameObject);
			}
		}
	}
}
