/*
 * Declares an access-level enum with fixed integers and a COM interface, bound by GUID with
 * IUnknown layout, reporting LAS dataset layer selection property changes.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal enum VersionAccessLevel
    {
        /// <summary>
        /// Explicit values keep each member's integer fixed even if members are reordered.
        /// </summary>
        Private = 0,
        Public = 1,
        Protected = 2
    }

    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("BB526388-53BE-4233-A303-8555A3B8DA1B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface _IAnalyst3DLayerServiceCallback
    {
        void OnLasDatasetLayerSelectionPropertiesChanged(int repositoryID, string mapPath, string lasDatasetLayerPath, LayerProperty[] properties, object[] values);
    }
}
