/*
 * Base component that holds one sprite reference for the intro panels derived from it.
 */
using UnityEngine;

public class IntroUIBase : MonoBehaviour
{
	public SimpleSprite pic;
}
