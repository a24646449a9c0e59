using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ArcGIS.Core.Geometry.Exceptions;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Vertical coordinate system class.
	/// Most functions and properties of VCS are only used within 
	/// the Geometry system for interactions with IGeometry's, the SpatialReference on IGeometry, or with AO methods.
	/// </summary>
	/// <remarks>
	/// Although IVerticalCoordinateSystem is very similar to ISpatialReference,
	/// it does not inherit from IPersist, IPersistStream, IClone, ISerialize, etc. 
	/// Most IVerticalCoordinateSystem operations flow through 
	/// ISpatialReference::putVCSByRef() and ISpatialReference::getVCS().
	/// The properties and operations inherited from IPersist, IPersistStream, IClone, ISerialize, etc. 
	/// are not implemented or not defined for IVerticalCoordinateSystem. 
	/// </remarks>
	internal class VerticalCoordinateSystem
	{
		internal int _wkid;
		internal string _wkt;

		ArcGIS.Core.Internal.Interop.VCSCacheHandle _nativeVCSCacheHandle;

		internal ArcGIS.Core.Internal.Interop.VCSCacheHandle VCSCache
		{
			get { return this._nativeVCSCacheHandle; }
		}

		internal static VerticalCoordinateSystem Create(IntPtr aoVCSHandle)
		{
			// A null native handle means there is no vertical system, so null is returned instead
			// of an object.
			if (aoVCSHandle == IntPtr.Zero)
			{
				return null;
			}

			return new VerticalCoordinateSystem(aoVCSHandle);
		}

		internal VerticalCoordinateSystem(IntPtr aoVCSHandle)
		{
			try
			{
				// The wkid is filled by the same call that returns the well-known text.
				this._wkt = ArcGIS.Core.Internal.Interop.SpatialReferenceIOP.GetVCSInfo(aoVCSHandle, out this._wkid);
				// The true flag differs from InitHandle, which passes false after creating its own
				// handle.
				this._nativeVCSCacheHandle = ArcGIS.Core.Internal.Interop.VCSCacheHandle.Create(aoVCSHandle, true);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				throw GeometryExceptionTranslator.TranslateException(comEx);
			}
		}

		internal VerticalCoordinateSystem(int wkid, string wkt)
		{
			this._wkid = wkid;
			this._wkt = wkt;
			this.InitHandle();
		}
		private void InitHandle()
		{
			try
			{
				// The temporary handle is disposed once the cache handle has been built from it.
				using (var vcsHandle = VCSHandle.CreateFromAOHandle(ArcGIS.Core.Internal.Interop.SpatialReferenceIOP.CreateVCS(this._wkt, this._wkid)))
				{
					this._nativeVCSCacheHandle = ArcGIS.Core.Internal.Interop.VCSCacheHandle.Create(vcsHandle.GetIntPtr(), false);
				}
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				throw GeometryExceptionTranslator.TranslateException(comEx);
			}
		}
	}
}
