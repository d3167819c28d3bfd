using UnityEngine;


/// <summary>
/// Shows the frames per second in the attached GUIText, coloured by speed.
/// </summary>
public class fpsText_withPrefab : MonoBehaviour
{
	public Vector2 offset;
	
	private int frames = 0; 
	private float timeleft = 1.0f;
	
	private void Start(){
		if(!guiText){
			Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		
		// The offset is entered from the top of the screen, so it is flipped here to the
		// bottom-origin pixel offset that GUIText uses.
		offset.y = Screen.height - offset.y;
		guiText.pixelOffset = offset; 
	}
	
	// Update is called once per frame
	private void Update ()
	{
		frames += 1;
		timeleft -= Time.deltaTime;
		
		// The count is shown about once a second, so frames counted over that second approximate
		// fps. Below 10 is red, below 30 yellow, and 30 or more green.
		if( timeleft < 0.0 ) {
			guiText.text = string.Format("{0:F0} fps", frames);
			
			if(frames < 10) {
				guiText.material.color = Color.red;
			}
			else if(frames < 30) {
				guiText.material.color = Color.yellow;
			}
			else {
				guiText.material.color = Color.green;
			}
			
			timeleft = 1.0f; 
			frames = 0;    
		}
	}

}
