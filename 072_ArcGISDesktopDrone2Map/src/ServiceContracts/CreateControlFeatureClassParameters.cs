/*
 * Interop struct of inputs for creating a named feature class with a chosen processing engine;
 * each string field crosses as a COM BSTR.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal struct CreateControlFeatureClassParameters
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string FeatureClassName;
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectDataGdbPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string SpatialReferenceXML;
        /// <summary>
        /// Engine has no MarshalAs attribute, so it is marshalled as its underlying integer type.
        /// </summary>
        public ProcessingEngineEnum Engine;
    }
}
