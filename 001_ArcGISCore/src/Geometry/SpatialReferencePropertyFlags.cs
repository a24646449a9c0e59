using System;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// This is preliminary and subject to change.
	/// This is used internally to quickly know key information
	/// about the WKText which provided a most effecient way
	/// of storing and comparing various properties across Wkid and WKText.
	/// </summary>
  [Flags]
	internal enum SpatialReferencePropertyFlags {
		/// <summary>
		/// NoneSet.
		/// </summary>
		NoneSet = 0,
		/// <summary>
		/// IsProjected.
		/// </summary>
		IsProjected = 0x01,
		/// <summary>
		/// IsGeographic.
		/// </summary>
		IsGeographic = 0x02,
		/// <summary>
		/// IsUnknown.
		/// </summary>
		IsUnknown = 0x04,
		/// <summary>
		/// IsPannable.
		/// </summary>
		IsPannable = 0x08,
		/// <summary>
		/// IsImage.
		/// </summary>
		IsImage = 0x10,
	};
}
