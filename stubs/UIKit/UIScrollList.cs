// Stand-in for the UI kit's UIScrollList (a list of items made from a prefab; nothing scrolls or is drawn).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour, IUIObject
{
	// make new items active when they are added
	public bool activateWhenAdding = true;
	public bool snap = false;
	public bool repositionOnEnable = true;

	protected List<IUIListObject> items = new List<IUIListObject>();
	protected IUIListObject selectedItem;
	protected IUIContainer m_container;
	protected EZValueChangedDelegate changeDelegate;

	#region IUIObject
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

	// Input from the items goes on to the container above the list.
	public void OnInput(POINTER_INFO ptr)
	{
		IUIContainer c = Container;
		if (c != null)
		{
			c.OnInput(ptr);
		}
	}
	#endregion

	public int Count
	{
		get { return items.Count; }
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate += del;
	}

	public void RemoveValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate -= del;
	}

	// Makes an item from prefab, puts it under the list and adds it at the end.
	public IUIListObject CreateItem(GameObject prefab)
	{
		if (prefab == null)
		{
			Debug.LogError("UIScrollList " + name + ": CreateItem got no prefab");
			return null;
		}
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go == null)
		{
			return null;
		}
		go.transform.parent = transform;
		IUIListObject item = null;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			if (mb is IUIListObject)
			{
				item = (IUIListObject)mb;
				break;
			}
		}
		if (item == null)
		{
			Debug.LogError("UIScrollList " + name + ": prefab " + prefab.name + " holds no list item");
			Object.Destroy(go);
			return null;
		}
		if (activateWhenAdding && !go.activeSelf)
		{
			go.SetActive(true);
		}
		UIListItemContainer container = item as UIListItemContainer;
		if (container != null)
		{
			container.SetList(this);
			container.Index = items.Count;
		}
		items.Add(item);
		return item;
	}

	public IUIListObject GetItem(int index)
	{
		if (index < 0 || index >= items.Count)
		{
			return null;
		}
		return items[index];
	}

	// Empties the list, destroying the items' objects if destroy is set (else they are deactivated).
	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in items)
		{
			Object o = item as Object;
			if (o == null)
			{
				continue;
			}
			if (destroy)
			{
				Object.Destroy(item.gameObject);
			}
			else
			{
				item.gameObject.SetActive(false);
			}
		}
		items.Clear();
		selectedItem = null;
	}

	// Makes item the selected one, clearing the one before.
	public void DidSelect(IUIListObject item)
	{
		if (selectedItem != null && selectedItem != item && (selectedItem as Object) != null)
		{
			selectedItem.selected = false;
		}
		selectedItem = item;
		if (item != null)
		{
			item.selected = true;
		}
	}

	// An item was tapped: the list's value-changed delegates run.
	public void DidClick(IUIObject item)
	{
		if (changeDelegate != null)
		{
			changeDelegate(this);
		}
	}
}
