/*
 * Declares three aviation layout queries on an IUnknown-based COM interface, so the order in which
 * the methods are declared fixes their vtable slots and must match the native object. Every call
 * addresses a layer by repository id, layout path, map frame name and layer path, and ends with
 * path-id and curved flags sent as VARIANT_BOOL. Each result comes back as a SAFEARRAY of BSTR,
 * marshaled into a managed string array.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts;

/// <summary>
/// This interface is not supposed to be used by user code.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("F0876199-BC9F-4ACB-8437-91AA74EC1BD1")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IAviationLayoutService
{
    /// <summary>
    /// Needs only the runway and description field names besides the shared arguments; the other
    /// two methods also take a runwayCenterline string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GetRunwayCenterlineValues(
        [In] int repositoryID,
        [In, MarshalAs(UnmanagedType.BStr)] string layoutPath,
        [In, MarshalAs(UnmanagedType.BStr)] string mapFrameName,
        [In, MarshalAs(UnmanagedType.BStr)] string layerPath,
        [In, MarshalAs(UnmanagedType.BStr)] string runwayFieldName,
        [In, MarshalAs(UnmanagedType.BStr)] string descriptionFieldName,
        [In, MarshalAs(UnmanagedType.VariantBool)] bool bHasPathID,
        [In, MarshalAs(UnmanagedType.VariantBool)] bool bIsCurved);
        
    /// <summary>
    /// Adds runwayCenterline and a descriptionQueryFieldName to the arguments of the first call;
    /// the next call takes the same runwayCenterline along with three spec strings.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GetSpecificationValues(
        [In] int repositoryID,
        [In, MarshalAs(UnmanagedType.BStr)] string layoutPath,
        [In, MarshalAs(UnmanagedType.BStr)] string mapFrameName,
        [In, MarshalAs(UnmanagedType.BStr)] string layerPath,
        [In, MarshalAs(UnmanagedType.BStr)] string runwayCenterline,
        [In, MarshalAs(UnmanagedType.BStr)] string runwayFieldName,
        [In, MarshalAs(UnmanagedType.BStr)] string descriptionFieldName,
        [In, MarshalAs(UnmanagedType.BStr)] string descriptionQueryFieldName,
        [In, MarshalAs(UnmanagedType.VariantBool)] bool bHasPathID,
        [In, MarshalAs(UnmanagedType.VariantBool)] bool bIsCurved);

    /// <summary>
    /// The longest list, thirteen arguments, with bPoint as a third VARIANT_BOOL before the shared
    /// flags. COM matches arguments by position, so the order of these strings cannot change.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GetPointObstacleSources(
        [In] int repositoryID,
        [In, MarshalAs(UnmanagedType.BStr)] string layoutPath,
        [In, MarshalAs(UnmanagedType.BStr)] string mapFrameName,
        [In, MarshalAs(UnmanagedType.BStr)] string layerPath,
        [In, MarshalAs(UnmanagedType.BStr)] string runwayCenterline,
        [In, MarshalAs(UnmanagedType.BStr)] string primarySpec,
        [In, MarshalAs(UnmanagedType.BStr)] string secondarySpec,
        [In, MarshalAs(UnmanagedType.BStr)] string primarySurfaceSpec,
        [In, MarshalAs(UnmanagedType.BStr)] string runwayFieldName,
        [In, MarshalAs(UnmanagedType.BStr)] string descriptionFieldName,
        [In, MarshalAs(UnmanagedType.VariantBool)] bool bPoint,
        [In, MarshalAs(UnmanagedType.VariantBool)] bool bHasPathID,
        [In, MarshalAs(UnmanagedType.VariantBool)] bool bIsCurved);
}
