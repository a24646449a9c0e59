using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// Public because it appears in public signatures; ProjectID together with the map URI and
	/// layer URI identifies a layer across the boundary.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial struct LayerURI
	{
		public int ProjectID;
		[MarshalAs(UnmanagedType.BStr)]
		public string MapURI;
		[MarshalAs(UnmanagedType.BStr)]
		public string URI;
	}
}
