/*
 * Describes a field and a criterion as structs for marshaling. ABLFieldInfo pairs a field's name,
 * alias and role with searchable and filtering flags and its ArcGIS.Core.Data.FieldType, which is
 * written fully qualified. CriterionInfo holds a criterion's id, title, value field and data
 * source, its type, weight and influence, enabled and locked flags, and six numeric bounds and
 * targets, all stored as 8-byte doubles.
 */
using System;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public struct ABLFieldInfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string name;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string alias;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string role;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool searchable;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool filtering;
        /// <summary>
        /// With no MarshalAs, this enum crosses as its underlying integer type.
        /// </summary>
        public ArcGIS.Core.Data.FieldType type;
    };

    /// <summary>
    /// CriterionInfo is ComVisible, unlike ABLFieldInfo, and carries no EditorBrowsable attribute,
    /// so it stays visible in IntelliSense.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct CriterionInfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ID;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string Title;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ValueField;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string DataSource;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public SACriterionType Type;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
        public double Weight;
        /// <summary>
        /// IsEnabled and IsLocked are one-byte I1 booleans, unlike the VARIANT_BOOL flags in
        /// ABLFieldInfo.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public bool IsEnabled;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public bool IsLocked;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public BACriterionInfluence Influence;
        /// <summary>
        /// Min, Max, IdealValue, TargetValue, MinValueInFC and MaxValueInFC are all R8 doubles,
        /// kept in this order because sequential layout makes declaration order the unmanaged
        /// order.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
        public double Min;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
        public double Max;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
        public double IdealValue;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
        public double TargetValue;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
        public double MinValueInFC;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
        public double MaxValueInFC;
    };
}
