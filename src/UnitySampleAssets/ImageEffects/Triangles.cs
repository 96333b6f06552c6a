using UnityEngine;

namespace UnitySampleAssets.ImageEffects
{
    /// <summary>
    /// Static cache of meshes holding one degenerate triangle per screen cell. The vertex shader
    /// spreads each triangle out.
    /// </summary>
    public class Triangles : MonoBehaviour
    {
        static int currentTris = 0;
        static int currentWidth = 0;

        static Mesh[] meshes = null;

        /// <summary>
        /// A destroyed Mesh compares equal to null in Unity, so losing any one mesh counts as no
        /// cache.
        /// </summary>
        static bool HasMeshes()
        {
            if (meshes == null)
                return false;
            foreach (Mesh mesh in meshes)
                if (mesh == null)
                    return false;
            return true;
        }

        static void Cleanup()
        {
            if (meshes == null)
                return;
            for (int i = 0; i < meshes.Length; i++)
            {
                if (meshes[i] != null)
                {
                    DestroyImmediate(meshes[i]);
                    meshes[i] = null;
                }
            }
            meshes = null;
        }

        static Mesh[] GetMeshes(int totalWidth, int totalHeight)
        {
            // The width and the product width*height together fix the size, so the cache is reused
            // only for the same size.
            if(HasMeshes() && currentTris == totalWidth*totalHeight && currentWidth == totalWidth)
                return meshes;

            Cleanup();

            // 21666 triangles are 64998 vertices, under the 65535-vertex limit of 16-bit indices.
            const int maxTrisPerMesh = 21666;

            int tris = totalWidth*totalHeight;

            currentTris = tris;
            currentWidth = totalWidth;

            // Example: 320x240 gives 76800 triangles, so 4 meshes. The last holds 76800-64998 =
            // 11802.
            int meshCount = Mathf.CeilToInt(1.0f * tris / (1.0f * maxTrisPerMesh));

            meshes = new Mesh[meshCount];

            int i = 0;
            int m = 0;

            for (i = 0; i < tris; i += maxTrisPerMesh) // for each set of maxTrisPerMesh triangles , (example: i=0 , i=21666, i=43332) 
            {
                int meshTriCount = Mathf.FloorToInt(Mathf.Clamp(tris - i, 0, maxTrisPerMesh));

                meshes[m] = GetMesh(meshTriCount, i, totalWidth, totalHeight);
                m++;
            }
            return meshes;
        }

        static Mesh GetMesh(int triCount, int triOffset, int totalWidth, int totalHeight)
        {
            Mesh m = new Mesh();
            // DontSave meshes are not unloaded with the scene, so they must be destroyed
            // explicitly, as Cleanup does.
            m.hideFlags = HideFlags.DontSave;

            Vector3[] vertices = new Vector3[triCount * 3];
            Vector2[] uvs = new Vector2[triCount * 3];
            Vector2[] uv1s = new Vector2[triCount * 3];
            int[] triangles = new int[triCount * 3];

            for (int i = 0; i < triCount; i++) // for each triangle in this mesh
            {
                int i3 = i * 3;

                int index = triOffset + i;

                // coordinate of mesh, between 0 and 1
                float x = Mathf.Floor(index % totalWidth) / totalWidth;
                // Integer division gives the row. Example: width 320 and index 645 give column 5,
                // row 2.
                float y = Mathf.Floor(index / totalWidth ) / totalHeight;

                // final coordinates - could pass in near/far here.
                Vector3 cell = new Vector3(x*2 - 1, y*2 - 1, 1.0f);

                // make the triangle have the same coordinates - we do the displacements in the vertex shader.
                vertices[i3+0] = cell;
                vertices[i3+1] = cell;
                vertices[i3+2] = cell;

                // pass barry centric coordinates in uv array, so we know how to displace the vertices in the shader
                uvs[i3 + 0] = new Vector2(0.0f, 0.0f);
                uvs[i3 + 1] = new Vector2(1.0f, 0.0f);
                uvs[i3 + 2] = new Vector2(0.0f, 1.0f);

                // pass normalized screen coordinates to vertex shader, for texture lookup
                uv1s[i3 + 0] = new Vector2(x, y);
                uv1s[i3 + 1] = new Vector2(x, y);
                uv1s[i3 + 2] = new Vector2(x, y);
                  
                // No vertices are shared, so there are always three vertices per triangle.
                triangles[i3+0] = i3+0;
                triangles[i3+1] = i3+1;
                triangles[i3+2] = i3+2;
            }

            m.vertices = vertices;
            m.triangles = triangles;
             
            m.uv = uvs;
            m.uv2 = uv1s;

            return m;
        }
    }
}
