/*
 * Imported COM interface, bound by its IID and derived directly from IUnknown, for reading field
 * name and value pairs by index or by name.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("2BD68194-6C4F-459B-9297-8BCF9137DB17")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IFieldValues
	{
		int Count();

		string Field(int index);

		object Value(int index);

		object Get(string name);
	}
}
