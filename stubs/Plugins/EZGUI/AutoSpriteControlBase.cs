// Stand-in for the EZ GUI kit (a locally modified copy): the base of the controls. A control holds its text,
// data, enabled flag and handlers; OnInput (what a device or a test calls) runs them as a tap would.
using UnityEngine;

public class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	public string text = "";
	public object data;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public AudioSource soundOnClick;
	public EZTransitionList[] transitions = EZTransitionList.MakeSet(9, 3);
	protected bool m_controlIsEnabled = true;
	protected SpriteText m_spriteText;
	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;

	public virtual string Text
	{
		get { return text; }
		set
		{
			text = value;
			if (m_spriteText != null)
				m_spriteText.Text = value;
		}
	}

	// The label is made on first use when the control has none.
	public SpriteText spriteText
	{
		get
		{
			if (m_spriteText == null)
			{
				GameObject go = new GameObject("Text");
				go.transform.parent = transform;
				m_spriteText = go.AddComponent<SpriteText>();
				m_spriteText.Text = text;
			}
			return m_spriteText;
		}
		set { m_spriteText = value; }
	}

	public virtual object Data
	{
		get { return data; }
		set { data = value; }
	}

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public EZTransitionList[] Transitions
	{
		get { return transitions; }
	}

	public EZTransitionList GetTransitions (int index)
	{
		return transitions[index];
	}

	public virtual void SetInputDelegate (EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public virtual void AddInputDelegate (EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public virtual void SetValueChangedDelegate (EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	// What a tap changes on this control (a radio button turns on, a toggle moves to its next state).
	protected virtual void OnTap ()
	{
	}

	public virtual void OnInput (ref POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled)
			return;
		// The input handler sees the control as it was before the tap (a radio not yet on, a toggle's old state).
		if (inputDelegate != null)
			inputDelegate(ref ptr);
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		OnTap();
		// A radio button reports its own change when its value moves.
		if (changeDelegate != null && !(this is UIRadioBtn))
			changeDelegate(this);
		// The kit invokes the method as MonoBehaviour.Invoke does: its overload without parameters, later in the frame.
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
		// A control inside a list item tells its list that it was clicked.
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIListItemContainer item = t.GetComponent<UIListItemContainer>();
			if (item != null && item.List != null)
			{
				item.List.DidClick(this);
				break;
			}
		}
	}

	// One tap on this control, as the input device reports it.
	public void Tap ()
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		ptr.targetObj = this;
		OnInput(ref ptr);
	}
}
