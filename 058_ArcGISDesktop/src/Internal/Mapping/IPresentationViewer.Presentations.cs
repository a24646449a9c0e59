using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public partial interface IPresentationViewer
	{
		/// <summary>
		/// Sets the map extent that the page at the index opens at in the viewer; true when it differs from
		/// the one the viewer held. Appended after the members above (the vtable's order).
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool UpdatePageMap([In] WKSEnvelope pageExtent, [In] int pageIndex);
	}
}
