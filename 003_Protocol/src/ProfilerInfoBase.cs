/*
 * Base behaviour for a floating text label. Every few frames it moves to its parent's position
 * plus an offset and turns away from the main camera. It then rebuilds its text through the
 * overridable UpdateInfo and writes the result to the TextMesh.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class ProfilerInfoBase : MonoBehaviour
{
    public int updateIntervalFrame;
    private int frame ;    
    public StringBuilder textBuilder;
    public TextMesh textMesh;
    public Transform thisTrans;
    public Vector3 AddedPos;

    void Awake()
    {
        textBuilder = new StringBuilder(200);
        updateIntervalFrame = 10;
        frame = 0;
        AddedPos = Vector3.zero;
    }
    
    public virtual void Init(Component component, TextMesh txtMesh)
    {        
        textMesh = txtMesh;
        thisTrans = txtMesh.gameObject.transform;
    }

    protected virtual void UpdateInfo()
    {
        // Each step adds height: this base line adds one unit, and subclasses add theirs after
        // calling it.
        AddedPos.y = 0;
        textBuilder.Remove(0, textBuilder.Length);
        textBuilder.AppendLine(gameObject.name);
        AddedPos.y++;
    }    

    void ChangeInfo()
    {
        textMesh.text = textBuilder.ToString();        
    }

	void Update()
    {        
        // With the interval at 10, frames 1 to 10 return early and the refresh runs on the
        // eleventh, so it repeats every interval plus one frames.
        if( ++frame <= updateIntervalFrame ) return;
        frame = 0;

        //update position
        thisTrans.position = thisTrans.parent.position + AddedPos;
                
        // always look at camera
        thisTrans.LookAt( 2 * thisTrans.position - Camera.main.transform.position );
        
        // The position above uses the offset built in the previous refresh, since UpdateInfo runs
        // after it.
        UpdateInfo();
        ChangeInfo();        
    }
}
