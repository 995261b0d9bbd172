// Stand-in for the Spine Unity runtime (namespace Spine.Unity, outside code): the skeleton components,
// the skeleton utility that keeps its constraints, and the SpineAnimation inspector attribute.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonRenderer : MonoBehaviour
    {
        [System.NonSerialized]
        public Skeleton skeleton;

        public virtual void Awake()
        {
            skeleton = new Skeleton();
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [System.NonSerialized]
        public AnimationState state;

        public override void Awake()
        {
            base.Awake();
            state = new AnimationState();
        }
    }

    public class SkeletonAnimator : SkeletonRenderer
    {
    }

    public class SkeletonUtility : MonoBehaviour
    {
        // The constraints (SkeletonUtilityConstraint components) registered while enabled.
        public readonly List<MonoBehaviour> constraintComponents = new List<MonoBehaviour>();

        public void RegisterConstraint(MonoBehaviour constraint)
        {
            constraintComponents.Add(constraint);
        }

        public void UnregisterConstraint(MonoBehaviour constraint)
        {
            constraintComponents.Remove(constraint);
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour
    {
    }

    public class SpineAnimation : PropertyAttribute
    {
    }
}
