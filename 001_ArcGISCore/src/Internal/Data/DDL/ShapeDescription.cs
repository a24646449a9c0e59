/*
 * Describes the geometry column of a feature class: its name, geometry type, M and Z flags and
 * spatial reference. It is read from an existing FeatureClassDefinition or built from a type and a
 * spatial reference, and FeatureClassToken writes these values into the shape_description XML.
 */
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public sealed class ShapeDescription : Description
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private GeometryType _geometryType;

		public GeometryType GeometryType
		{
			get
			{
				return _geometryType;
			}
			private set
			{
				// Unknown, Envelope and GeometryBag are refused as shape types and throw; every
				// other value is kept.
				switch (value)
				{
				case GeometryType.Unknown:
				case GeometryType.Envelope:
				case GeometryType.GeometryBag:
					throw new GeodatabaseFieldException("The GeometryType property of the Field is invalid or unsupported for this operation.");
				default:
					_geometryType = value;
					break;
				}
			}
		}

		public bool HasM { get; set; }

		public bool HasZ { get; set; }

		public SpatialReference SpatialReference { get; }

		public ShapeDescription(FeatureClassDefinition featureClassDefinition)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDefinition, "featureClassDefinition");
			featureClassDefinition.ValidateCall();
			// The definition's shape field name must pass the base Name checks, so a name
			// containing, say, a hyphen throws.
			Name = featureClassDefinition.GetShapeFieldInternal();
			GeometryType = featureClassDefinition.GetShapeType();
			HasM = featureClassDefinition.HasM();
			HasZ = featureClassDefinition.HasZ();
			SpatialReference = featureClassDefinition.GetSpatialReference();
		}

		public ShapeDescription(GeometryType geometryType, SpatialReference spatialReference)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(spatialReference, "spatialReference");
			// The column name defaults to "Shape", and HasM and HasZ start false until they are
			// set afterwards.
			Name = "Shape";
			GeometryType = geometryType;
			SpatialReference = spatialReference;
		}

		public ShapeDescription(string name, GeometryType geometryType, SpatialReference spatialReference)
		{
			// A spatial reference is required because FeatureClassToken serializes it with ToXml.
			GeodatabaseUtil.ThrowIfArgumentIsNull(spatialReference, "spatialReference");
			Name = name;
			GeometryType = geometryType;
			SpatialReference = spatialReference;
		}
	}
}
