/*
 * Static mesh and polygon helpers needing no instance state: a 2D point-in-polygon test, mesh
 * surface area, and flipping which side a mesh faces.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshUtils : MonoBehaviour
{
    #region HTTP_JGT_SRC (CITATION)

    public static bool IsPointInside(Vector3 aLocalPoint, List<Vector2> list)
    {
        // j trails i by one vertex, starting at the last, so the closing edge is tested too; an
        // empty list returns false.
        int j = list.Count - 1;
        bool inside = false;
        for (int i = 0; i < list.Count; j = i++)
        {
            // Only x and y of the point are used; an edge counts only if it straddles the point's
            // y, which skips horizontal edges and their zero divisor. Square
            // (0,0),(2,0),(2,2),(0,2) with point (1,1): only edge x=2 crosses to the right, so
            // inside.
            if (((list[i].y <= aLocalPoint.y && aLocalPoint.y < list[j].y) || (list[j].y <= aLocalPoint.y && aLocalPoint.y < list[i].y)) &&
                 aLocalPoint.x < (list[j].x - list[i].x) * (aLocalPoint.y - list[i].y) / (list[j].y - list[i].y) + list[i].x)
            {
                inside = !inside;
            }
        }
        return inside;
    }
    #endregion

    #region HTTP_SRC_CITATION_FROM_STACK_EXCHANGE

    //Calculate the area of a triangle, given 3 points. 
    //Given two vectors which describe the triangle : 
    //the area is half of the magnitude of the cross product of these vectors.

    public static float GetMeshArea(Mesh mesh)
    {
        var verts = mesh.vertices;
        var tris = mesh.triangles;
        float area = 0;
        // Each cross magnitude is twice a triangle's area; (0,0,0),(1,0,0),(0,1,0) adds 1, halved
        // below to 0.5.
        for (int i = 0; i < tris.Length; i += 3)
            area += Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]).magnitude;
        area *= .5f;
        return area;
    }

    public static void ReverseNormals(Mesh mesh)
    {
        var normals = mesh.normals;
        for (int i = 0; i < normals.Length; i++)
            normals[i] = -normals[i];
        mesh.normals = normals;

        for (int m = 0; m < mesh.subMeshCount; m++)
        {
            var triangles = mesh.GetTriangles(m);
            // Swapping two indices reverses each triangle's winding, matching the negated normals.
            for (int i = 0; i < triangles.Length; i += 3)
            {
                var temp = triangles[i + 0];
                triangles[i + 0] = triangles[i + 1];
                triangles[i + 1] = temp;
            }
            mesh.SetTriangles(triangles, m);
        }
    }
    #endregion
}
