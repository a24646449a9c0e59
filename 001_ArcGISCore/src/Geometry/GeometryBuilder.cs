using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry.Exceptions;
using System;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Represents the base implementation for all types of geometry builders. Cannot be inherited by user code.
	/// </summary>
	/// <typeparam name="T">Type of the resulting geometry.</typeparam>
	public abstract class GeometryBuilder<T> : CoreObjectsBase where T : Geometry
	{
		/// <summary>
		/// Gets the type of the geometry builder.
		/// </summary>
		public abstract GeometryType GeometryType { get; }

		/// <summary>
		/// Converts a geometry builder to a read-only geometry.
		/// </summary>
		/// <returns>A read-only geometry.</returns>
		public abstract T ToGeometry();

		/// <summary>
		/// Converts a geometry builder to a read-only geometry and assigns the requested spatial reference.
		/// </summary>
		/// <param name="sr">The spatial reference of the resulting geometry.</param>
		/// <returns>A read-only geometry.</returns>
		internal abstract T ToGeometry(SpatialReference sr);

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the GeometryBuilder class.
		/// </summary>
		public GeometryBuilder()
		{
		}
		#endregion Constructors

		#region Public Properties
		/// <summary>
		/// Gets and sets the spatial reference object assigned to the geometry.
		/// </summary>
		public SpatialReference SpatialReference
		{
			// Both accessors go through SpatialReferenceImpl so derived builders can override
			// them.
			get { return SpatialReferenceImpl; }
			set { SpatialReferenceImpl = value; }
		}

		/// <summary>
		/// Gets and sets whether M-values are included in the geometry.
		/// </summary>
		/// <value>True if the geometry has M values. False if the geometry does not have M values.</value>
		/// <exception cref="T:System.NotImplementedException">
		/// The setter throws when called on an empty GeometryBagBuilder.
		/// </exception>
		public virtual bool HasM
		{
			get
			{
				ValidateGeometryCall();
				try
				{
					// Native failures arrive as COMException and are translated into geometry
					// exception types, here and in every wrapper below.
					return Interop.Geometry.GetMAware(_handle);
				}
				catch (COMException exc)
				{
					throw GeometryExceptionTranslator.TranslateException(exc);
				}
			}
			set
			{
				ValidateGeometryCall();
				// Reading the flag works on an empty GeometryBagBuilder; only setting it is
				// refused, before any native call.
				if (this is GeometryBagBuilder
&& IsEmpty)
					throw new NotImplementedException("The method is not implemented for empty GeometryBagBuilder");
				try
				{
					Interop.Geometry.SetMAware(_handle, value);
				}
				catch (COMException exc)
				{
					throw GeometryExceptionTranslator.TranslateException(exc);
				}
			}
		}

		/// <summary>
		/// Gets and sets whether Z-values are included in the geometry.
		/// </summary>
		/// <value>True if the geometry has Z values. False if the geometry does not have Z values.</value>
		/// <exception cref="T:System.NotImplementedException">
		/// The setter throws when called on an empty GeometryBagBuilder.
		/// </exception>
		public virtual bool HasZ
		{
			get
			{
				ValidateGeometryCall();
				try
				{
					return Interop.Geometry.GetZAware(_handle);
				}
				catch (COMException exc)
				{
					throw GeometryExceptionTranslator.TranslateException(exc);
				}
			}
			set
			{
				ValidateGeometryCall();
				if (this is GeometryBagBuilder
&& IsEmpty)
					throw new NotImplementedException("The method is not implemented for empty GeometryBagBuilder");
				try
				{
					Interop.Geometry.SetZAware(_handle, value);
				}
				catch (COMException exc)
				{
					throw GeometryExceptionTranslator.TranslateException(exc);
				}
			}
		}

		/// <summary>
		/// Gets and sets whether ID values are included in the geometry.
		/// </summary>
		/// <value>True if the geometry has ID values. False if the geometry does not have ID values.</value>
		/// <exception cref="T:System.NotImplementedException">
		/// The setter throws when called on an empty GeometryBagBuilder.
		/// </exception>
		public virtual bool HasID
		{
			get
			{
				ValidateGeometryCall();
				try
				{
					return Interop.Geometry.GetIDAware(_handle);
				}
				catch (COMException exc)
				{
					throw GeometryExceptionTranslator.TranslateException(exc);
				}
			}
			set
			{
				ValidateGeometryCall();
				if (this is GeometryBagBuilder
&& IsEmpty)
					throw new NotImplementedException("The method is not implemented for empty GeometryBagBuilder");
				try
				{
					Interop.Geometry.SetIDAware(_handle, value);
				}
				catch (COMException exc)
				{
					throw GeometryExceptionTranslator.TranslateException(exc);
				}
			}
		}

		/// <summary>
		/// Gets whether the geometry is empty.
		/// </summary>
		/// <value>True if the geometry is empty, false if not.</value>
		public bool IsEmpty
		{
			// Goes through IsEmptyImpl so derived builders can override how emptiness is found.
			get { return IsEmptyImpl; }
		}
		#endregion Public Properties

		#region Public Methods
		/// <summary>
		/// Sets the geometry to be empty.
		/// </summary>
		public virtual void SetEmpty()
		{
			ValidateGeometryCall();
			try
			{
				Interop.Geometry.SetEmpty(_handle);
			}
			catch (COMException exc)
			{
				throw GeometryExceptionTranslator.TranslateException(exc);
			}

		}
		#endregion

		#region Internal Methods

		#region Import
		protected static Geometry FromJson(string JSONString)
		{
			// An empty string is rejected with ArgumentNullException, the same as null.
			if (string.IsNullOrEmpty(JSONString))
				throw new ArgumentNullException();
			return GeometryEngine.Instance.ImportFromJson(JsonImportFlags.JsonImportDefaults, JSONString);
		}

		protected static Geometry FromXML(string XMLString)
		{
			if (string.IsNullOrEmpty(XMLString))
				throw new ArgumentNullException();
			var spatialRefProperties = new SpatialReferenceProperties();
			bool hasZ, hasM;
			byte[] geometryData;
			try
			{
				// The Z and M flags come back from the XML together with the spatial reference
				// properties and are handed on to the buffer conversion.
				geometryData = Interop.Geometry.XMLToGeometryBuffer(XMLString, out spatialRefProperties, out hasZ, out hasM);
			}
			catch (COMException exc)
			{
				throw GeometryExceptionTranslator.TranslateException(exc);
			}
			return Geometry.GeometryFromBuffer(geometryData, spatialRefProperties, hasZ, hasM);
		}

		protected static Geometry FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry cimGeom)
		{
			// The CIM geometry goes through XML serialization, so it meets the same checks and
			// failures as FromXML.
			return FromXML(XmlUtil.SerializeCartoXObject(cimGeom));
		}

		internal static Geometry FromCIMGeometryInternal(ArcGIS.Core.Internal.CIM.Geometry cimGeom) => FromCIMGeometry(cimGeom);

		protected static Geometry FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
		{
			// Only null is rejected here; an empty array is passed on to the buffer conversion.
			if (esriShapeBuffer == null)
				throw new ArgumentNullException();

			// Z and M are always passed as false here, and spatialReference may be null.
			return Geometry.GeometryFromBuffer(esriShapeBuffer, spatialReference, false, false);
		}

		#endregion

		#region Protected Members

		protected virtual bool IsEmptyImpl
		{
			get
			{
				ValidateGeometryCall();
				try
				{
					return Interop.Geometry.IsEmpty(_handle);
				}
				catch (COMException exc)
				{
					throw GeometryExceptionTranslator.TranslateException(exc);
				}
			}
		}

		protected virtual SpatialReference SpatialReferenceImpl
		{
			get
			{
				ValidateGeometryCall();
				var spatialRef = new SpatialReferenceProperties();
				try
				{
					Interop.Geometry.GetSpatialReference(_handle, out spatialRef);
				}
				catch (COMException exc)
				{
					throw GeometryExceptionTranslator.TranslateException(exc);
				}

				// When the native side reports no spatial reference, the getter returns null
				// rather than a wrapper.
				return (spatialRef.HasValue) ? SpatialReference.CreateSpatialReferenceWrapper(spatialRef) : null;
			}
			set
			{
				ValidateGeometryCall();
				string newWKT;
				string newWKTExternal;

				// The spatial reference is reduced to the values the native setter takes: a tiny
				// form plus WKT and external WKT strings.
				var newSRTiny = Utilities.GetSRTinyAndWkt(value, out newWKT, out newWKTExternal);

				try
				{
					Interop.Geometry.SetSpatialReference(_handle, newSRTiny, newWKT, newWKTExternal);
				}
				catch (COMException exc)
				{
					throw GeometryExceptionTranslator.TranslateException(exc);
				}
			}
		}

		#endregion

		#region Private / Etc
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal GeometryBuilder(IntPtr handle) { Attach(handle); }

		/// <summary>
		/// Validate that the _handle is non-null on all wrapping geometry builder objects.
		/// </summary>
		/// <param name="validateThread">A Boolean that specifies if the thread should also be validated.</param>
		/// <exception cref="NullGeometryObjectException">Thrown when the handle is null.</exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ValidateGeometryCall(bool validateThread = true)
		{
			// The handle is checked before the thread, so a detached builder always throws
			// NullGeometryObjectException; validateThread false skips only the thread check.
			if (_handle == IntPtr.Zero)
				throw new NullGeometryObjectException();
			if (validateThread)
				ValidateCall();
		}

		internal int GetMitaDorType
		{
			get
			{
				// Maps the builder's GeometryType to the integer geometry type used by Utilities.
				return Utilities.GeomTypeToESRIGeomType(this.GeometryType);
			}
		}

		internal static Geometry FromJsonInternal(string JSONString)
		{
			if (string.IsNullOrEmpty(JSONString))
				throw new ArgumentNullException();
			// Same as FromJson, except the calling thread is validated before the import.
			ValidateThread();
			return GeometryEngine.Instance.ImportFromJson(JsonImportFlags.JsonImportDefaults, JSONString);
		}

		/// <summary>
		/// Gets the number of parts from the geometry.
		/// </summary>
		internal int GetCountOfParts()
		{
			ValidateCall();
			var partCount = 0;
			try
			{
				partCount = Interop.Geometry.GetCountOfParts(_handle);
			}
			catch (COMException exc)
			{
				throw GeometryExceptionTranslator.TranslateException(exc);
			}
			return partCount;
		}

		/// <summary>
		/// Gets the number of points from the multipoint geometry.
		/// </summary>
		internal int GetCountOfPointsFromMultipoint()
		{
			ValidateCall();
			var pointCount = 0;
			try
			{
				pointCount = Interop.Geometry.GetCountOfPointsFromMultipoint(_handle);
			}
			catch (COMException exc)
			{
				throw GeometryExceptionTranslator.TranslateException(exc);
			}
			return pointCount;
		}

		private object lockThis = new object();
		/// <exception cref="System.InvalidOperationException">Thrown when the spatial reference is null.</exception>
		internal void CheckSpatialReferenceIsNull()
		{
			if (SpatialReference == null)
				throw new InvalidOperationException(GeometryResources.SpatialReferenceIsNull);
		}

		/// <summary>
		/// Sets the spatial reference of the geometry if the current one is null or unknown.
		/// </summary>
		/// <param name="sr"></param>
		internal void CheckSetSpatialReference(SpatialReference sr)
		{
			// A known spatial reference is never replaced. When the current one is null or unknown
			// it is overwritten with sr, even if sr is null.
			var srTemp = SpatialReference;
			if (srTemp != null && !srTemp.IsUnknown)
				return;
			//set sr if temp is unknown
			SpatialReference = sr;
		}

		internal void SetSpatialReference(SpatialReference sr, params Geometry[] geometries)
		{
			// Order matters: the spatial reference shared by the geometries is applied first, and
			// sr only fills in when that result is null or unknown. Swapping the two calls would
			// let the geometries overwrite sr.
			SpatialReference = Utilities.CheckForEqualSpatialReferences(geometries);
			CheckSetSpatialReference(sr);
		}

		internal void SetSpatialReference(SpatialReference sr, IEnumerable<Geometry> geometries)
		{
			SpatialReference = Utilities.CheckForEqualSpatialReferences(geometries);
			CheckSetSpatialReference(sr);
		}

		internal void CheckForEqualSpatialReference(SpatialReference sr)
		{
			var tempSR = this.SpatialReference;
			// A null on either side counts as a match; only two non-null references that differ
			// make this throw.
			if (tempSR == null || sr == null)
				return;
			if (!tempSR.IsEqual(sr, true))
				throw new InvalidOperationException(GeometryResources.SpatialReferenceNotEqual);
		}

		/// <param name="geometry"></param>
		internal void CheckSetZM(Geometry geometry)
		{
			// Unlike the point overload, this copies all three flags as they are, so it can also
			// turn them off; a null geometry leaves the builder unchanged.
			if (geometry != null)
			{
				this.HasZ = geometry.HasZ;
				this.HasM = geometry.HasM;
				HasID = geometry.HasID;
			}
		}

		/// <param name="points"></param>
		internal void CheckSetZM(IEnumerable<MapPoint> points)
		{
			// Flags are only ever switched on here, never off, so Z, M or ID already set on the
			// builder survive points that lack them. Null points are skipped, and the loop stops
			// early once all three flags are on.
			if (this.HasZ && this.HasM && HasID)
				return;
			foreach (var point in points)
			{
				if (point != null)
				{
					if (!this.HasZ && point.HasZ)
						this.HasZ = true;
					if (!this.HasM && point.HasM)
						this.HasM = true;
					if (!HasID && point.HasID)
						HasID = true;
				}
				if (this.HasZ && this.HasM && HasID)
					break;
			}
		}

		internal void InitializeHandle(bool validateThread)
		{
			if (validateThread)
			{
				// With thread validation, Construct does the setup; without it, the current thread
				// is recorded as the owner and the native object is created directly.
				Construct();
			}
			else
			{
				_parentThreadID = Interop.GetCurrentThreadId();
				_handle = Interop.CreateObject(GetCLSID());
				Interop.SweepReleaseList();
			}
		}
		#endregion
		#endregion

	}
}
