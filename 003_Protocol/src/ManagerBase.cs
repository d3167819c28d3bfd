using System.Collections;
using UnityEngine;
#if !UNITY_3_5
#endif

public class ManagerBase<TManager, TBase> 
{

	#region Data Member
	private static TManager mInstance;
	private static Hashtable mHashTable;
	#endregion
	
	#region Funcs

	static ManagerBase()
	{
		if (mInstance == null)
		{
			mInstance = (TManager)System.Activator.CreateInstance(typeof(TManager), true);
			mHashTable = new Hashtable();
		}
	}
	public static TManager instance
	{
		get
		{
			return mInstance;
		}
	}
	public static Hashtable hashTable { get { return mHashTable; } }
	
	#region hasTable Pair func
	public void Add(int paramUID, TBase paramBase)
	{
		mHashTable.Add(paramUID, paramBase);
	}
	
	public TBase Find(int paramUID)
	{
		return (TBase)mHashTable[paramUID];
	}
	#endregion
	
	public virtual void RemoveAll()
	{
		mHashTable.Clear();
	}
	
	public virtual void Update()
	{
	}
	#endregion
}

public class ManagerBase<TManager> 
{
	#region Data Member
	private static TManager mInstance;
	#endregion
	
	#region Funcs

	static ManagerBase()
	{
		if (mInstance == null)
		{
			mInstance = (TManager)System.Activator.CreateInstance(typeof(TManager), true);
		}
	}
	public static TManager instance
	{
		get
		{
			return mInstance;
		}
	}
	
	public virtual void Update()
	{
	}
	#endregion
}
