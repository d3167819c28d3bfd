/// <summary>
/// Keeps one instance per T, built with its parameterless constructor even if non-public; Clear
/// replaces it with a fresh one.
/// </summary>
public class Singleton<T> where T : class
{
	static Singleton()
	{
		if (Singleton<T>.instance == null)
		{
			Singleton<T>.instance = System.Activator.CreateInstance(typeof(T), true) as T;
		}
	}
									   
	public static T instance
	{
		get;
		private set;
	}

	/// <summary>
	/// 데이터 초기화
	/// </summary>
	public virtual void Clear()
	{
		Singleton<T>.instance = System.Activator.CreateInstance(typeof(T), true) as T;
	}
}
