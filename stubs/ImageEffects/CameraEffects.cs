// Stand-ins for UnityStandardAssets.ImageEffects' Grayscale, VignetteAndChromaticAberration and
// ScreenOverlay (outside code): camera effects the scripts switch on and off or set the intensity of.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : ImageEffectBase
    {
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity;
    }

    public class ScreenOverlay : MonoBehaviour
    {
        public float intensity;
    }
}
