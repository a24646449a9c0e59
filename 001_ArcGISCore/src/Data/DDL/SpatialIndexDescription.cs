using System.Collections.Generic;

namespace ArcGIS.Core.Data.DDL
{
	/// <summary>
	/// Metadata that describes a spatial index to create on a feature class.
	/// </summary>
	public sealed class SpatialIndexDescription : IndexDescription
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SpatialIndexDescription"/> class using the specified
		/// <see cref="ArcGIS.Core.Data.Index"/> and <see cref="ArcGIS.Core.Data.DDL.FeatureClassDescription"/>.
		/// </summary>
		/// <param name="spatialIndex">The spatial index to use to initialize this <see cref="SpatialIndexDescription"/>.</param>
		/// <param name="featureClassDescription">The feature class description.
		/// Note that this object itself is not used in the construction of the spatial index; it is only being referenced by the return value's <see cref="FeatureClassDescription"/>
		/// property.</param>
		/// <exception cref="System.ArgumentException">The <paramref name="spatialIndex"/> contains one or more non-spatial fields.</exception>
		public SpatialIndexDescription(Index spatialIndex, FeatureClassDescription featureClassDescription)
		{
			// The feature class description is checked before the index, so when both are null the
			// error names featureClassDescription.
			GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDescription, nameof(featureClassDescription));
			GeodatabaseUtil.ThrowIfArgumentIsNull(spatialIndex, nameof(spatialIndex));

			// The name is taken from the index before its fields are checked, so an index holding
			// a non-spatial field still throws after its name has been set.
			SetName(spatialIndex.GetName());

			IReadOnlyList<Field> fields = spatialIndex.GetFields();
			// The field list is disposed in the finally block, so it is released even when a
			// non-geometry field throws.
			try
			{
				foreach (Field field in fields)
				{
					// Every field in the index must be a geometry field. One attribute field
					// rejects the whole index.
					if (field.FieldType != FieldType.Geometry)
					{
						throw new System.ArgumentException("Index contains a non-spatial field");
					}
				}
			}
			finally
			{
				ArcGIS.Core.Internal.Interop.Dispose(fields);
			}

			// The description is only referenced here. Nothing in it is read to build the index.
			FeatureClassDescription = featureClassDescription;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SpatialIndexDescription"/> class using the specified
		/// name and feature class description.
		/// </summary>
		public SpatialIndexDescription(string IndexName, FeatureClassDescription featureClassDescription)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDescription, nameof(featureClassDescription));

			// Unlike the other constructors, this one performs no check on the index name.
			SetName(IndexName);
			FeatureClassDescription = featureClassDescription;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SpatialIndexDescription"/> class using the specified
		/// <see cref="ArcGIS.Core.Data.DDL.FeatureClassDescription"/>.
		/// </summary>
		/// <param name="featureClassDescription">The feature class description of the schema where this spatial index definition is created.</param>
		public SpatialIndexDescription(FeatureClassDescription featureClassDescription)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDescription, nameof(featureClassDescription));

			// The name is derived from the shape field, e.g. shape field "Shape" gives
			// "Shape_INDEX". This reads ShapeDescription, so that must be set.
			SetName(featureClassDescription.ShapeDescription.Name + "_INDEX");
			FeatureClassDescription = featureClassDescription;
		}

		/// <summary>
		/// The feature class definition that defines the parent feature class to create the index against.
		/// </summary>
		public FeatureClassDescription FeatureClassDescription { get; }
	}
}
