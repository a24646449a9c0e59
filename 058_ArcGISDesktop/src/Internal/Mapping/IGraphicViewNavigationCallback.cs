/*
 * Parameterless COM callback for graphic view navigation: add, undo and redo, bound to native
 * vtable slots in that order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("BF28E3F1-786D-48A9-8ABC-F2A61EABD8D8")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGraphicViewNavigationCallback
	{
		void Add();
		void Undo();
		void Redo();
	}
}
