/*
 * Declares a COM interface for reading telecom domain network color and wavelength metadata
 * through opaque native handles. Each kind of data is read in two steps: a call on the network
 * handle returns an array of child handles, and an info call on one such handle returns its fields
 * as out parameters. Some info calls also return further child handles, which are read the same
 * way.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// ComImport with InterfaceIsIUnknown binds members by vtable slot in declaration order, so
  /// members here must not be reordered, inserted or removed.
  /// </summary>
  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("9F7918FF-B23A-4C11-8EEE-86B2355B73FE")]
  internal interface ITelecomDomainNetworkIOP
  {
    IntPtr[] TelecomDomainNetwork_GetColorSets(IntPtr telecomDomainNetworkHandle);
    void TelecomDomainNetwork_GetColorSetInfo(IntPtr colorSetHandle, out int id, out string name, out IntPtr[] colorCodeHandles);
    void TelecomDomainNetwork_GetColorCodeInfo(IntPtr colorCodeHandle, out int id, out string name, out string label, out string[] hexCodes);
    IntPtr[] TelecomDomainNetwork_GetColorSchemes(IntPtr telecomDomainNetworkHandle);
    void TelecomDomainNetwork_GetColorSchemeInfo(IntPtr colorSchemeHandle, out int id, out string name, out IntPtr[] colorSchemeGroupHandles, out string groupDelimiter, out int colorSetID);
    /// <summary>
    /// colorCodeIDs are plain ints rather than handles, so a group refers to color codes by id.
    /// </summary>
    void TelecomDomainNetwork_GetColorSchemeGroupInfo(IntPtr colorSchemeGroupHandle, out string name, out int[] capacity, out int level, out string delimiter, out int[] colorCodeIDs);
    IntPtr[] TelecomDomainNetwork_GetWavelengthSchemes(IntPtr telecomDomainNetworkHandle);
    void TelecomDomainNetwork_GetWavelengthSchemeInfo(IntPtr wavelengthSchemeHandle, out int id, out string name, out IntPtr[] wavelengthHandles);
    void TelecomDomainNetwork_GetWavelengthInfo(IntPtr wavelengthHandle, out int id, out string name, out double length);
  }
}
