/*
 * Mouse-button entry codes; None is 0, so it is the default value.
 */
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Mapping.M3D
{
    internal enum EntryCode
    {
        None,
        LMouseButton,
        RMouseButton,
        MMouseButton
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.M3D
