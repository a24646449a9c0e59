using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	/// <summary>
	/// Input for SetProfileData, which needs only fields to be non-null. SetProfileData never reads
	/// objectIdField; it takes the object-id field from the field of type OID.
	/// </summary>
	public class ArcadeProfileData
	{
		// Layer info - only required fields are objectid, geomtype, and fields.  The others are optional.
		public string title;
		public ArcGIS.Core.Internal.CIM.Fields fields;
		public string objectIdField;
		public ArcGIS.Core.CIM.mitaDorType geometryType;
		public SpatialReference spatialReference;
		/// <summary>
		/// Sets the custom fields if profiling, otherwise null
		/// </summary>
		public ArcGIS.Core.Internal.CIM.Fields profileCustomFields;

		/// <summary>
		/// Leaves geometryType at its enum default and spatialReference null, which becomes wkid 0
		/// in the layer definition.
		/// </summary>
		public ArcadeProfileData(ArcGIS.Core.Internal.CIM.Fields fieldInfo, ArcGIS.Core.Internal.CIM.Fields customFieldInfo = null)
		{
			fields = fieldInfo;
			profileCustomFields = customFieldInfo;
		}

		public ArcadeProfileData(string layerName, ArcGIS.Core.Internal.CIM.Fields fieldInfo, ArcGIS.Core.CIM.mitaDorType geomType, SpatialReference spatialRef, ArcGIS.Core.Internal.CIM.Fields customFieldInfo = null)
		{
			title = layerName;
			fields = fieldInfo;
			geometryType = geomType;
			spatialReference = spatialRef;
			profileCustomFields = customFieldInfo;
		}
	}
}
