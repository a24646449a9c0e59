/*
 * Declares four COM-visible structs with sequential layout that carry network dataset settings and
 * schema across a COM interop boundary. They hold only public fields and no behavior. Every string
 * is marshaled as a BSTR, every array as a SAFEARRAY of BSTRs or 32-bit integers, and every bool
 * as a VARIANT_BOOL. The declaration order of the fields and these marshaling attributes together
 * fix the unmanaged layout that the other side of the boundary has to match.
 */
using ESRI.ArcGIS.ItemIndex;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Sequential layout places the fields in declaration order in unmanaged memory, so inserting,
    /// removing or reordering a field shifts the offset of every field after it.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Struct with no members means public fields.")]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never), ComVisible(true)]
    public struct NDTrafficFeedGPServiceAuthorizationPortal
    {
        /// <summary>
        /// A BSTR is a length-prefixed wide-character string allocated by COM, so the marshaler
        /// converts between it and a managed string in both directions.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string PortalUrl;
        [MarshalAs(UnmanagedType.BStr)]
        public string TrafficDataServiceUrl;

        [MarshalAs(UnmanagedType.BStr)]
        public string TrafficFeedUrl;

        /// <summary>
        /// SAFEARRAY of VT_BSTR, so each element crosses as its own BSTR inside a self-describing
        /// array that carries its own bounds.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] AuthorizedTaskNames;

        [MarshalAs(UnmanagedType.BStr)]
        public string DefaultTaskName;

        /// <summary>
        /// VARIANT_BOOL takes two bytes and encodes true as -1 and false as 0, unlike the default
        /// four-byte Win32 BOOL, so the matching unmanaged field must be declared the same way.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsUsedAuthorizationPortal;

        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsManaged;

        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsActive;

        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsSignedOn;

        [MarshalAs(UnmanagedType.BStr)]
        public string OrganizationName;

        /// <summary>
        /// Plain int fields have no MarshalAs attribute and cross as 32-bit signed integers with no
        /// conversion.
        /// </summary>
        public int ErrorCode;

        public int ErrorSubCode;

        [MarshalAs(UnmanagedType.BStr)]
        public string ErrorMessage;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Struct with no members means public fields.")]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never), ComVisible(true)]
    public struct NDSourceDirectionsFieldMappingSchema
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string KeyName;

        [MarshalAs(UnmanagedType.BStr)]
        public string BasicDisplayName;

        [MarshalAs(UnmanagedType.BStr)]
        public string FromDisplayName;

        [MarshalAs(UnmanagedType.BStr)]
        public string ToDisplayName;

        public int MappingType;

        /// <summary>
        /// SAFEARRAY of VT_I4, so each element crosses as a 32-bit integer code with no enum
        /// mapping on the managed side.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public int[] FieldTypes;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public int[] SourceTypes;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Struct with no members means public fields.")]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never), ComVisible(true)]
    public struct NDDirectionsAttributeMappingSchema
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string KeyName;

        [MarshalAs(UnmanagedType.BStr)]
        public string DisplayName;

        public int DataType;

        public int UsageType;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Struct with no members means public fields.")]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never), ComVisible(true)]
    public struct NDSourceSchema
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string TableName;

        /// <summary>
        /// The integer fields in this struct are passed as raw 32-bit values, with no range check
        /// or enum conversion on the managed side.
        /// </summary>
        public int OIDBytes;

        public int AuxiliarySchemaTypesFlag;

        public int NetworkElementType;

        [MarshalAs(UnmanagedType.BStr)]
        public string OtherControllerNetworkName;

        [MarshalAs(UnmanagedType.BStr)]
        public string OtherControllerNetworkTypeName;

        public int GeometryType;

        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsSimpleFeatureType;

        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsZAware;

        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsSupportedZAwarenessStatus;

        /// <summary>
        /// FieldNames and FieldTypes are two separate SAFEARRAYs, and nothing in the struct forces
        /// their lengths to be equal.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] FieldNames;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public int[] FieldTypes;

        /// <summary>
        /// The index fields are plain 32-bit integers, and no bounds check against the arrays that
        /// follow is made on the managed side.
        /// </summary>
        public int SubtypeFieldIndex;

        public int DefaultSubtypeCodeIndex;

        /// <summary>
        /// SubtypeNames and SubtypeCodes are also two independent arrays whose lengths the struct
        /// does not tie together.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] SubtypeNames;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public int[] SubtypeCodes;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] TimeZoneEncodedValues;
    }
}
