/*
 * Declares two criterion enums with explicit values and two COM interfaces imported by GUID from
 * IUnknown-based objects. Member order in each interface must stay as declared, since such
 * interfaces bind methods by vtable position.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    public enum CriterionInfluence
    {
        PositiveInfluence = 0,
        InverseInfluence = 1,
        UndefinedInfluence = 2
    }

    public enum CriterionType
    {
        FieldBasedCriterion = 0,
        PointLayerBasedCriterion = 1,
        GEVariableBasedCriterion = 2,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport, Guid("A4173569-3477-4329-BFE5-016A34AD9D26"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessSubCategory
    {
        string Name { get; }
        IBusinessCategoryFields Fields { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("03D57731-005E-40ED-A680-A28C7D0A05B8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    internal interface IValidationService
    {
        /// <summary>
        /// Results come back through out parameters, the name marshaled as a BSTR and the code as a
        /// 4-byte integer.
        /// </summary>
        void ValidateTableName(string tablePath, [MarshalAs(UnmanagedType.BStr)] out string fixedTableName, [MarshalAs(UnmanagedType.I4)] out int errorCode);
    }
}
