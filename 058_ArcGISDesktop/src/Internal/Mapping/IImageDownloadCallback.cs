/*
 * COM callback that is notified with an item id string when an image has been downloaded.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("F76AAE29-4BCF-4A93-A21E-2C8880DFE08D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IImageDownloadCallback
	{
		void OnImageDownloaded(string itemID);
	}
}
