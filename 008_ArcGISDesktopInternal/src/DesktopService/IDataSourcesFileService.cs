/*
 * COM service that reloads, upgrades or tests support for a file item. Each method takes the
 * ItemInfoValue by ref, so native code can update the caller's copy.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("139CF6D7-1EA6-4420-BD38-8379BA7EBE77")]
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDataSourcesFileService
	{
		void ReloadFile(ref ItemInfoValue iiv);

		void UpgradeFile(ref ItemInfoValue iiv);

		string IsSupported(ref ItemInfoValue iiv, out bool isSupported);
	}
}
