/*
 * Property attributes: an atlas-region selector that names its atlas field, and an abstract base
 * carrying dataField and startsWith strings.
 */
using UnityEngine;

namespace Spine.Unity {
	// Spine atlas region selector
	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;

		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}

	public abstract class SpineAttributeBase : PropertyAttribute {
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
	}
}
