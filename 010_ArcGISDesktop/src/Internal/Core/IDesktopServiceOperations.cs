/*
 * Native undo, redo and remove calls over an IUnknown COM interface, each taking an integer
 * operation code.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("5158FB62-4FD6-4B72-90D2-01CC0F9225FC")]
	public interface IDesktopServiceOperations
	{
		/// <summary>
		/// Declaration order fixes the vtable slots, so UnDo, ReDo and Remove must stay in this
		/// sequence.
		/// </summary>
		void UnDo(
		  /*OperationCode*/ int operation);
		void ReDo(
		  /*OperationCode*/ int operation);
		void Remove(
		  /*OperationCode*/ int operation);
	}
}
