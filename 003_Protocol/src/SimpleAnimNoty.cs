/*
 * Invokes the callback at the given index, ignoring a null array, a null slot or an index past the
 * end.
 */
using UnityEngine;

public class SimpleAnimNoty : MonoBehaviour {

	public System.Action[] AnimNotyDelegateList;

	public void AnimNoty(int count)
	{
		if(AnimNotyDelegateList != null && AnimNotyDelegateList.Length > count)
		{
			if(AnimNotyDelegateList[count] != null)
				AnimNotyDelegateList[count]();	
		}
	}
}
