/*
 * Defines two enums and two value types for data that crosses a COM boundary. The MarshalAs
 * attributes make each string marshal as a BSTR and the bool as a VARIANT_BOOL. Only
 * PreferenceStruct is public and COM-visible.
 */
using System;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    internal enum esriCNSMethod
    {
        OmniDirectional = 0, UniDirectional = 1
    }

    internal enum dsRetrievalType
    {
        All, Table, FeatureClass, RelationshipClass
    }

    internal struct MapAOIInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string MapID;
        /// <summary>
        /// VARIANT_BOOL is a two-byte value in which true is -1, unlike the default four-byte Win32
        /// BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool UseGeographicExtent;
        public double Rotation;
        public double Scale;
        [MarshalAs(UnmanagedType.BStr)]
        public string Tag;
        [MarshalAs(UnmanagedType.BStr)]
        public string Location;
    }

    [ComVisible(true)]
    public struct PreferenceStruct
    {
        /// <summary>
        /// Int64 keeps the identifier 64 bits wide for COM callers.
        /// </summary>
        public Int64 objectID;
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string Description;
        [MarshalAs(UnmanagedType.BStr)]
        public string JSON;
        [MarshalAs(UnmanagedType.BStr)]
        public string Tags;
        [MarshalAs(UnmanagedType.BStr)]
        public string Type;
    }
}
