/*
 * Holds a public progress bar reference on a GUIControllerBase, with no behavior of its own.
 */
using UnityEngine;
 
public class StampByProgress : GUIControllerBase
{
	public UIProgressBar progressBar;
}
