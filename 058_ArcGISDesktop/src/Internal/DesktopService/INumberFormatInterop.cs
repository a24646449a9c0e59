/*
 * Declares a public COM interface with a single call that turns a double into formatted text,
 * returned as a BSTR by default marshalling.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using ArcGIS.Core.CIM;
using System.Runtime.InteropServices;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("A637613F-1B94-4310-AB17-176BB3D0C8AC")]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
public interface INumberFormatInterop
{
	string Format(double value);
}
