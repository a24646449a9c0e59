/*
 * Declares a COM interface over asset group handles: one slot returns the group's code and name
 * through out parameters, and the other returns an array of asset type handles.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Proxy/Stub IOP interface for IAssetGroup.
	/// </summary>
	[ComImport()]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("7377BC08-BAB2-426D-98AF-5778BAFB3919")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IAssetGroupIOP
	{
		void AssetGroup_GetAssetGroupInfo(IntPtr assetGroupHandle,
			out Int32 code,
			out String name);

		IntPtr[] AssetGroup_GetAssetTypes(IntPtr assetGroupHandle);
	}
}
