/*
 * Read-only COM view of one dictionary, the element type that
 * IDictionaryRendererInterop.GetAllDictionaries returns: string getters for its naming,
 * description and any error or warning text.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("D4CBF7C8-9408-4CEB-9C6F-47BF90513311")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDictionaryInterop
	{
		string GetName();

		string GetDisplayName();

		string GetDescription();

		string GetItemName();

		string GetErrorMessage();

		string GetWarningMessage();
	}
}
