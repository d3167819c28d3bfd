// Stand-in for the EZ GUI kit (a locally modified copy): a list item that holds the controls and labels
// under it, finds them by name and carries the item's data and index.
using System.Collections.Generic;
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public object data;
	protected int index;
	protected UIScrollList list;
	protected bool m_controlIsEnabled = true;
	protected List<SpriteRoot> m_uiObjs = new List<SpriteRoot>();
	protected List<SpriteText> m_textObjs = new List<SpriteText>();

	public object Data
	{
		get { return data; }
		set { data = value; }
	}

	public int Index
	{
		get { return index; }
		set { index = value; }
	}

	public UIScrollList List
	{
		get { return list; }
		set { list = value; }
	}

	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public List<SpriteRoot> uiObjs
	{
		get { return m_uiObjs; }
	}

	public List<SpriteText> textObjs
	{
		get { return m_textObjs; }
	}

	public void ScanChildren ()
	{
		m_uiObjs.Clear();
		m_textObjs.Clear();
		m_uiObjs.AddRange(GetComponentsInChildren<SpriteRoot>(true));
		m_textObjs.AddRange(GetComponentsInChildren<SpriteText>(true));
	}

	public void MakeChild (GameObject go)
	{
		go.transform.parent = transform;
		ScanChildren();
	}

	public SpriteRoot GetElement (string elementName)
	{
		foreach (SpriteRoot s in GetComponentsInChildren<SpriteRoot>(true))
			if (s.name == elementName)
				return s;
		return null;
	}

	public SpriteText GetTextElement (string elementName)
	{
		foreach (SpriteText s in GetComponentsInChildren<SpriteText>(true))
			if (s.name == elementName)
				return s;
		return null;
	}
}
