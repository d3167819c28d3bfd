/*
 * Spins its object about the Y axis at 15 degrees per second.
 */
using UnityEngine;
public class RatateCube : MonoBehaviour
{
	private void Update()
	{
		this.transform.Rotate (0, 15 * Time.deltaTime, 0);
	}
}
