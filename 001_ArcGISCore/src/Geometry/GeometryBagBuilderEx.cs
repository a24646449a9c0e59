using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Contains members for setting a geometry bag's spatial reference as well as methods for creating geometry bag instances.
	/// </summary>
	/// <remarks>
	/// <para>A geometry bag is a collection of Geometry objects of any type other than geometry bag.</para>
	/// <para>Instances of this class are mutable. In-place mutation methods are provided here, but the Geometry returned by ToGeometry() is immutable.</para>
	/// This type is not thread-safe.
	/// </remarks>
	/// <seealso cref="MapPointBuilderEx"/>
	public class GeometryBagBuilderEx : GeometryBuilderEx
	{
		/// <summary>
		/// Starts empty and is replaced, never shared, by the copy constructor and the Geometries
		/// setter, so no caller's list becomes the builder's backing store.
		/// </summary>
		private List<Geometry> geometries_ = new List<Geometry>();

		/// <summary>
		/// Creates an empty builder in the provided spatial reference.
		/// </summary>
		public GeometryBagBuilderEx(SpatialReference spatialReference = null)
		{
			SpatialReference = spatialReference;
		}

		/// <summary>
		/// Creates a builder by copying an existing Geometry instance.
		/// </summary>
		public GeometryBagBuilderEx(GeometryBag geometryBag)
		{
			if (geometryBag == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);

			SpatialReference = geometryBag.SpatialReference;
			// Capacity is set before AddRange so the list grows once; the entries are references
			// to the same immutable geometries, not copies.
			geometries_.Capacity = geometryBag.PartCount;
			geometries_.AddRange(geometryBag.Geometries);
			HasZ = geometryBag.HasZ;
			HasM = geometryBag.HasM;
			HasID = geometryBag.HasID;
		}

		/// <summary>
		/// Creates a builder from geometries.
		/// </summary>
		/// <remarks>
		/// <para>This overload calculates AttributeFlags based on the provided geometries.</para>
		/// </remarks>
		public GeometryBagBuilderEx(IEnumerable<Geometry> geometries, SpatialReference spatialReference = null)
		{
			if (geometries == null)
				throw new ArgumentNullException(GeometryResources.RequiredParameterIsNull);

			SpatialReference = spatialReference;
			// The sequence is read into a list once, so Count() and the loop below both see every
			// item even when the sequence can be read only once.
			geometries = geometries.ToList();
			geometries_.Capacity = geometries.Count();

			// Flags are the union over all members: one Z-aware geometry among plain ones makes
			// the whole bag Z-aware.
			AttributeFlags flags = AttributeFlags.None;
			foreach (Geometry geometry in geometries)
			{
				if (geometry == null)
					throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);
				// Nesting is rejected because a bag holds only geometries of other types; the same
				// check guards every insert path.
				if (geometry.GeometryType == GeometryType.GeometryBag)
					throw new ArgumentException(GeometryResources.GeometryWrongType);

				if (geometry.HasZ)
					flags |= AttributeFlags.HasZ;
				if (geometry.HasM)
					flags |= AttributeFlags.HasM;
				if (geometry.HasID)
					flags |= AttributeFlags.HasID;

				geometries_.Add(geometry);
			}

			// Applied after the loop so a throw part way through leaves no flags half set.
			SetAttributes(flags);
		}

		/// <summary>
		/// Creates a geometry bag builder from geometries.
		/// </summary>
		/// <remarks>
		/// <para>This overload uses the provided AttributeFlags instead of calculating them.</para>
		/// </remarks>
		public GeometryBagBuilderEx(IEnumerable<Geometry> geometries, AttributeFlags attributeFlags, SpatialReference spatialReference = null)
		{
			if (geometries == null)
				throw new ArgumentNullException(GeometryResources.RequiredParameterIsNull);

			SpatialReference = spatialReference;
			// With None the flags keep their defaults of false, which gives the same result as
			// calling SetAttributes(None).
			if (attributeFlags != AttributeFlags.None)
				SetAttributes(attributeFlags);

			// Unlike the flag-computing overload, members are not checked against the given flags,
			// so a bag can claim Z without any Z-aware member, or the reverse. As there, the
			// sequence is read into a list once, so a sequence that can be read only once is kept.
			geometries = geometries.ToList();
			geometries_.Capacity = geometries.Count();
			foreach (Geometry geometry in geometries)
			{
				if (geometry == null)
					throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);
				if (geometry.GeometryType == GeometryType.GeometryBag)
					throw new ArgumentException(GeometryResources.GeometryWrongType);
				geometries_.Add(geometry);
			}
		}

		public GeometryBagBuilderEx(GeometryBagBuilderEx geometryBagBuilderEx)
		{
			if (geometryBagBuilderEx == null)
				throw new ArgumentNullException();

			// A new list, so inserts or removals on either builder never show up in the other; the
			// geometry references are shared.
			this.geometries_ = new List<Geometry>(geometryBagBuilderEx.geometries_);
			this.SpatialReference = geometryBagBuilderEx.SpatialReference;
			this.HasZ = geometryBagBuilderEx.HasZ;
			this.HasM = geometryBagBuilderEx.HasM;
			this.HasID = geometryBagBuilderEx.HasID;
		}

		/// <summary>
		/// Creates an empty geometry bag in the provided spatial reference.
		/// </summary>
		public static GeometryBag CreateGeometryBag(SpatialReference spatialReference = null)
		{
			return new GeometryBag(ShapeBufferHelper.CreateEmptyGeometryBagBuffer(), spatialReference, true);
		}

		/// <summary>
		/// Creates a copy of a GeometryBag, with the option to set spatial reference.
		/// </summary>
		/// <remarks>
		/// If spatialReference is null, the copy keeps the spatial reference of the provided geometry bag.
		/// </remarks>
		public static GeometryBag CreateGeometryBag(GeometryBag geometryBag, SpatialReference spatialReference = null)
		{
			if (geometryBag == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);

			SpatialReference spatialReferenceFinal = spatialReference ?? geometryBag.SpatialReference;

			int lengthInBytes = geometryBag.Buffer.Length;
			byte[] buffer = new byte[lengthInBytes];
			// The bytes are copied so the new bag does not share a mutable array with the source.
			Buffer.BlockCopy(geometryBag.Buffer, 0, buffer, 0, lengthInBytes);

			// Keeps the source's simplicity flag, since the shape bytes are unchanged and only the
			// spatial reference may differ.
			return new GeometryBag(buffer, spatialReferenceFinal, geometryBag.IsKnownSimple);
		}

		/// <summary>
		/// Creates a geometry bag from geometries.
		/// </summary>
		/// <remarks>
		/// <para>This overload calculates AttributeFlags based on the provided geometries.</para>
		/// </remarks>
		public static GeometryBag CreateGeometryBag(IEnumerable<Geometry> geometries, SpatialReference spatialReference = null)
		{
			GeometryBagBuilderEx geometryBagBuilder = new GeometryBagBuilderEx(geometries, spatialReference);
			return geometryBagBuilder.ToGeometry();
		}

		/// <summary>
		/// Creates a geometry bag from geometries with explicit attribute flags.
		/// </summary>
		/// <remarks>
		/// <para>This overload uses the provided AttributeFlags instead of calculating them.</para>
		/// </remarks>
		public static GeometryBag CreateGeometryBag(IEnumerable<Geometry> geometries, AttributeFlags attributeFlags, SpatialReference spatialReference = null)
		{
			GeometryBagBuilderEx geometryBagBuilder = new GeometryBagBuilderEx(geometries, attributeFlags, spatialReference);
			return geometryBagBuilder.ToGeometry();
		}

		/// <summary>
		/// Creates a geometry bag from a GeometryBagBuilderEx.
		/// </summary>
		/// <remarks>
		/// If spatialReference is provided, it overrides the builder's spatial reference for the created geometry bag.
		/// </remarks>
		public static GeometryBag CreateGeometryBag(GeometryBagBuilderEx geometryBagBuilderEx, SpatialReference spatialReference = null)
		{
			// A copy is edited, so the caller's builder keeps its own spatial reference even when
			// an override is given.
			GeometryBagBuilderEx geometryBagBuilder = new GeometryBagBuilderEx(geometryBagBuilderEx);
			if (spatialReference != null)
				geometryBagBuilder.SpatialReference = spatialReference;
			return geometryBagBuilder.ToGeometry();
		}

		/// <summary>
		/// Deserializes a GeometryBag from a JSON string.
		/// </summary>
		public static GeometryBag FromJson(string jsonString)
		{
			return GeometryBagBuilder.FromJson(jsonString);
		}

		/// <summary>
		/// Deserializes a GeometryBag from a Xml string.
		/// </summary>
		public static GeometryBag FromXml(string xmlString)
		{
			return GeometryBagBuilder.FromXML(xmlString);
		}

		/// <summary>
		/// Returns GeometryType.GeometryBag.
		/// </summary>
		public override GeometryType GeometryType
		{
			get
			{
				return GeometryType.GeometryBag;
			}
		}

		/// <summary>
		/// Gets/sets the collection of geometries.
		/// </summary>
		/// <remarks>
		/// <para>Setting the Geometries property replaces the current collection with a copy of the provided collection.</para>
		/// </remarks>
		public IList<Geometry> Geometries
		{
			get
			{
				// The live list is returned, so edits through it skip the null and nested-bag
				// checks done by the insert methods.
				return geometries_;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException(GeometryResources.RequiredParameterIsNull);
				// The given collection is copied, so later changes to it never reach the builder.
				geometries_ = new List<Geometry>(value);    // copy to ensure no one is using the user provided collection directly (thread safety)
			}
		}

		/// <summary>
		/// Returns the number of geometries.
		/// </summary>
		public int GeometryCount
		{
			get
			{
				return geometries_.Count;
			}
		}

		/// <summary>
		/// Whether geometries have Zs.
		/// </summary>
		/// <remarks>
		/// <para>When the builder is created from geometries without explicit attribute flags, this property is true if any geometry is Z-aware.</para>
		/// </remarks>
		public override bool HasZ { get; set; } = false;

		/// <summary>
		/// Whether geometries have Ms.
		/// </summary>
		/// <remarks>
		/// <para>When the builder is created from geometries without explicit attribute flags, this property is true if any geometry is M-aware.</para>
		/// </remarks>
		public override bool HasM { get; set; }= false;

		/// <summary>
		/// Whether geometries contain IDs.
		/// </summary>
		/// <remarks>
		/// <para>When the builder is created from geometries without explicit attribute flags, this property is true if any geometry is ID-aware.</para>
		/// </remarks>
		public override bool HasID { get; set; }

		/// <summary>
		/// Returns true if geometry bag's geometry collection is empty.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return geometries_.Count == 0;
			}
		}

		/// <summary>
		/// Clears the geometry bag's geometry collection.
		/// </summary>
		public override void SetEmpty()
		{
			geometries_.Clear();
		}

		/// <summary>
		/// Appends a geometry to the end of the geometry bag's geometry collection.
		/// </summary>
		public void AddGeometry(Geometry geometry)
		{
			InsertGeometry(-1, geometry);
		}

		/// <summary>
		/// Appends a collection of geometries to the end of the geometry bag's geometry collection.
		/// </summary>
		public void AddGeometries(IEnumerable<Geometry> geometries)
		{
			InsertGeometries(-1, geometries);
		}

		/// <summary>
		/// Inserts a geometry into the geometry bag's geometry collection.
		/// </summary>
		/// <remarks>
		/// <para>If geometry index is -1, inserts at the end.</para>
		/// </remarks>
		public void InsertGeometry(int index, Geometry geometry)
		{
			if (geometry == null)
				throw new ArgumentNullException(GeometryResources.RequiredParameterIsNull);
			if (geometry.GeometryType == GeometryType.GeometryBag)
				throw new ArgumentException(GeometryResources.GeometryWrongType);
			// Valid range is -1 to Count inclusive; Count appends. With 3 geometries, 3 is
			// accepted and 4 throws.
			if (index < -1 || index > this.GeometryCount)
				throw new ArgumentOutOfRangeException();

			if (index == -1)
				index = geometries_.Count;

			geometries_.Insert(index, geometry);
		}

		/// <summary>
		/// Inserts a collection of geometries into the geometry bag's geometry collection.
		/// </summary>
		/// <remarks>
		/// <para>If geometry index is -1, inserts at the end.</para>
		/// </remarks>
		public void InsertGeometries(int index, IEnumerable<Geometry> geometries)
		{
			if (geometries == null)
				throw new ArgumentNullException(GeometryResources.RequiredParameterIsNull);
			if (index < -1 || index > this.GeometryCount)
				throw new ArgumentOutOfRangeException();
			// Count() enumerates the sequence once here and the loop enumerates it again.
			if (geometries.Count() == 0)
				return;

			if (index == -1)
				index = geometries_.Count;

			// A null or nested bag part way through throws after earlier items were inserted, so
			// those items stay in the builder.
			foreach (Geometry geometry in geometries)
			{
				if (geometry == null)
					throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);
				if (geometry.GeometryType == GeometryType.GeometryBag)
					throw new ArgumentException(GeometryResources.GeometryWrongType);

				// The index is advanced so the inserted geometries keep their order. Inserting
				// [a,b] at 1 into [x,y] gives [x,a,b,y].
				geometries_.Insert(index++, geometry);
			}
		}

		/// <summary>
		/// Removes a geometry from the geometry bag's geometry collection.
		/// </summary>
		/// <remarks>
		/// <para>If the index is -1, last geometry entry is removed.</para>
		/// </remarks>
		public void RemoveGeometry(int index)
		{
			// Upper bound is exclusive, unlike insert; on an empty builder even -1 throws.
			if (index < -1 || index >= this.GeometryCount)
				throw new ArgumentOutOfRangeException();

			// -1 resolves to the last geometry index
			if (index == -1)
				index = geometries_.Count - 1;
			geometries_.RemoveAt(index);
		}

		/// <summary>
		/// Compares the specified object to 'this' object for the purpose of strict geometry comparison.
		/// </summary>
		/// <remarks>
		/// <para>Two geometries are considered equal if all of their properties are equal</para>
		/// <para>When comparing spatial references, WKID equality is considered sufficient.</para>
		/// </remarks>
		public bool IsEqual(GeometryBagBuilderEx other)
		{
			return base.IsEqual(other);
		}

		/// <summary>
		/// Creates an immutable Geometry instance based on this builder's properties.
		/// </summary>
		/// <remarks>
		/// <para>Once called, no further edits to this builder instance will change the created Geometry.</para>
		/// <para>As such, this builder instance may be retained for the creation of further geometries with modified properties.</para>
		/// </remarks>
		public override GeometryBag ToGeometry()
		{
			// Passes false for the simplicity flag, since the assembled bag has not been checked.
			return new GeometryBag(ShapeBufferHelper.CreateGeometryBagBuffer(this), this.SpatialReference, false);
		}

		private void SetAttributes(AttributeFlags attributeFlags)
		{
			// Each flag is set on or off, so a flag missing from the argument clears any earlier
			// true value.
			HasZ = (attributeFlags & AttributeFlags.HasZ) != 0;
			HasM = (attributeFlags & AttributeFlags.HasM) != 0;
			HasID = (attributeFlags & AttributeFlags.HasID) != 0;
		}

		private protected override bool IsEqualImpl(GeometryBuilderEx other)
		{
			GeometryBagBuilderEx otherGeomBagBld = other as GeometryBagBuilderEx;
			if (otherGeomBagBld == null)
				return false;

			// Base checks already matched type, flags, emptiness and spatial reference; this
			// compares members in order, so the same geometries in a different order are unequal.
			int geometryCount = GeometryCount;
			if (otherGeomBagBld.GeometryCount != geometryCount)
				return false;

			for (int i = 0; i < geometryCount; i++)
			{
				Geometry geometry = geometries_[i];
				Geometry otherGeometry = otherGeomBagBld.Geometries[i];

				if (!geometry.IsEqual(otherGeometry))
					return false;
			}

			return true;
		}
	}
}
