/*
 * Turns the outline of the attached PolygonCollider2D into a flat filled mesh on the MeshFilter,
 * then disables the collider. The collider points become z = 0 vertices in the same order,
 * Triangulator fills the outline with triangles, and, when generateUVs is set, UVs map the points'
 * bounding box onto 0..1.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(PolygonCollider2D))]
public class PolygonColliderToMesh : MonoBehaviour {

    public bool generateUVs;

    public void UpdateMesh() {
        int pointCount = 0;

        PolygonCollider2D col = gameObject.GetComponent<PolygonCollider2D>();
        pointCount = col.points.Length;
        
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();

        Vector2[] points = col.points;
        Vector3[] vertices = new Vector3[pointCount];
        Vector2[] uv = new Vector2[col.points.Length];
        
        for (int i = 0; i < pointCount; i++) {
            Vector2 point = points[i];
            vertices[i] = new Vector3(point.x, point.y, 0);
        }

        // The bounding box maps linearly onto 0..1: with x from -2 to 2, a point at x = 0 gets u =
        // 0.5. If all points share an x or a y, the divisor is zero.
        if (generateUVs) {
            float minX = float.MaxValue, minY = float.MaxValue;
            float maxX = float.MinValue, maxY = float.MinValue;

            for (int i = 0; i < pointCount; i++) {
                Vector2 point = points[i];
                minX = Mathf.Min(minX, point.x);
                minY = Mathf.Min(minY, point.y);
                maxX = Mathf.Max(maxX, point.x);
                maxY = Mathf.Max(maxY, point.y);
            }
            for (int i = 0; i < pointCount; i++) {
                Vector2 point = points[i];
                uv[i] = new Vector2(
                    (point.x - minX) / (maxX - minX),
                    (point.y - minY) / (maxY - minY)
                );
            }
        }

        // uses default poly points
        Triangulator tr = new Triangulator(points);
        // The triangle indices refer to positions in points, which match vertex indices because
        // the vertices were copied from points in the same order.
        int[] triangles = tr.Triangulate();

        mesh.vertices = vertices;
        mesh.triangles = triangles;

        // Without generateUVs the mesh gets no UV channel at all.
        if (generateUVs) {
            mesh.uv = uv;
        }

        meshFilter.mesh = mesh;

        // Disabling the collider stops it taking part in physics, while its points stay on the
        // component.
        col.enabled = false;
    }
}
