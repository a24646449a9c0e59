/*
 * Builds and destroys a child window under a parent window handle.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IHostProvider
	{
		HandleRef BuildWindowCore(HandleRef hwndParent);

		void DestroyWindowCore(HandleRef hwnd);
	}
}
