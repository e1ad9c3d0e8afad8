/*
 * Draws up to five lightning bolts as one dynamic mesh, with three textured quads and twelve
 * vertices per bolt. In each physics step the caller calls BeginUpdateData and then AddLightning
 * once per bolt, so the renderer keeps the bolts of the latest step. Each Update rebuilds
 * positions, texture coordinates and colors of the used bolts and collapses the rest to zero size.
 * Every quad runs its own timer, which fades it from opaque to clear and, on wrapping, picks a new
 * texture row and offset. Start creates the bolt slots, so it must run before AddLightning.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using UnityEngine;
    using UnityEngine.Rendering;

    //A simple mesh to display any number of lightning-effects
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))] 
    public class IronMagnetLightningEffectRenderer : MonoBehaviour
    {
        public MeshRenderer meshRenderer;
        public MeshFilter meshFilter;

        /// <summary>
        /// Twelve vertices per bolt are three quads of four; a UV height of 0.25 splits the texture
        /// into four rows.
        /// </summary>
        private const int LIGHTNING_COUNT = 5;
        private const int VERTEX_COUNT = 12*LIGHTNING_COUNT;
        private const int LIGHTNING_QUAD_COUNT = 3;
        private const float UV_SIZE_PER_LIGHTNING = 0.25f;

        /// <summary>
        /// Per quad it holds a fade time from 0 to 1, a texture row from 0 to 3 and a horizontal
        /// texture offset.
        /// </summary>
        private class Lightning
        {
            public Vector2 start;
            public Vector2 end;
            public Color color;
            public readonly float[] quadTimes = new float[LIGHTNING_QUAD_COUNT];
            public readonly int[] quadTextureIndices = new int[LIGHTNING_QUAD_COUNT];
            public readonly float[] quadTextureOffsets = new float[LIGHTNING_QUAD_COUNT];
        }

        private readonly Lightning[] _lightnings = new Lightning[LIGHTNING_COUNT];
        private readonly Vector3[] _vertices = new Vector3[VERTEX_COUNT];
        private readonly Color32[] _colors32 = new Color32[VERTEX_COUNT];
        private readonly Vector2[] _uvs = new Vector2[VERTEX_COUNT];
        /// <summary>
        /// Slots below this count are drawn; the rest keep stale data but are hidden.
        /// </summary>
        private int _usedLightningCount;

        public void BeginUpdateData()
        {
            _usedLightningCount = 0;
        }

        public void AddLightning(Vector2 start, Vector2 end, Color color)
        {
            // Bolts past the fifth are dropped silently; this relies on Start having filled the
            // slots.
            if (_usedLightningCount < _lightnings.Length)
            {
                var lightning = _lightnings[_usedLightningCount];
                lightning.start = start;
                lightning.end = end;
                lightning.color = color;
                _usedLightningCount++;
            }
        }

        /// <summary>
        /// Each quad is 1 unit wide, its texture repeats every 3 units of length, and its timer
        /// completes a cycle in 0.2 seconds.
        /// </summary>
        private const float HALF_WIDTH = 0.5f;
        private const float SPEED_FACTOR = 5f;
        private const float LIGHTNING_LENGTH = 3f;
        
        private void Start()
        {
            //initialize all times to be equally distributed over the quads
            for (int i = 0; i < _lightnings.Length; i++)
            {
                _lightnings[i] = new Lightning();
                for (int j = 0; j < _lightnings[i].quadTimes.Length; j++)
                {
                    // Times start at 0, 0.333 and 0.667, so the three quads of a bolt fade out of
                    // step.
                    _lightnings[i].quadTimes[j] = (float)j / _lightnings[i].quadTimes.Length;
                }
            }

            meshRenderer.sortingLayerName = SortingLayers.GAMEPLAY_ELEMENTS;
            // Order -1 draws the bolts behind other renderers in the same sorting layer.
            meshRenderer.sortingOrder = -1;

            MeshRendererGlobalParent.Instance.Attach(transform);

            Mesh mesh = new Mesh();
            // Marked dynamic because vertices, UVs and colors are rewritten each frame.
            mesh.MarkDynamic();
            mesh.vertices = _vertices;

            // 5 bolts * 3 quads * 6 indices = 90 indices, two triangles per quad.
            int[] triangles = new int[LIGHTNING_COUNT * LIGHTNING_QUAD_COUNT * 6];
            for (int i = 0; i < LIGHTNING_COUNT; i++)
            {
                for (int j = 0; j < LIGHTNING_QUAD_COUNT; j++)
                {
                    // Bolt 1, quad 2 gives vertex 20 and index 30; triangles (0,1,2) and (1,3,2)
                    // match the start/end and left/right vertex layout below.
                    var vertexIndex = 12*i + 4*j;
                    var triangleIndex = 18*i + 6*j;
                    triangles[triangleIndex + 0] = vertexIndex + 0;
                    triangles[triangleIndex + 1] = vertexIndex + 1;
                    triangles[triangleIndex + 2] = vertexIndex + 2;
                    triangles[triangleIndex + 3] = vertexIndex + 1;
                    triangles[triangleIndex + 4] = vertexIndex + 3;
                    triangles[triangleIndex + 5] = vertexIndex + 2;
                }
            }
            mesh.triangles = triangles;
            meshFilter.mesh = mesh;

            // A zero time step fills UVs and colors without advancing any timer.
            UpdateMesh(0f);
        }

        private void Update()
        {
            UpdateMesh(Time.deltaTime);
        }

        private void UpdateMesh(float dt)
        {
            var mesh = meshFilter.mesh;

            for (int i = 0; i < LIGHTNING_COUNT; i++)
            {
                var lightning = _lightnings[i];

                for (int j = 0; j < LIGHTNING_QUAD_COUNT; j++)
                {
                    var vertexIndex = 12*i + 4*j;

                    // All three quads of a bolt share its endpoints and differ only in texture
                    // row, offset and fade.
                    if (i < _usedLightningCount)
                    {
                        float time = lightning.quadTimes[j];
                        int quadIndex = lightning.quadTextureIndices[j];
                        float uvOffset = lightning.quadTextureOffsets[j];

                        Vector2 dir = (lightning.end - lightning.start);
                        // Rotating the direction a quarter turn gives the width axis; equal start
                        // and end give a zero normal and a flat quad.
                        Vector2 normal = new Vector2(dir.y * -1.0f, dir.x);
                        Vector2 widthOffset = normal.normalized * HALF_WIDTH;
                        float dirLength = dir.magnitude;

                        _vertices[vertexIndex + 0] = lightning.start - widthOffset;
                        _vertices[vertexIndex + 1] = lightning.end - widthOffset;
                        _vertices[vertexIndex + 2] = lightning.start + widthOffset;
                        _vertices[vertexIndex + 3] = lightning.end + widthOffset;

                        float uMin = uvOffset;
                        // U spans one texture width per 3 units: a 6-unit bolt with offset 0.2
                        // spans 0.2 to 2.2.
                        float uMax = uvOffset + dirLength / LIGHTNING_LENGTH;
                        // Row 2 maps to V from 0.5 to 0.75.
                        float vMin = UV_SIZE_PER_LIGHTNING * quadIndex;
                        float vMax = UV_SIZE_PER_LIGHTNING * quadIndex + UV_SIZE_PER_LIGHTNING;
                        _uvs[vertexIndex + 0] = new Vector2(uMin, vMin);
                        _uvs[vertexIndex + 1] = new Vector2(uMax, vMin);
                        _uvs[vertexIndex + 2] = new Vector2(uMin, vMax);
                        _uvs[vertexIndex + 3] = new Vector2(uMax, vMax);

                        var color = new Color32((byte)(lightning.color.r * 255f),
                                                (byte)(lightning.color.g * 255f),
                                                (byte)(lightning.color.b * 255f),
                                                (byte)(255f - time * 255f));
                        _colors32[vertexIndex + 0] = color;
                        _colors32[vertexIndex + 1] = color;
                        _colors32[vertexIndex + 2] = color;
                        _colors32[vertexIndex + 3] = color;
                    }
                    else
                    {
                        // Unused quads shrink to a point at the origin and cover no pixels, so
                        // their stale UVs and colors do not matter.
                        _vertices[vertexIndex + 0] = Vector3.zero;
                        _vertices[vertexIndex + 1] = Vector3.zero;
                        _vertices[vertexIndex + 2] = Vector3.zero;
                        _vertices[vertexIndex + 3] = Vector3.zero;
                    }

                    // Timers run for unused bolts too, so the phases keep cycling.
                    lightning.quadTimes[j] += dt * SPEED_FACTOR;
                    if (lightning.quadTimes[j] > 1f)
                    {
                        // Subtracting one instead of resetting keeps the overshoot: at 0.08 per
                        // frame, 0.95 goes to 1.03 and then to 0.03.
                        lightning.quadTimes[j] -= 1f;
                        // The integer Range excludes 4, giving one of the four texture rows.
                        lightning.quadTextureIndices[j] = Random.Range(0, 4);
                        lightning.quadTextureOffsets[j] = Random.value;
                    }
                }
            }

            mesh.uv = _uvs;
            mesh.colors32 = _colors32;
            mesh.vertices = _vertices;
            // Passing false keeps the CPU copy readable, so the arrays can be assigned again next
            // frame.
            mesh.UploadMeshData(false);
            // Bounds are recomputed from the moved vertices so culling does not use the old
            // extent.
            mesh.RecalculateBounds();
        }
    }
}
