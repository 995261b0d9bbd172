// Stand-in for DigitalRuby.RainMaker.RainScript2D (outside code): holds the rain intensity its
// controller drives; no particles or sound here.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript2D : MonoBehaviour
    {
        [Range(0f, 1f)]
        public float RainIntensity;
    }
}
