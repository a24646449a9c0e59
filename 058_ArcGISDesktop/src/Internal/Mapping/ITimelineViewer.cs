using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Points the native timeline viewer at a timeline URI.
	/// </summary>
	[ComImport]
	[Guid("DD7257FD-2C51-4623-9463-DB6ADC36FA0E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface ITimelineViewer
	{
		void SetTimelinePath([In][MarshalAs(UnmanagedType.BStr)] string timelineURI);
	}

}
