// Stand-in for the EZ GUI kit (a locally modified copy): pointer info, delegate types and control interfaces.
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public delegate void EZInputDelegate (ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate (IUIObject obj);
public delegate void EZKeyboardCommitDelegate (IKeyFocusable control);
public delegate string EZValidationDelegate (UITextField field, string text, ref int insertionPoint);
public delegate void EZFocusDelegate (UITextField field);
public delegate void EZTransitionEndDelegate (EZTransition transition);

public interface IEZDragDrop
{
	object Data { get; set; }
	GameObject gameObject { get; }
	Transform transform { get; }
	string name { get; set; }
}

public interface IUIObject : IEZDragDrop
{
	bool controlIsEnabled { get; set; }
}

// Local copy: list items also expose their child lists.
public interface IUIListObject : IUIObject
{
	int Index { get; set; }
	UIScrollList List { get; set; }
	List<SpriteRoot> uiObjs { get; }
	List<SpriteText> textObjs { get; }
	void MakeChild (GameObject go);
	void ScanChildren ();
}

public interface IKeyFocusable
{
	string Content { get; }
}
