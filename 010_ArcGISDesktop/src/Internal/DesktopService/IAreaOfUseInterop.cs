/*
 * Declares a COM interface read by int index: a count, a name, four extent numbers or the same
 * four as strings, and one CelestialBody for the whole object.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("8A08F738-D6CA-44B1-973D-6A01DEAF09F3")]
    public interface IAreaOfUseInterop
    {
        int GetCount();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName(int index);

        /// <summary>
        /// The out values come back in top, bottom, left, right order.
        /// </summary>
        void GetExtentValues(int index, out double top, out double bottom, out double left, out double right);

        void GetFormattedExtentValues(int index, out string top, out string bottom, out string left,
            out string right);

        CelestialBody GetCelestialBody();
    }
}
