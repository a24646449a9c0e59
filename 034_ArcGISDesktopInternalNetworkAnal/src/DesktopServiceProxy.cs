/*
 * Declares managed views of native COM interfaces through which network analysis data is read:
 * attributes and sources of input data, CIM-based and native travel modes, a network data source
 * connection, and a query context. Each interface is imported with a fixed IID and derives only
 * from IUnknown, so calls go straight through the vtable in declaration order. Strings arrive as
 * BSTRs, flags as one-byte booleans and lists as SAFEARRAYs, and each is marked so the marshaller
 * converts it to a string, bool or array. Enumerations cross the boundary as raw short values for
 * the managed side to map.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
    #region InputData

    /// <summary>
    /// The GUID must equal the native interface's IID, because the runtime queries for it by that
    /// value; with an IUnknown-only layout, reordering, adding or removing a method shifts every
    /// later vtable slot and calls the wrong native method.
    /// </summary>
    [ComImport]
    [Guid("D18B3286-750F-4C7A-9EB8-FAF72597384F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface INDXAttributeInterop
    {
        /// <summary>
        /// Marked BStr so the marshaller copies the native string into a managed one and frees the
        /// BSTR it was handed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();

        /// <summary>
        /// Each of these returns a native enumeration as its numeric value, and the caller converts
        /// it to a managed enum, so the numbering must agree on both sides.
        /// </summary>
        short GetItemTypeEnumValue();
        short GetDataTypeEnumValue();
        short GetUnitsDomainEnumValue();
        short GetUnitsEnumValue();

        /// <summary>
        /// I1 reads a one-byte boolean, whereas the default four-byte BOOL would not match a
        /// one-byte native return.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool GetIsTimeAware();

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetIsNonAdjustableTemporal();

        ICIMPayload GetParameterArrayPayload();
    }


    [ComImport]
    [Guid("205C0789-72E5-4D25-BC45-7F34086D3E33")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface INDXBasicSourceInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();

        short GetElementTypeEnumValue();

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetIsSystemManaged();
    }

    #endregion

    #region TravelModes

    [ComImport]
    [Guid("F68BF864-D46C-41D6-9762-3414626CD0D5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface INDXCIMBasedTravelModeInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetKey();

        ICIMPayload GetTravelModePayload();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLocalizedName();
    }

    [ComImport]
    [Guid("0E6390F6-190E-4E62-B07C-193894A0938C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface INDXNativeBasedTravelModeInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetType();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDescription();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImpedanceAttributeName();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTimeAttributeName();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDistanceAttributeName();

        /// <summary>
        /// SafeArray of VT_BSTR turns the native array into a string[] whose length comes from the
        /// array bounds.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetRestrictionAttributeNames();

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetUseHierarchy();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetNativeTravelModeJSON();
    }

    #endregion

    #region NetworkDataSource

    [ComImport]
    [Guid("04DF612D-1594-497F-9E50-267892E2C9A7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface INDXNetworkDataSourceConnectionInterop
    {
        short GetDataSourceTypeEnumValue();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDataConnectionXml();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLocationPath();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPortalUrl();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetUserName();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetOrganizationName();

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetAnyAnalysisTypeConsumesCreditsFlag();

        /// <summary>
        /// A 64-bit encoded value whose bits are not interpreted here; ulong keeps the full
        /// unsigned range.
        /// </summary>
        ulong GetSubsetOfCreditConsumingAnalysisTypesEncodedValue();

        int GetSourceLayerID();

        /// <summary>
        /// VT_I4 matches int, so each array element maps to one layer ID.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        int[] GetAssociatedLayerIDs();
    }
    #endregion

    #region QueryContext

    [ComImport]
    [Guid("0619D31C-A89B-4992-AEC5-0048566A660C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface INDXQueryContextInterop
    {
        short GetTravelModeContextSourceTypeEnumValue();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTravelModeNameOrContextXML();

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetIsTemporalQueryFlag();

        /// <summary>
        /// DateTime marshals as a COM DATE, so the native side returns an OLE automation date.
        /// </summary>
        DateTime GetExtendedDateTime();

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetHintIsGeoLocalQueryFlag();

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetHasQueryResultsTimeStampDataFlag();

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetOutIsGeoLocalQueryFlag();

        DateTime GetOutQueryCalendarDateTime();

        DateTime GetOutTimeStampOfQuery();
    }

    #endregion
}
