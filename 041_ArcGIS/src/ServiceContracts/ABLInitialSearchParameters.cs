/*
 * Bundles the options of an initial search into one struct for marshaling: a BSTR query, match and
 * field choices, a symbology style, a 32-bit result limit and two flags.
 */
using System.Xml.Serialization;

namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]

    internal struct ABLInitialSearchParameters
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string Query;
        public MatchType MatchType;
        public SearchFields SearchFields;
        /// <summary>
        /// VariantBool sends the flag as a 2-byte VARIANT_BOOL, with -1 for true and 0 for false,
        /// not as a 1-byte or 4-byte bool.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool FindRelatedPoi;
        public POISymbologyStyle SymbologyStyle;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int Limit;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool HasAdvancedSearch;
    }
}
