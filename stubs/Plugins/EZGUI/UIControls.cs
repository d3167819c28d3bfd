// Stand-in for the EZ GUI kit (a locally modified copy): radio button, state toggle (with the local State
// names), progress bar, slider and text field. Each holds its value; a tap changes it as a device would.
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
	public int radioGroup;
	public AudioSource soundToPlay;
	protected bool btnValue;

	// Turning one on turns off the others of its group under the same parent; each one whose value moves (by a
	// tap or by code) reports it to its value-changed handler.
	public bool Value
	{
		get { return btnValue; }
		set
		{
			bool was = btnValue;
			btnValue = value;
			if (value && transform.parent != null)
				foreach (UIRadioBtn other in transform.parent.GetComponentsInChildren<UIRadioBtn>())
					if (other != this && other.radioGroup == radioGroup && other.transform.parent == transform.parent && other.btnValue)
						other.Value = false;
			if (was != value && changeDelegate != null)
				changeDelegate(this);
		}
	}

	protected override void OnTap ()
	{
		Value = true;
	}
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	// Local copy: names of the inventory slot states.
	public enum State { disable, add, OnTap }

	public string[] stateNames = new string[] { "", "" };
	protected int curStateIndex;

	public int StateNum
	{
		get { return curStateIndex; }
	}

	public string StateName
	{
		get { return stateNames[curStateIndex]; }
	}

	public void SetToggleState (int s)
	{
		curStateIndex = s;
	}

	public void SetToggleState (string stateName)
	{
		curStateIndex = System.Array.IndexOf(stateNames, stateName);
	}

	public void SetState (int s)
	{
		SetToggleState(s);
	}

	public int ToggleState ()
	{
		curStateIndex = (curStateIndex + 1) % stateNames.Length;
		return curStateIndex;
	}

	protected override void OnTap ()
	{
		ToggleState();
	}
}

public class UIProgressBar : AutoSpriteControlBase
{
	public float Value;
}

public class UISlider : AutoSpriteControlBase
{
	public float Value;

	public UIScrollKnob GetKnob ()
	{
		UIScrollKnob knob = GetComponentInChildren<UIScrollKnob>();
		if (knob != null)
			knob.slider = this;
		return knob;
	}
}

// Typed text goes through the validation delegates; Commit is the keyboard's done key.
public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	public int maxLength;
	protected EZKeyboardCommitDelegate commitDelegate;
	protected EZValidationDelegate validationDelegate;
	protected EZFocusDelegate focusDelegate;

	public string Content
	{
		get { return Text; }
	}

	public void SetCommitDelegate (EZKeyboardCommitDelegate del)
	{
		commitDelegate = del;
	}

	public void SetValidationDelegate (EZValidationDelegate del)
	{
		validationDelegate = del;
	}

	public void AddValidationDelegate (EZValidationDelegate del)
	{
		validationDelegate += del;
	}

	public void AddFocusDelegate (EZFocusDelegate del)
	{
		focusDelegate += del;
	}

	public void Type (string input)
	{
		if (focusDelegate != null)
			focusDelegate(this);
		if (maxLength > 0 && input.Length > maxLength)
			input = input.Substring(0, maxLength);
		int insertionPoint = input.Length;
		if (validationDelegate != null)
			input = validationDelegate(this, input, ref insertionPoint);
		Text = input;
	}

	public void Commit ()
	{
		if (commitDelegate != null)
			commitDelegate(this);
	}
}
