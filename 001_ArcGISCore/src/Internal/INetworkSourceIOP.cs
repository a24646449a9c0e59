/*
 * Declares a COM interface that reads a network source's identity and type, and its asset groups
 * as native handles.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Internal.CIM;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
    [ComImport, EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("7977BC08-BAB2-426D-98AF-5778BAFB3919")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetworkSourceIOP
    {
        /// <summary>
        /// Needs the utility network handle as well as the source handle.
        /// supportedPropertiesInBitCollection comes back as a single int, and the two enum outs
        /// marshal as their underlying integers.
        /// </summary>
        void NetworkSource_GetNetworkSourceInfo(IntPtr networkSourceHandle, IntPtr utilityNetworkHandle, out int ID, out string name, out ArcGIS.Core.Data.UtilityNetwork.SourceType type, out ArcGIS.Core.Data.UtilityNetwork.SourceUsageType usageType, out int supportedPropertiesInBitCollection, out bool isFromTelecomDomain);
        /// <summary>
        /// Returns the asset groups as an array of native handles, marshaled as a SAFEARRAY.
        /// </summary>
        IntPtr[] NetworkSource_GetAssetGroups(IntPtr networkSourceHandle);
    }
}
