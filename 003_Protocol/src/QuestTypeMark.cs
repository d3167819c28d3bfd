/*
 * Declares an empty GUIControllerBase subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class QuestTypeMark : GUIControllerBase
{
	
}
