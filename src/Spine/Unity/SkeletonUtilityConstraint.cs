/*
 * Abstract base for bone constraints that register with the nearest SkeletonUtility while enabled;
 * subclasses supply the per-update work in DoUpdate.
 */
using UnityEngine;

namespace Spine.Unity {
	[RequireComponent(typeof(SkeletonUtilityBone))]
	[ExecuteInEditMode]
	public abstract class SkeletonUtilityConstraint : MonoBehaviour {
		protected SkeletonUtilityBone utilBone;
		protected SkeletonUtility skeletonUtility;
	 
		protected virtual void OnEnable () {
			utilBone = GetComponent<SkeletonUtilityBone>();
			// Searches this object first, then its ancestors.
			skeletonUtility = transform.GetComponentInParent<SkeletonUtility>();
	 
			skeletonUtility.RegisterConstraint(this);
		}
	 
		protected virtual void OnDisable () {
			skeletonUtility.UnregisterConstraint(this);
		}
	 
		public abstract void DoUpdate();
	}
}
