using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{
        public List<GameObject> CombineList; // 텍스쳐가 같은 리스트만 모음(재질이 여러개일 경우를 위한것)
        public bool  Generate_Triangle_Strips = false; //to change normal mesh to triangle strip mesh


        /// <summary>
        /// Merges every enabled child mesh into one mesh per shared material and disables the
        /// source renderers.
        /// </summary>
        public void Start1()
        {
            CombineList = new List<GameObject>();
            MeshFilter[] filters1= (MeshFilter[])GetComponentsInChildren(typeof(MeshFilter)); // 자식 오브젝트 모시기
            // Each child's matrix is premultiplied by this so the combined vertices end up in this
            // object's local space.
            var myTransform= transform.worldToLocalMatrix;
            var hash = new Hashtable(); //텍스쳐에 따른 맵 작성
            
            for(var i= 0;i<filters1.Length;i++)
            {
                var filter= filters1[i] as MeshFilter;
                var curRenderer= filters1[i].renderer;
                MeshCombineUtility.MeshInstance instance2 = new MeshCombineUtility.MeshInstance();
                instance2.m_Mesh= filter.sharedMesh;
                
                // Children with no renderer, a disabled renderer or no mesh are left untouched and
                // stay visible.
                if(curRenderer!= null &&  curRenderer.enabled && instance2.m_Mesh!= null)
                {
                    instance2.TM= myTransform * filter.transform.localToWorldMatrix;
                    
                    var sharedMaterials2 = curRenderer.sharedMaterials;
                    for (var m = 0; m < sharedMaterials2.Length; m++)
                    {
                        // Only do subsets that are properly set up
                        instance2.SubMeshIndex = System.Math.Min(m, instance2.m_Mesh.subMeshCount - 1);
                        // The hash is keyed by material, so children sharing a material land in
                        // one list and become one mesh.
                        ArrayList combineInstanceArrayList2 = (ArrayList)hash[sharedMaterials2[m]];
                        if (combineInstanceArrayList2 != null)
                        {
                            combineInstanceArrayList2.Add(instance2);
                        }
                        else
                        {
                            combineInstanceArrayList2 = new ArrayList();
                            combineInstanceArrayList2.Add(instance2);
                            hash.Add(sharedMaterials2[m], combineInstanceArrayList2);
                        }
                    }

                    // The source renderer is hidden only after its instances are queued, otherwise
                    // the geometry would draw twice.
                    curRenderer.enabled = false;
                }

            }
            
            foreach (DictionaryEntry de in hash)
            {
                var elements2 = (ArrayList)de.Value;
                var instances2 = (MeshCombineUtility.MeshInstance[])elements2.ToArray(typeof(MeshCombineUtility.MeshInstance));
                
                // If no combine, assign to my own mesh filter + renderer components
                if (hash.Count == 1)
                {
                    if (GetComponent(typeof(MeshFilter)) == null ) //assigns mesh filters to the container object, if necessary 
                    { 
                        gameObject.AddComponent(typeof(MeshFilter));
                    } 

                    if (!GetComponent("MeshRenderer")) //assigns mesh renderers to the container object, if necessary
                    { 
                        gameObject.AddComponent("MeshRenderer"); 
                    }
                    var filter2 = (MeshFilter)GetComponent(typeof(MeshFilter));
                    filter2.mesh = Singleton<MeshCombineUtility>.instance.Combine(instances2, Generate_Triangle_Strips);
                    // This is only valid because a MeshRenderer was ensured above.
                    renderer.material = (Material)de.Key;
                    renderer.enabled = true;
                } // If more than one material is found, instantiate children, with a subset of the original mesh filters on it, so we get one mesh per material use
                else
                {
                    // Each material beyond one gets its own child; identity local transform keeps
                    // it aligned with the space used for the vertex matrices.
                    var go2 = new GameObject("Combined mesh");
                    go2.transform.parent = transform; //내부 변수(transform을 부르기 전에 오브젝트(그러니까 gameObject.transform)를 세팅해줘야함.
                    go2.transform.localScale = Vector3.one;
                    go2.transform.localRotation = Quaternion.identity; //rotation 초기화
                    go2.transform.localPosition = Vector3.zero; //position 초기화
                    go2.AddComponent(typeof(MeshFilter));
                    go2.AddComponent("MeshRenderer");
                    go2.renderer.material = (Material)de.Key;
                    // CombineList only holds the children created here; with a single material it
                    // stays empty.
                    CombineList.Add(go2);
                    var filter2 = (MeshFilter)go2.GetComponent(typeof(MeshFilter));
                    
                    filter2.mesh = Singleton<MeshCombineUtility>.instance.Combine(instances2, Generate_Triangle_Strips);
                }
            }

        }

        /// <summary>
        /// Clears the list and removes this component; created meshes and disabled renderers
        /// remain.
        /// </summary>
        public bool TestClear()
        {
            CombineList.Clear();
            Destroy(this);
            
            return true;
        }
}
