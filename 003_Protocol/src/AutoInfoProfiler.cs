/*
 * Attaches floating debug text labels to scene objects. On the first Update, and again whenever
 * isDirty is set true, it scans every GameObject. For each object carrying a component named in
 * wantedObjNameList, it builds a child with a TextMesh and an info component. That component's
 * type name is the component name plus classSignature, and the info component keeps the label text
 * current afterwards. With isDraw off, the profiler destroys its own GameObject in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoInfoProfiler : MonoBehaviour
{    
    public Font defaultFont;
    public bool isDraw = false;
    public string classSignature = "AlvevikInfo";
    public List<string> wantedObjNameList = new List<string>();
    public bool isDirty = true;

    private List<GameObject> createdInfoList = new List<GameObject>();
    
    // 내가 원하는 Class 의 일부 변수나 기능등을 보여줌.
    private void Awake()
    {
        isDirty = true;
        if( !isDraw )
            Destroy(gameObject);        
    }

    void CheckAndCreateInfoByList()
    {
        GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        Debug.Log( name + " : " + objects.Length );

        for( int i = 0; i < objects.Length; ++i )
        {            
            GameObject obj = objects[ i ];
            
            foreach( string objName in wantedObjNameList )
            {
                // The lookup is by string type name, so a name matching no component on this
                // object returns null and is skipped.
                var component = obj.GetComponent( objName );
                if( component != null )
                {
                    CreateInfoClass( obj, objName );
                }
            }
        }
    }

    public virtual void CreateInfoClass( GameObject owner, string infoClassName )
    {
        // An object that already has a child named classSignature gets no second label, even for a
        // different wanted component name.
        if( owner.transform.FindChild( classSignature ) != null )
            return;

        GameObject infoObj = new GameObject(classSignature);
        // For example, "PawnBaseData" becomes "PawnBaseDataAlvevikInfo". The new component's Awake
        // runs here, before Init below, so values set in Init override the defaults set in Awake.
        ProfilerInfoBase infoComponent = infoObj.AddComponent( infoClassName + classSignature ) as ProfilerInfoBase;

        if( infoComponent == null )
        {
            Debug.LogWarning( "AutoInfoProfiler - not found " + infoClassName + classSignature + " Class");
            DestroyImmediate( infoObj );
            return;
        }

        MeshRenderer meshRnd = infoObj.AddComponent<MeshRenderer>();
        meshRnd.material = defaultFont.material;
        
        TextMesh textMesh = infoObj.AddComponent<TextMesh>();
        textMesh.font = defaultFont;

        textMesh.anchor = TextAnchor.MiddleCenter;
        textMesh.alignment = TextAlignment.Center;
        textMesh.characterSize = 0.25f;
        textMesh.fontSize = 20;
        textMesh.text = infoClassName;
        Component owningComponent = owner.GetComponent(infoClassName);
        infoComponent.Init(owningComponent, textMesh);

        infoObj.transform.position = owner.transform.position;
        infoObj.transform.rotation = owner.transform.rotation;
        infoObj.transform.parent = owner.transform;

        createdInfoList.Add(infoObj);
    }

    private void Update()
    {
        if( isDirty )
        {
            CheckAndCreateInfoByList();
            isDirty = false;
        }
    }
}
