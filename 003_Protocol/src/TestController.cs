/*
 * Threading test driven by OnGUI buttons. MakeThread starts four threads that keep changing the
 * first button's position and size. StopThread interrupts them and restores the button's starting
 * rect, and testCalc logs a sum.
 */
using UnityEngine;
using System.Threading;

public class TestController : MonoBehaviour 
{
	Thread thread1;
	Thread thread2;
	Thread thread3;
	Thread thread4;
	
	int x;
	int y;
	bool runThread;
	int w = 100;
	int h = 100;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		// The rect reads x, y, w and h, so the button drifts and resizes while the threads run.
		if(GUI.Button(new Rect(x,y,w,h), "MakeThread"))
		{
			MakeThread();
		}

		if(GUI.Button(new Rect(0,200,100,100), "StopThread"))
		{
			StopThread();
		}

		if(GUI.Button(new Rect(0,300,100,100), "testCalc"))
		{
			int iResult = 1;
			// Adds 2^1 through 2^29 to 1, logging 2^30 - 1 = 1073741823, which still fits in an
			// int.
			for(int i = 1 ; i < 30; i++)
			{
				iResult += (int)Mathf.Pow(2.0f, i);
			}
			
			Debug.Log("iResult="+iResult);
		}
	}
	
	
	public static float Bounce(float x) {
		return Mathf.Abs(Mathf.Sin(6.28f*(x+1f)*(x+1f)) * (1f-x));
	}

	void MakeThread() 
	{
		// Stopping first means a second press still leaves at most four threads running.
		StopThread();

		thread1 = new Thread(ThreadFunc1);
		thread2 = new Thread(ThreadFunc2);			
		thread3 = new Thread(ThreadFunc3);
		thread4 = new Thread(ThreadFunc4);
		
		runThread = true;
		
		thread1.Start();
		thread2.Start();
		thread3.Start();
		thread4.Start();
	}

	void StopThread() 
	{
		runThread = false;
		
		x = 0;
		y = 0;
		
		h = 100;
		w = 100;
		
		if(null != thread1)
		{
			thread1.Interrupt();
			thread1 = null;
		}
		
		if(null != thread2)
		{
			thread2.Interrupt();
			thread2 = null;
		}
		
		if(null != thread3)
		{
			thread3.Interrupt();
			thread3 = null;
		}			
		
		if(null != thread4)
		{
			thread4.Interrupt();
			thread4 = null;
		}			
		
	}
		
	void ThreadFunc1() 
	{
		while(runThread)
		{
			if(++x > 480) x = 0;
			// StopThread's Interrupt wakes the sleep, so the thread returns at once rather than at
			// its next runThread check. x steps every 100 ms and wraps to 0 past 480.
			try { Thread.Sleep(100); } catch(ThreadInterruptedException) { return; }
		}
	}

	void ThreadFunc2() 
	{
		while(runThread)
		{
			if(++y > 320) y = 0;
			try { Thread.Sleep(200); } catch(ThreadInterruptedException) { return; }
		}
	}	
	
	void ThreadFunc3() 
	{
		while(runThread)
		{
			if(++w > 300) w = 0;
			try { Thread.Sleep(300); } catch(ThreadInterruptedException) { return; }
		}
	}	
	
	void ThreadFunc4() 
	{
		while(runThread)
		{
			if(++h > 300) h = 0;
			try { Thread.Sleep(400); } catch(ThreadInterruptedException) { return; }
		}
	}		
}
