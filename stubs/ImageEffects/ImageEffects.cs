// Stand-in for UnityStandardAssets.ImageEffects.ImageEffects (outside code): the distortion helper of
// the twirl and vortex effects.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffects
    {
        // Hands the shader its rotation (as a matrix and in radians) and its centre and radius, then
        // blits source to destination through the material.
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
        {
            Matrix4x4 rotation = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, angle), Vector3.one);
            material.SetMatrix("_RotationMatrix", rotation);
            material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
            material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
            Graphics.Blit(source, destination, material);
        }
    }
}
