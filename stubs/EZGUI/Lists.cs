// Stand-in for the EZ GUI library: the scroll list and its items (items are parented under the list, in order; nothing scrolls).
using System.Collections.Generic;
using UnityEngine;

public interface IUIListObject : IUIObject
{
}

public class UIListItem : UIButton, IUIListObject
{
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public void MakeChild(GameObject go)
	{
		go.transform.parent = transform;
	}
}

public class UIScrollList : MonoBehaviour
{
	public bool touchScroll = true;
	private List<GameObject> items = new List<GameObject>();

	public void AddItem(GameObject itemGO)
	{
		Insert(itemGO, items.Count);
	}

	public void AddItem(IUIListObject item)
	{
		Insert(item.gameObject, items.Count);
	}

	public void InsertItem(IUIListObject item, int position)
	{
		Insert(item.gameObject, position);
	}

	public void ClearList(bool destroy)
	{
		foreach (GameObject go in items)
		{
			if (destroy)
			{
				Destroy(go);
			}
			else
			{
				go.transform.parent = null;
			}
		}
		items.Clear();
	}

	public void ScrollToItem(int index, float scrollTime)
	{
	}

	private void Insert(GameObject go, int position)
	{
		go.transform.parent = transform;
		items.Insert(position, go);
	}
}
