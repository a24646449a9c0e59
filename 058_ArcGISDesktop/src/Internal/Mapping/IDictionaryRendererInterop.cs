/*
 * COM interface, bound by its Guid to an IUnknown-based native object, that exposes a dictionary
 * renderer's state: all available dictionaries, a dictionary name, symbol and label attribute
 * names, and config properties.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("1B9DE1AD-6F61-46ED-8E89-91A217462240")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDictionaryRendererInterop
	{
		IDictionaryInterop[] GetAllDictionaries();

		string GetDictionaryName();

		string[] GetSymbolAttributes();

		string[] GetLabelAttributes();

		IConfigPropertyInterop[] GetConfigProperties();
	}
}
