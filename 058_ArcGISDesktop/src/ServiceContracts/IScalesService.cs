/*
 * Declares a COM interface based on IUnknown that converts a scale value to its string form and
 * back, each direction taking a format string.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("11045400-98F1-4818-9D0B-F159E2A8B9C9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IScalesService
    {
        string ScaleToString(double scale, string formatStr);

        double StringToScale(string scaleStr, string formatStr);
    }
}
