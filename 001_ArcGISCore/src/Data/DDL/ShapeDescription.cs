using System.ComponentModel;
using System.Runtime.CompilerServices;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data.DDL
{
	/// <summary>
	/// Metadata that describes the properties that a shape field should have.
	/// </summary>
	public sealed class ShapeDescription : Description
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private GeometryType _geometryType;

		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeDescription"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ShapeDescription()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeDescription"/> class using the specified
		/// <see cref="ArcGIS.Core.Data.FeatureClassDefinition"/>.
		/// </summary>
		/// <param name="featureClassDefinition">The feature class schema to initialize the shape description.</param>
		public ShapeDescription(FeatureClassDefinition featureClassDefinition)
		{
			// Null is rejected before ValidateCall, so that call always runs on a real definition.
			GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDefinition, nameof(featureClassDefinition));
			featureClassDefinition.ValidateCall();

			// The name, geometry type, M/Z flags and spatial reference are all read from the
			// existing feature class, so the description mirrors its shape field.
			SetName(featureClassDefinition.GetShapeFieldInternal());
			// This can throw if the source feature class reports an Unknown, Envelope or
			// GeometryBag shape type.
			SetGeometryType(featureClassDefinition.GetShapeType());
			HasM = featureClassDefinition.HasM();
			HasZ = featureClassDefinition.HasZ();
			SpatialReference = featureClassDefinition.GetSpatialReference();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeDescription"/> class using the specified GeometryType and SpatialReference.
		/// </summary>
		/// <param name="geometryType">The feature class geometry type.</param>
		/// <param name="spatialReference">The spatial reference.</param>
		public ShapeDescription(GeometryType geometryType, SpatialReference spatialReference)
		{
			// The spatial reference is required, while HasM and HasZ stay false until the caller
			// sets them.
			GeodatabaseUtil.ThrowIfArgumentIsNull(spatialReference, nameof(spatialReference));

			// The shape field name defaults to "Shape" here, so a spatial index built from this
			// description is named "Shape_INDEX".
			SetName("Shape");
			SetGeometryType(geometryType);
			SpatialReference = spatialReference;
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="ShapeDescription"/> class using the specified name, GeometryType and SpatialReference.
		/// </summary>
		/// <param name="name">The name of this shape description.</param>
		/// <param name="geometryType">The feature class geometry type.</param>
		/// <param name="spatialReference">The spatial reference.</param>
		public ShapeDescription(string name, GeometryType geometryType, SpatialReference spatialReference)
		{
			// Only the spatial reference is checked here, and the name goes straight to SetName.
			GeodatabaseUtil.ThrowIfArgumentIsNull(spatialReference, nameof(spatialReference));

			SetName(name);
			SetGeometryType(geometryType);
			SpatialReference = spatialReference;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeDescription"/> class using the specified <see cref="ShapeDescription"/>."/>.
		/// </summary>
		/// <param name="shapeDescription">The shape description to copy.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ShapeDescription(ShapeDescription shapeDescription)
		{
			// A null source leaves an empty description: no name, a default geometry type and no
			// spatial reference.
			if (shapeDescription == null)
			{
				return;
			}

			// The geometry type goes through SetGeometryType again, so it is checked once more,
			// not copied field by field.
			SetName(shapeDescription.Name);
			SetGeometryType(shapeDescription.GeometryType);
			HasM = shapeDescription.HasM;
			HasZ = shapeDescription.HasZ;
			SpatialReference = shapeDescription.SpatialReference;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetGeometryType(GeometryType geometryType)
		{
			// Unknown, Envelope and GeometryBag cannot be the type of a shape field, so they
			// throw. Every other value is stored unchanged.
			switch (geometryType)
			{
				case GeometryType.Unknown:
				case GeometryType.Envelope:
				case GeometryType.GeometryBag:
					throw new Exceptions.GeodatabaseFieldException("The GeometryType property of the Field is invalid or unsupported for this operation.");
			}

			_geometryType = geometryType;
		}

		/// <summary>
		/// The shape's geometry type.
		/// </summary>
		/// <remarks>
		/// Envelopes, geometry bags, and unknown geometry types are not valid shape field geometry types.
		/// </remarks>
		public GeometryType GeometryType => _geometryType;

		/// <summary>
		/// If True, stores M values with the geometry.
		/// </summary>
		public bool HasM { get; set; }

		/// <summary>
		/// If True, stores Z values with the geometry.
		/// </summary>
		public bool HasZ { get; set; }

		/// <summary>
		/// The coordinate system of the shape describing its valid domain and how spherical objects are projected to planar coordinate systems.
		/// </summary>
		public SpatialReference SpatialReference { get; }
	}
}
