/*
 * Builds and caches meshes holding one zero-area triangle per cell of a totalWidth × totalHeight
 * grid, split into meshes of at most 21666 triangles. GetMeshes reuses the cache while every mesh
 * exists and the cell count matches, and otherwise rebuilds it through GetMesh. Cleanup destroys
 * the meshes. All state is static, so every caller shares one cache.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    class Triangles
    {
        /// <summary>
        /// Cell count (width × height) the cached meshes were built for; GetMeshes compares only
        /// this product.
        /// </summary>
        static int currentTris = 0;

        static Mesh[] meshes = null;

        static bool HasMeshes()
        {
            if (meshes == null)
            {
                return false;
            }

            for (int i = 0; i < meshes.Length; i++)
            {
                if (null == meshes[i])
                {
                    return false;
                }
            }

            return true;
        }

        static void Cleanup()
        {
            if (meshes == null)
            {
                return;
            }

            for (int i = 0; i < meshes.Length; i++)
            {
                if (null != meshes[i])
                {
                    UnityEngine.Object.DestroyImmediate(meshes[i]);
                    meshes[i] = null;
                }
            }
            meshes = null;
        }

        static Mesh[] GetMeshes(int totalWidth, int totalHeight)
        {
            if (HasMeshes())
            {
                if (currentTris == (totalWidth * totalHeight))
                    return meshes;
            }

            // Three vertices per triangle make at most 64998 vertices per mesh.
            int maxTrisPerBatch = 21666;

            int totalTris = totalWidth * totalHeight;
            currentTris = totalTris;

            // Example: 320 × 240 = 76800 triangles, so ceil(76800 / 21666) = 4 meshes of 21666,
            // 21666, 21666 and 11802. A zero-size grid gives an empty array, which HasMeshes then
            // treats as valid.
            int meshCount = Mathf.CeilToInt((1f * totalTris) / (1f * maxTrisPerBatch));
            meshes = new Mesh[meshCount];

            int tris = 0;
            int meshIndex = 0;
            for (tris = 0; tris < totalTris; tris += maxTrisPerBatch)
            {
                int thisTris = Mathf.FloorToInt(Mathf.Clamp(totalTris - (tris), 0, maxTrisPerBatch));

                meshes[meshIndex] = GetMesh(thisTris, tris, totalWidth, totalHeight);
                meshIndex++;
            }

            return meshes;
        }

        static Mesh GetMesh(int triCount, int triOffset, int totalWidth, int totalHeight)
        {
            var mesh = new Mesh();
            mesh.hideFlags = HideFlags.DontSave;

            var vertices = new Vector3[triCount * 3];
            var uvs = new Vector2[triCount * 3];
            var uvs2 = new Vector2[triCount * 3];
            var triangles = new int[triCount * 3];

            for (int i = 0; i < triCount; i++)
            {
                var offset3 = i * 3;
                int trisX = triOffset + i;

                // The grid index gives the cell: column trisX % totalWidth, row trisX / totalWidth
                // (integer division), each scaled to 0–1. For a 4 × 2 grid, triangle 5 gives x =
                // 0.25, y = 0.5 and vertex (-0.5, 0, 1).
                var x = Mathf.Floor(trisX % totalWidth) / totalWidth;
                var y = Mathf.Floor(trisX / totalWidth) / totalHeight;

                Vector3 vert = new Vector3(x * 2 - 1, y * 2 - 1, 1.0f);

                // All three corners share one position; only uv (0,0), (1,0), (0,1) tells them
                // apart, and uv2 carries the cell coordinate.
                vertices[offset3 + 0] = vert;
                vertices[offset3 + 1] = vert;
                vertices[offset3 + 2] = vert;

                uvs[offset3 + 0] = new Vector2(0.0f, 0.0f);
                uvs[offset3 + 1] = new Vector2(1.0f, 0.0f);
                uvs[offset3 + 2] = new Vector2(0.0f, 1.0f);

                uvs2[offset3 + 0] = new Vector2(x, y);
                uvs2[offset3 + 1] = new Vector2(x, y);
                uvs2[offset3 + 2] = new Vector2(x, y);

                triangles[offset3 + 0] = (offset3 + 0);
                triangles[offset3 + 1] = (offset3 + 1);
                triangles[offset3 + 2] = (offset3 + 2);
            }

            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.uv = uvs;
            mesh.uv2 = uvs2;

            return mesh;
        }
    }
}
