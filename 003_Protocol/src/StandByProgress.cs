/*
 * Holds references to a status text, a number text and a progress bar.
 */
using UnityEngine;

public class StandByProgress : GUIScaleZoomControll
{
    public SpriteText statusText;
    public SpriteText numberText;
    public UIProgressBar progressBar; 
}
