/*
 * Lists NameAliasPair values through a Count and an index getter, as a COM interface bound by IID
 * and slot order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("9FA76A51-F844-422C-A4DF-E747AC2F3B43"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface INameAliasPairs
	{
		long Count { get; }
		NameAliasPair GetNameAliasPair(long index);
	}
}
