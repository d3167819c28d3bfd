// Stand-in for the (edited) mesh-combine helper script: merges the chosen sub-mesh of each instance,
// moved by its matrix, into one mesh (vertices, normals, uvs, triangles). A triangle list is
// produced whether or not strips are asked for; it draws the same triangles.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
    public struct MeshInstance
    {
        public Mesh m_Mesh;
        public int SubMeshIndex;
        public Matrix4x4 TM;
    }

    public Mesh Combine(MeshInstance[] combines, bool generateStrips)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> normals = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<int> triangles = new List<int>();
        foreach (MeshInstance combine in combines)
        {
            if (combine.m_Mesh == null)
                continue;
            int offset = vertices.Count;
            foreach (Vector3 v in combine.m_Mesh.vertices)
                vertices.Add(combine.TM.MultiplyPoint(v));
            foreach (Vector3 n in combine.m_Mesh.normals)
                normals.Add(combine.TM.MultiplyVector(n).normalized);
            uv.AddRange(combine.m_Mesh.uv);
            foreach (int index in combine.m_Mesh.GetTriangles(combine.SubMeshIndex))
                triangles.Add(index + offset);
        }
        Mesh mesh = new Mesh();
        mesh.name = "Combined Mesh";
        mesh.vertices = vertices.ToArray();
        if (normals.Count == vertices.Count)
            mesh.normals = normals.ToArray();
        if (uv.Count == vertices.Count)
            mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }
}
