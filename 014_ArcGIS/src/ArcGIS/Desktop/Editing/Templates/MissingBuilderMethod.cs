using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ServiceContracts;

namespace ArcGIS.Desktop.Editing.Templates
{
	/// <summary>
	/// Concrete builder method that has empty strings for its first two base arguments and uses the
	/// identity transformation. It accepts and produces the same five geometry types: point,
	/// polyline, polygon, multipoint and multipatch. IdentityPrimaryMatch returns the opposite of
	/// its argument: true when isBase is false and false when isBase is true.
	/// </summary>
	internal sealed class MissingBuilderMethod : BuilderMethodImpl
	{
		/// <summary>
		/// Iterator method, so the sequence is rebuilt each time it is enumerated; GetOutputs
		/// yields the same five types in the same order.
		/// </summary>
		private static IEnumerable<GeometryType> GetInputs()
		{
			yield return GeometryType.Point;
			yield return GeometryType.Polyline;
			yield return GeometryType.Polygon;
			yield return GeometryType.Multipoint;
			yield return GeometryType.Multipatch;
		}

		private static IEnumerable<GeometryType> GetOutputs()
		{
			yield return GeometryType.Point;
			yield return GeometryType.Polyline;
			yield return GeometryType.Polygon;
			yield return GeometryType.Multipoint;
			yield return GeometryType.Multipatch;
		}

		/// <summary>
		/// Passes null for the fourth and sixth base arguments.
		/// </summary>
		public MissingBuilderMethod() : base(string.Empty, string.Empty, EditingGeomTransformationType.identity, null, GetInputs(), null, GetOutputs())
		{

		}

		internal override bool IdentityPrimaryMatch(bool isBase) => !isBase ? true : false;
	}
}
