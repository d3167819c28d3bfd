// TEMPORARY diagnostics of helper "stable" (removed before the report): with STABLE_DIAG=file, console output and
// each test's start/end go to that file.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit.Sdk;

[assembly: ZzStableDiag]
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
public class ZzStableDiag : BeforeAfterTestAttribute
{
	static ZzStableDiag() { }
	[ModuleInitializer]
	internal static void Init()
	{
		string f = Environment.GetEnvironmentVariable("STABLE_DIAG");
		if (f == null) return;
		StreamWriter w = new StreamWriter(f, false) { AutoFlush = true };
		Console.SetOut(TextWriter.Synchronized(w));
	}
	public override void Before(MethodInfo m) { if (StandInPlayer.PlayerHost.Server != null && Array.IndexOf(StandInPlayer.PlayerHost.Server.Log.GetInvocationList(), (Action<string>)Srv) < 0 && Environment.GetEnvironmentVariable("STABLE_DIAG") != null) StandInPlayer.PlayerHost.Server.Log += Srv; Console.WriteLine("=== BEGIN " + m.DeclaringType.Name + "." + m.Name + " " + DateTime.UtcNow.ToString("HH:mm:ss.fff") + " frame " + StandInPlayer.PlayerHost.Frame); }
	static void Srv(string l) { Console.WriteLine("[srv " + DateTime.UtcNow.ToString("HH:mm:ss.fff") + "] " + (l.Length > 400 ? l.Substring(0, 400) : l)); }
	public override void After(MethodInfo m) { Console.WriteLine("=== END " + m.DeclaringType.Name + "." + m.Name + " " + DateTime.UtcNow.ToString("HH:mm:ss.fff")+ " frame " + StandInPlayer.PlayerHost.Frame); }
}
