/*
 * Declares a page controller that adds nothing to GUIControllerBase.
 */
using UnityEngine;

class BoardRootPage : GUIControllerBase
{
}
