/*
 * Queues popup panel GameObjects and reveals them one at a time. AddPanel enqueues, and Update
 * dequeues the next panel only while curPanel is null and canShowPopup is true. Reset destroys
 * everything queued or showing and reopens the gate.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventPanelManager
{
	private Queue<GameObject> waitingQueue;
	
	public GameObject curPanel;
	
	public bool canShowPopup = true;
	
	public EventPanelManager()
	{
		waitingQueue = new Queue<GameObject>(20);
		
		curPanel = null;
	}
	
	public int GetQueue()
	{	
		return waitingQueue.Count;
	}
	
	public void Reset()
	{
		foreach(GameObject node in waitingQueue)
		{
			if(node != null)
			{
				Object.DestroyImmediate(node);
			}
		}
		
		waitingQueue.Clear();
		
		if(curPanel != null)
		{
			GameObject.DestroyImmediate(curPanel);
			curPanel = null;
		}
		
		canShowPopup = true;
	}
	
	public void AddPanel(GameObject panelObj)
	{
		waitingQueue.Enqueue(panelObj);
	}
	
	public void Update()
	{
		// Within this class only Reset clears curPanel, so once a panel is shown the queue waits
		// until curPanel is null again.
		if ((curPanel == null) && canShowPopup)
		{
			if ( waitingQueue.Count > 0)
			{
				curPanel = waitingQueue.Dequeue();
				
				// A null entry leaves curPanel null, so the next Update moves on to the following
				// entry.
				if(curPanel!=null)
				{
					// Any open inline web view or gate notice is destroyed and the indicator
					// hidden before the new panel is revealed.
					if(GUIPopupController.instance.GetInLineWebView() != null)
					{
						EZGUIController.instance.IsIndiCator(false);
						UnityEngine.Object.Destroy(GUIPopupController.instance.GetInLineWebView());
					}
					if(GUIPopupController.instance.GetGateNotice() != null)
					{
						EZGUIController.instance.IsIndiCator(false);
						UnityEngine.Object.Destroy(GUIPopupController.instance.GetGateNotice());
					}
					ShowPanel(curPanel);
				}
			}
		}
	}
	
	private void ShowPanel(GameObject panelObj)
	{
		// The panel must carry a UIBistateInteractivePanel, since GetComponent's result is used
		// without a null check.
		panelObj.GetComponent<UIBistateInteractivePanel>().Reveal();
		
		Debug.Log( "Event Test  = " + panelObj.name);
	}
	
	
	public string DebugString()
	{
		string outText = "pendingStack Count : " + waitingQueue.Count; 
		outText += "\npendingStack Cur : " + (curPanel == null ? "null" : curPanel.ToString() + " : " + curPanel.name ) ;
		
		foreach(GameObject node in waitingQueue)
		{
			outText += "\n : " + node + " : " + (node == null ? "null" : node.name) ;
		}
		
		return outText;
	}

}
