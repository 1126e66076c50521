/*
 * Replaces the object's mesh with a generated unit quad and skews it by moving vertices. The left
 * or right pair of vertices shifts vertically, and the top or bottom pair shifts horizontally.
 * Awake builds the quad and keeps its original vertices. UpdateVerts copies those into a buffer on
 * every call and writes the result back to the mesh. Inspector edits reach UpdateVerts through
 * OnValidate, which returns early while the mesh is not built.
 */
using UnityEngine;

namespace Brasatia
{
    [RequireComponent(typeof(MeshFilter))]
    public class MeshMorpher : MonoBehaviour
    {
        private MeshFilter meshFilter = null;
        private Mesh mesh = null;
        private Vector3[] sourceVerts;
        private Vector3[] vertsBuffer;

        public VerticalTiltSide verticalTiltSide;
        [Range(-1.0f, 1f)] public float verticalTiltOffset = 0f;
        public HorizontalTiltSide horizontalTiltSide;
        [Range(-1.0f, 1f)] public float horizontalTiltOffset = 0f;

        public enum VerticalTiltSide { LEFT, RIGHT }
        public enum HorizontalTiltSide { TOP, BOTTOM }

        /// <summary>
        /// Destroys any earlier generated mesh before building a new one, then snapshots its
        /// vertices as the fixed source for every later morph.
        /// </summary>
        void Initialize()
        {
            if (meshFilter == null)
            {
                meshFilter = GetComponent<MeshFilter>();
            }
            
            if (mesh != null)
            {
                DestroyImmediate(mesh);
                mesh = null;
            }

            mesh = GetQuad();
            sourceVerts = new Vector3[mesh.vertices.Length];
            mesh.vertices.CopyTo(sourceVerts, 0);
            vertsBuffer = new Vector3[sourceVerts.Length];

            GetComponent<MeshFilter>().mesh = mesh;
        }

        // 四角いメッシュを作る
        Mesh GetQuad()
        {
            Mesh quad = new Mesh();
            quad.vertices = new Vector3[]
            {
            new Vector3(-0.5f, -0.5f, 0f),
            new Vector3(0.5f, -0.5f, 0f),
            new Vector3(0.5f, 0.5f, 0f),
            new Vector3(-0.5f, 0.5f, 0f)
            };
            // Vertex order is bottom-left, bottom-right, top-right, top-left, and the triangles
            // 0-3-2 and 0-2-1 cover the square.
            quad.triangles = new int[] { 0, 3, 2, 0, 2, 1 };
            quad.uv = new Vector2[]
            {
            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(1, 1),
            new Vector2(0, 1)
            };
            quad.RecalculateNormals();

            quad.name = "Custom Quad";

            return quad;
        }
        void Awake()
        {
            Initialize();
        }

        private void OnValidate()
        {
            UpdateVerts(true);
        }

        public void UpdateVerts( bool byOnValidate = false )
        {
            if (mesh == null || meshFilter == null || meshFilter.sharedMesh == null)
            {
                if( byOnValidate )
                {
                    return;
                }
                Initialize();
            }
            
            // Each call restarts from the source vertices, so offsets never add up: setting 0.3
            // and then 0.1 gives a shift of 0.1, not 0.4.
            sourceVerts.CopyTo(vertsBuffer, 0);

            for (int i = 0; i < vertsBuffer.Length; ++i)
            {
                Vector3 vert = vertsBuffer[i];

                // Example: with RIGHT and an offset of 0.2, vertices 1 and 2 (x = 0.5) move to y =
                // -0.3 and y = 0.7, raising the right edge.
                if ( IsRight(vertsBuffer[i]) && verticalTiltSide == MeshMorpher.VerticalTiltSide.RIGHT)
                {
                    vert.y += verticalTiltOffset;
                }

                if ( !IsRight( vertsBuffer[i] ) && verticalTiltSide == MeshMorpher.VerticalTiltSide.LEFT )
                {
                    vert.y += verticalTiltOffset;
                }

                // TOP shifts vertices 2 and 3 (y > 0) along x; BOTTOM shifts vertices 0 and 1.
                if ( IsUpper( vertsBuffer[i] ) && horizontalTiltSide == MeshMorpher.HorizontalTiltSide.TOP )
                {
                    vert.x += horizontalTiltOffset;
                }

                if ( !IsUpper(vertsBuffer[i]) && horizontalTiltSide == MeshMorpher.HorizontalTiltSide.BOTTOM)
                {
                    vert.x += horizontalTiltOffset;
                }
                vertsBuffer[i] = vert;
            }
            
            mesh.vertices = vertsBuffer;
            mesh.RecalculateBounds();
        }

        /// <summary>
        /// The comparisons are strict, so x or y exactly 0 counts as left or lower; the quad's
        /// corners never lie at 0.
        /// </summary>
        bool IsRight( Vector3 v ) {
            return v.x > 0f;
        }

        bool IsUpper( Vector3 v ) {
            return v.y > 0f;
        }
    }
}
