/*
 * Hides a character's default body-part renderers when a slot is changed. Start scans the child
 * renderers once and keeps the object whose name matches each slot string. ChangeHead, ChangeChest
 * and ChangeFoot each destroy any earlier replacement object for their slot and then disable that
 * slot's default renderer, so Start must run before them.
 */
using UnityEngine;

public class Customize : MonoBehaviour {
	
	// Customization
	GameObject defaultHead;
	GameObject defaultChest;
	GameObject defaultFoot; 	// default = 기본
	GameObject changeHead;
	GameObject changeChest;
	GameObject changeFoot; 		// change = 변경되는
	
	string headString = string.Empty;
	string chestString = string.Empty;
	string footString = string.Empty;
	
	void Start () {
		Renderer[] renderer = GetComponentsInChildren<Renderer>();
		// Because the checks form an else-if chain, a renderer matched as head is not also tested
		// for chest or foot; with duplicate names, the last matching child wins.
		for(int i = 0; i < renderer.Length; ++i)
		{
			if(renderer[i].name == headString)
			{
				defaultHead = renderer[i].gameObject;
			}
			else if(renderer[i].name == chestString)
			{
				defaultChest = renderer[i].gameObject;
			}
			else if(renderer[i].name == footString)
			{
				defaultFoot = renderer[i].gameObject;
			}
		}
		
		// A missing slot is only logged, and the matching Change method then skips hiding it.
		if(defaultHead == null)
			Debug.Log("defaultHead is null");
		if(defaultChest == null)
			Debug.Log("defaultChest is null");
		if(defaultFoot == null)
			Debug.Log("defaultFoot is null");
	}
	
	void Update () {
	}
	
	public void ChangeHead()
	{
		if(changeHead != null)
		{
			// Unity destroys the previous replacement at the end of the frame.
			Destroy(changeHead);
		}
		
		// If Start matched no renderer to this slot's name, defaultHead is null and nothing is hidden.
		if(defaultHead != null && defaultHead.GetComponent<Renderer>().enabled == true)
		{
			defaultHead.GetComponent<Renderer>().enabled = false;
		}
	}
	
	public void ChangeChest()
	{
		if(changeChest != null)
		{
			Destroy(changeChest);
		}
		
		if(defaultChest != null && defaultChest.GetComponent<Renderer>().enabled == true)
		{
			defaultChest.GetComponent<Renderer>().enabled = false;
		}
	}
	
	public void ChangeFoot()
	{
		if(changeFoot != null)
		{
			Destroy(changeFoot);
		}
		
		if(defaultFoot != null && defaultFoot.GetComponent<Renderer>().enabled == true)
		{
			defaultFoot.GetComponent<Renderer>().enabled = false;
		}
	}
}
