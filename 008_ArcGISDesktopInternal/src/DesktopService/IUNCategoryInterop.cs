/*
 * Get/set COM record holding a category name and its creation time, with the time carried as a
 * string rather than a date type.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("A75968B0-92A5-4844-A147-CAFD3C0C3502")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IUNCategoryInterop
	{
		string GetCategoryName();
		void SetCategoryName(string categoryName);

		string GetCreationTime();
		void SetCreationTime(string time);
	}
}
