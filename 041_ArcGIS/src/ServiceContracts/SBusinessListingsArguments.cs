/*
 * Describes business-listing searches in COM-visible structs. The filter can hold a string value,
 * a number or a min/max range, along with a name, a type code, a usage and a text. The dataset
 * record names the provider, the layer, the locales and the languages allowed for semantic
 * analysis. Both structs and the BusinessFilterUsage enum are ComVisible, so COM clients see them
 * with these field orders and marshaled types.
 */
using System;
using System.Xml.Serialization;

namespace ServiceContracts
{
    ////// Defines a single filter to apply to the business listings feature layer.
    ///
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct BusinessListingsFilter
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string stringValue; 
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
        public double numericValue;
        /// <summary>
        /// C# structs default to sequential layout, so this I4 sits between two 8-byte doubles in
        /// declaration order; moving fields changes the layout the native side reads.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public Int32 FeatureCount;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
        public double minValue;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
        public double maxValue;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string name;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string type_code;
        /// <summary>
        /// With no MarshalAs, the enum crosses as its underlying 32-bit integer: IncludeSingleValue
        /// is 0, ExcludeSingleValue 1 and IncludeRange 2.
        /// </summary>
        public BusinessFilterUsage usage;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string text;
    }

    ////// Defines the current Business Listings (BL) dataset currently being searched.
    ///
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct BusinessDataset
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string dataProvider;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string businessLayerID;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string locales;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string semanticCapabilityLanguages; // series of semi-column separated codes defining allowed languages to use for semantic analysis. Used when using natural language business search. E.g.: "en;ja;pt;zh"
    }

    /// <summary>
    /// Values are implicit and start at 0; adding a member anywhere but at the end renumbers every
    /// member after it, which COM callers hold as integers.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum BusinessFilterUsage
    {
        IncludeSingleValue,
        ExcludeSingleValue,
        IncludeRange
    }
}
