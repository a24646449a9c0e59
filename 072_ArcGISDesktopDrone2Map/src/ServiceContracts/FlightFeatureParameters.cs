/*
 * Interop struct of inputs for building image-center and flight-line feature classes in a project
 * geodatabase; strings cross as BSTRs and the images cross as a COM SAFEARRAY.
 */
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;


namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal struct FlightFeatureParameters
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectDataGdbPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string ImageCentersFCName;
        [MarshalAs(UnmanagedType.BStr)]
        public string FlightLinesFCName;
        [MarshalAs(UnmanagedType.BStr)]
        public string SourceImageSpatialReferenceXML;
        public INativePropertySet FieldProperties;
        /// <summary>
        /// VT_UNKNOWN passes each element as a bare IUnknown pointer, so every image object must be
        /// COM-visible.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
        public INewProjectImageInterop[] Images;
    }
}
