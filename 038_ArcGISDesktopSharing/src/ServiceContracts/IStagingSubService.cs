/*
 * Declares a two-method COM interface, and both methods take SharingInfo by ref, so they can read
 * and update the caller's instance. InitializeStaging returns a string array.
 */
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Sharing;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport, Guid("2141AEAA-268A-4827-850A-2CD159D19FA9"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IStagingSubService
    {
        int Stage(ref SharingInfo sharingInfo);

        string[] InitializeStaging(ref SharingInfo sharingInfo);
    }
}
