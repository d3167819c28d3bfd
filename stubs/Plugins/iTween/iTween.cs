// Stand-in for the iTween script: each tween sets its end value at once and sends its "oncomplete" message,
// so no iTween component is left running on the target.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, linear, spring, easeInElastic, easeOutElastic, easeInOutElastic, punch }

	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo (GameObject target, Vector3 scale, float time)
	{
		target.transform.localScale = scale;
	}

	public static void ScaleBy (GameObject target, Hashtable args)
	{
		target.transform.localScale = Vector3.Scale(target.transform.localScale, (Vector3)args["amount"]);
		Complete(target, args);
	}

	// A punch returns to where it started.
	public static void PunchScale (GameObject target, Vector3 amount, float time)
	{
	}

	public static void MoveTo (GameObject target, Vector3 position, float time)
	{
		target.transform.position = position;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		if (args.Contains("path"))
		{
			Vector3[] path = (Vector3[])args["path"];
			target.transform.position = path[path.Length - 1];
		}
		else if (args.Contains("position"))
			target.transform.position = (Vector3)args["position"];
		Complete(target, args);
	}

	static void Complete (GameObject target, Hashtable args)
	{
		if (!args.Contains("oncomplete"))
			return;
		GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
	}
}
