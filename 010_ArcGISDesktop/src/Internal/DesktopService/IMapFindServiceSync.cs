/*
 * Declares the callback interface the native find service calls on managed code, passing session
 * and provider state as strings. The notifications cover the begin, cancel and end of a find,
 * found and loaded results, and provider load, add, remove and property updates.
 * OnFoundObjectResults also carries a rank-2 object array. The newItem flags are one-byte bools,
 * so native callers must pass single-byte values.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("20676FCC-B250-414F-82BE-94F691E43FB3")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMapFindServiceSync
	{
		void OnBeginFindResults(string findSession);
		void OnCancelFindResults(string findSession);
		void OnEndFindResults(string findSession);
		void OnFoundResults(string findSession, string findProviderXML);
		void OnLoadedResults(string findSession, string findProviderXML);
		void OnLoadedFindProviders(string findSessionXML);

		void OnAddingFindProvider(string findProviderXML);
		void OnAddedFindProvider(string findSessionXML, string findProviderXML, [MarshalAs(UnmanagedType.I1)]bool newItem);
		void OnRemovedFindProvider(string findSessionXML, string findProviderXML, [MarshalAs(UnmanagedType.I1)]bool newItem);
		void OnPropertiesUpdatedFindProvider(string findSessionXML, string findProviderXML, [MarshalAs(UnmanagedType.I1)]bool newItem);
		/// <summary>
		/// results arrives as a two-dimensional SAFEARRAY of VARIANT, which the runtime converts to
		/// a rank-2 managed array.
		/// </summary>
		void OnFoundObjectResults(string findSession, string findProviderXML, object[,] results);
		void OnAttachedRematchFindProvider(string findSessionXML, string findProviderXML);
		void OnRemovedRematchFindProvider(string findSessionXML);
	}
}
