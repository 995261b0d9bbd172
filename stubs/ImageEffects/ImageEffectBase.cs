// Stand-in for UnityStandardAssets.ImageEffects.ImageEffectBase (outside code): an image effect with
// the shader set in the inspector and the material made from it.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;

        Material m_Material;

        public Material material
        {
            get
            {
                if (m_Material == null)
                    m_Material = new Material(shader);
                return m_Material;
            }
        }
    }
}
