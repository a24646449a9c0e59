/*
 * Declares an IUnknown COM callback interface carrying edit-listener suspension changes and
 * geoprocessing message text; its method order fixes vtable slots.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport, Guid("EA7083CD-381B-4AC6-8544-CEE0AF5CAA32"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    interface ILocationReferencingSync
    {
        void OnEditListenerFlagChanged(bool isSuspendEditListeners);
        void OnGPMessageUpdate(string gpMessage, bool addNewLine = true);
    }
}
