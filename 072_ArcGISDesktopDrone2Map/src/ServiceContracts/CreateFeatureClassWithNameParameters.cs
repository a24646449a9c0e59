/*
 * Interop struct like CreateFeatureClassParameters, but with FeatureClassName placed first, which
 * shifts the marshalled position of every field after it.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal struct CreateFeatureClassWithNameParameters
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string FeatureClassName;
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectDataGdbPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string SpatialReferenceXML;
        public INativePropertySet FieldProperties;
    }
}
