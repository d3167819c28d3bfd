// Stand-in for the EZ GUI kit (a locally modified copy): the scroll list. It keeps its items in order under
// its mover object, reports which control was clicked and calls the select handlers; every item counts as
// visible and scrolling only sets the position. Awake/Start/LateUpdate are virtual for the project's lists.
using System.Collections.Generic;
using UnityEngine;

public struct Rect3D
{
	public Vector3 topLeft;
	public Vector3 bottomRight;
}

public class UIScrollList : MonoBehaviour
{
	public Vector2 viewableArea;
	public float itemSpacing;
	public float extraEndSpacing;
	public bool snap;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect = "";
	public List<IUIListObject> items = new List<IUIListObject>();
	public List<IUIListObject> visibleItems = new List<IUIListObject>();
	public bool isScrolling;
	protected GameObject mover;
	protected float contentExtents;
	protected Vector2 viewableAreaActual;
	protected Rect3D clientClippingRect;
	protected bool m_awake;
	protected bool m_started;
	protected float scrollPos;
	protected IUIObject lastClickedControl;
	protected EZValueChangedDelegate changeDelegate;

	public int Count
	{
		get { return items.Count; }
	}

	public float ScrollPosition
	{
		get { return scrollPos; }
		set { scrollPos = value; }
	}

	public IUIObject LastClickedControl
	{
		get { return lastClickedControl; }
	}

	protected virtual void Awake ()
	{
		if (m_awake)
			return;
		m_awake = true;
		MakeMover();
		viewableAreaActual = viewableArea;
	}

	void MakeMover ()
	{
		if (mover != null)
			return;
		mover = new GameObject("Mover");
		mover.transform.parent = transform;
		mover.transform.localPosition = Vector3.zero;
	}

	protected virtual void Start ()
	{
		if (m_started)
			return;
		m_started = true;
	}

	public virtual void LateUpdate ()
	{
		visibleItems.Clear();
		visibleItems.AddRange(items);
	}

	public IUIListObject CreateItem (GameObject prefab)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		return AddItem(go);
	}

	public IUIListObject AddItem (GameObject itemGO)
	{
		IUIListObject item = (IUIListObject)itemGO.GetComponent(typeof(IUIListObject));
		AddItem(item);
		return item;
	}

	public void AddItem (IUIListObject item)
	{
		InsertItem(item, items.Count);
	}

	public void InsertItem (IUIListObject item, int position)
	{
		MakeMover();
		item.transform.parent = mover.transform;
		item.List = this;
		items.Insert(position, item);
		Reindex();
	}

	public void RemoveItem (int index, bool destroy)
	{
		IUIListObject item = items[index];
		items.RemoveAt(index);
		item.List = null;
		if (destroy)
			Destroy(item.gameObject);
		else
			item.transform.parent = null;   // a kept item leaves the list (pooled items outlive their page)
		Reindex();
	}

	public void ClearList (bool destroy)
	{
		while (items.Count > 0)
			RemoveItem(items.Count - 1, destroy);
		scrollPos = 0f;
	}

	public IUIListObject GetItem (int index)
	{
		return items[index];
	}

	public void ScrollListTo (float pos)
	{
		scrollPos = pos;
	}

	public void ScrollToItem (int index, float scrollTime)
	{
		scrollPos = items.Count > 1 ? (float)index / (items.Count - 1) : 0f;
	}

	public void SetValueChangedDelegate (EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	public void UpdateCamera ()
	{
	}

	// Called by a control inside one of the items when it is tapped.
	public void DidClick (IUIObject control)
	{
		lastClickedControl = control;
		if (changeDelegate != null)
			changeDelegate(control);
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvokeOnSelect))
			scriptWithMethodToInvoke.SendMessage(methodToInvokeOnSelect);
	}

	void Reindex ()
	{
		for (int i = 0; i < items.Count; i++)
			items[i].Index = i;
		contentExtents = items.Count * itemSpacing;
		visibleItems.Clear();
		visibleItems.AddRange(items);
	}
}
