/*
 * Describes where calculated data comes from and how a data source crosses an unmanaged boundary:
 * a source enum, a pair of country identifiers, and a record with vintage, country, hierarchy,
 * dataset, alias, business dataset and licensing flags. The booleans here use two different
 * marshaled forms, so each must match what the native reader expects.
 */
using System.Xml.Serialization;

namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum CalcSource { Local, Online, CustomData, Supplemental = 5132, BIGS = 5133 }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public struct CountryIdInfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string CountryID;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string CountryHierarchyID;
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public struct DataSourceInfo
    {
        /// <summary>
        /// U4 sends the enum as an unsigned 32-bit value, which holds 5132 and 5133 as well as the
        /// small values.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public CalcSource source;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string vintage;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string countryID;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string countryHierarchy;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string datasetID;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string alias;
        /// <summary>
        /// hasMOE and isLicensed go as one-byte I1 values, while isStreetMapLicensed uses the
        /// 2-byte VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public bool hasMOE;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string businessDataset;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public bool isLicensed;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool isStreetMapLicensed;
    }
}
