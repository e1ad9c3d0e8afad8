/*
 * Builds a grid mesh from a stack of point rows and assigns it to the MeshFilter on the same
 * object. Each WaveShape is one row; neighbouring rows are stitched into quads of two triangles
 * each, the first UV channel spreads 0..1 along the points and across the rows, and the second UV
 * channel carries speed and frequency on every vertex. The point count comes from shapes[0], so
 * each shape needs at least that many points.
 */
using UnityEngine;

public class BreakingWave : MonoBehaviour {
    [System.Serializable]
    public struct WaveShape {
        public Vector2[] points;
    }

    public WaveShape[] shapes;
    public float speed = 1f;
    public float frequency = 2f;

    public void UpdateMesh() {
        int numberOfShapes = shapes.Length;
        int numberOfPoints = shapes[0].points.Length;

        Vector3[] vertices = new Vector3[numberOfShapes * numberOfPoints];
        Vector2[] uv = new Vector2[numberOfShapes * numberOfPoints];
        Vector2[] uv2 = new Vector2[numberOfShapes * numberOfPoints];
        // Each cell between two neighbouring rows and two neighbouring points is two triangles,
        // six indices: 3 shapes of 4 points give 2 * 3 * 6 = 36.
        int[] triangles = new int[(numberOfShapes - 1) * (numberOfPoints - 1) * 6];

        for (int shapeNumber = 0; shapeNumber < numberOfShapes; shapeNumber++) {
            WaveShape currentShape = shapes[shapeNumber];
            for (int currentPoint = 0; currentPoint < numberOfPoints; currentPoint++) {
                // Vertices are stored row by row: shape 1, point 2 with 4 points per shape lands
                // at index 6.
                int currentVertexIndex = shapeNumber * numberOfPoints + currentPoint;
                vertices[currentVertexIndex] = currentShape.points[currentPoint];
                // Needs at least two shapes and two points per shape; with one of either, the
                // divisor here is zero.
                uv[currentVertexIndex] = new Vector2(
                    (float)currentPoint / (numberOfPoints - 1),
                    (float)shapeNumber / (numberOfShapes - 1)
                );
                if (currentPoint < numberOfPoints - 1 && shapeNumber < numberOfShapes - 1) {
                    // Cells are counted without the last point of each row, since a row of n
                    // points has only n - 1 cells.
                    int currentTriangle = shapeNumber * (numberOfPoints - 1) + currentPoint;
                    // With n points per row and v the current vertex, the cell becomes triangles
                    // (v, v+n, v+1) and (v+n+1, v+1, v+n).
                    triangles[currentTriangle * 6] = currentVertexIndex;
                    triangles[currentTriangle * 6 + 1] = currentVertexIndex + numberOfPoints;
                    triangles[currentTriangle * 6 + 2] = currentVertexIndex + 1;
                    triangles[currentTriangle * 6 + 3] = currentVertexIndex + numberOfPoints + 1;
                    triangles[currentTriangle * 6 + 4] = currentVertexIndex + 1;
                    triangles[currentTriangle * 6 + 5] = currentVertexIndex + numberOfPoints;
                }
                uv2[currentVertexIndex] = new Vector2(speed, frequency);
            }
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.uv2 = uv2;
        mesh.triangles = triangles;

        // GetComponent returns null when the object has no MeshFilter.
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        meshFilter.mesh = mesh;
    }
}
