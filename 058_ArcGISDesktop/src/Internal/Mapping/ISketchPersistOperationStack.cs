/*
 * Declares a COM interface for reading a persisted sketch operation stack: its current operation,
 * and an enumeration of geometry XML paired with operation types.
 */
using System;

using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{

	[ComImport]
	[Guid("2FAEFB96-E078-4EB5-A0EC-FD64DBC1FDBE")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface ISketchPersistOperationStack
	{
		int CurrentOperation();

		void EnumReset();

		void EnumNext(out
		string geometryXML,
		out SketchOperationType operationType);
	}
}
