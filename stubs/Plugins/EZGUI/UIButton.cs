// Stand-in for the EZ GUI kit (a locally modified copy): the push button, with the local extra states.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED, INACTIVE, CLICKED, ACTIVE_ON, SELECTED, HIGHLIGHTED }

	protected CONTROL_STATE m_ctrlState;

	public CONTROL_STATE controlState
	{
		get { return m_ctrlState; }
	}

	public override bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set
		{
			m_controlIsEnabled = value;
			SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED);
		}
	}

	// Entering a new state starts that state's transition.
	public virtual void SetControlState (CONTROL_STATE s)
	{
		if (s == m_ctrlState)
			return;
		m_ctrlState = s;
		transitions[(int)s].list[0].Start();
	}
}

// The knob of a slider: its position is the slider's value.
public class UIScrollKnob : UIButton
{
	public UISlider slider;

	public float GetScrollPos ()
	{
		return slider.Value;
	}
}
