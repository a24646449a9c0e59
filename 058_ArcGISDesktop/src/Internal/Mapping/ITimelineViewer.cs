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
		/// <summary>Sets up the viewer's feedback (sketch and tool graphics) once the timeline path is set.</summary>
		void InitializeViewFeedback();
	}

}
