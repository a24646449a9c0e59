/*
 * Interop struct of inputs for creating a feature class from a geodatabase path and spatial
 * reference XML, both sent as BSTRs.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal struct CreateFeatureClassParameters
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectDataGdbPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string SpatialReferenceXML;
        /// <summary>
        /// Field definitions travel as a native property set interface, not as a managed
        /// collection.
        /// </summary>
        public INativePropertySet FieldProperties;
    }
}
