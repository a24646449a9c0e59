using System;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Abstract base class for all builder objects.
	/// </summary>
	/// <remarks>
	/// Builders are used to create/edit immutable Geometry objects in memory.
	/// </remarks>
	public abstract class GeometryBuilderEx
	{
		/// <summary>
		/// Returns the type of the geometry.
		/// </summary>
		public abstract GeometryType GeometryType { get; }

		/// <summary>
		/// Whether geometry has Zs.
		/// </summary>
		public abstract bool HasZ { get; set; }

		/// <summary>
		/// Whether geometry has Ms.
		/// </summary>
		public abstract bool HasM { get; set; }

		/// <summary>
		/// Whether geometry contains IDs.
		/// </summary>
		public abstract bool HasID { get; set; }

		/// <summary>
		/// Returns true if geometry is empty.
		/// </summary>
		public abstract bool IsEmpty { get; }

		/// <summary>
		/// Sets the geometry to be empty.
		/// </summary>
		public abstract void SetEmpty();

		/// <summary>
		/// Copies the current builder's state into an immutable Geometry instance and returns it.
		/// </summary>
		/// <remarks>
		/// Once called, no further edits to this builder instance will change the created Geometry.  As such, the builder instance may be retained for the creation of further geometries.
		/// </remarks>
		public abstract Geometry ToGeometry();

		private protected abstract bool IsEqualImpl(GeometryBuilderEx other);

		/// <summary>
		/// Returns a geometry with the provided spatial reference.
		/// </summary>
		/// <remarks>
		/// <para>If the current geometry already has the provided spatial reference, returns the existing geometry.</para>
		/// <para>Otherwise, creates and returns a new geometry with the new spatial reference and the source geometry's shape.</para>
		/// <para>Does not project between different spatial references, the Project method of the GeometryEngine component should be used for that.</para>
		/// </remarks>
		public static Geometry ReplaceSpatialReference(Geometry sourceGeometry, SpatialReference newSpatialReference)
        {
			if (sourceGeometry == null)
				throw new ArgumentNullException();

			// Reference equality only: a distinct instance with the same WKID still produces a new
			// geometry.
			if (sourceGeometry.SpatialReference == newSpatialReference)
				return sourceGeometry;

			// Points go through the builder, which copies only the Z, M and ID values whose
			// awareness flags are set.
			if (sourceGeometry is MapPoint)
			{
				// The mappoint constructor we prefer to use does its validation here
				return new MapPointBuilderEx(sourceGeometry as MapPoint) { SpatialReference = newSpatialReference }.ToGeometry();
			}
			else if (sourceGeometry is Multipoint multipoint)
			{
				// The multipoint constructor we prefer to use does its validation so we're not going to do it here
				return new Multipoint(multipoint.Buffer, newSpatialReference, multipoint.IsKnownSimple);
			}
			else if (sourceGeometry is Envelope envelope)
			{
				// The envelope constructor we prefer to use does its validation so we're not going to do it here
				return new Envelope(envelope.MinCoordinate, envelope.MaxCoordinate, newSpatialReference);
			}
			else if (sourceGeometry is Multipatch multipatch)
			{
				// The multipatch constructor we prefer to use does its validation so we're not going to do it here
				return new Multipatch(multipatch, newSpatialReference);
			}
			else if (sourceGeometry is Polyline polyline)
			{
				// The polyline constructor we prefer to use does its validation so we're not going to do it here
				return new Polyline(polyline.Buffer, newSpatialReference, polyline.IsKnownSimple);
			}
			else if (sourceGeometry is Polygon polygon)
			{
				// The polygon constructor we prefer to use does its validation so we're not going to do it here
				return new Polygon(polygon.Buffer, newSpatialReference, polygon.IsKnownSimple);
			}
			else
			{
				// Geometry bags and any other type not listed end up here.
				throw new NotImplementedException(GeometryResources.GeometryWrongType);
			}
		}

		/// <summary>
		/// Gets/sets the spatial reference of the geometry.
		/// </summary>
		public SpatialReference SpatialReference { get; set; }

		/// <summary>
		/// Compares the specified object to 'this' object for the purpose of strict geometry comparison.
		/// </summary>
		/// <remarks>
		/// <para>Two geometries are considered equal if all of their properties are equal</para>
		/// <para>When comparing spatial references, WKID equality is considered sufficient.</para>
		/// </remarks>
		public bool IsEqual(GeometryBuilderEx other)
		{
			// Tri-state result: 0 means unequal, 1 equal, -1 means the shared properties match and
			// the type-specific check decides.
			int implState = PropertiesAreEqual(other);
			if (implState == 0)
				return false;
			if (implState == 1)
				return true;

			return this.IsEqualImpl(other);
		}

		//Return values are not true/false, this is so that inherited concrete objects can call this function as their first step in determining if properties are equal or not.
		private protected int PropertiesAreEqual(GeometryBuilderEx other)
		{
			if (other == null)
				return 0;
			// Same instance is equal without comparing coordinates.
			if (this == other)
				return 1;
			if (this.GeometryType != other.GeometryType)
				return 0;
			if (HasZ != other.HasZ)
				return 0;
			if (HasM != other.HasM)
				return 0;
			if (HasID != other.HasID)
				return 0;

			bool isThisEmpty = IsEmpty;
			if (isThisEmpty != other.IsEmpty)
				return 0;

			//Spatial references can have different instances but be equal in terms of WKIDs:
			if (!SpatialReference.AreEqual(this.SpatialReference, other.SpatialReference, false, true))
				if (this.SpatialReference != null || other.SpatialReference != null)
					return 0;

			// Two empty builders of the same type, flags and spatial reference are equal whatever
			// stale values they hold.
			if (isThisEmpty)   //Geometries are equal if they are both empty of the same type and the same spatial reference
				return 1;

			return -1;
		}
	}
}
