
/*
 * Holds a feature class name with its geometry type, both set only within the assembly.
 */
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
	internal class LOIFeatureClass
	{
		public string LOIFeatureClassName { get; internal set; }
		public GeometryType LOIFeatureClassType { get; internal set; }
	}
}
