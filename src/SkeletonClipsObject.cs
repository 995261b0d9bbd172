/*
 * Asset listing named animation entries, each with a playback speed that defaults to 1; instances
 * are created from the Unity asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AnimationClipData", menuName = "AnimationData/AnimationClipData", order = 1)]
public class SkeletonClipsObject : ScriptableObject
{
    [System.Serializable]
    public class AnimationClipsData
    {
        public string name;
        public float timeSpeed = 1f;
    }

    public AnimationClipsData[] animationClips;
}
