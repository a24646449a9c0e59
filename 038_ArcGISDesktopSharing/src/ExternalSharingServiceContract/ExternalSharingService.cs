/*
 * Declares two COM interfaces, imported by GUID and based on IUnknown, through which managed code
 * drives an external publisher and sends it coded messages.
 */
using ArcGIS.Core.Internal.CIM;

namespace ExternalSharingServiceContract
{
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("F68BE0DD-72F9-4503-8ADF-7CD030CFC62F")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IExternalSharingService
    {
        /// <summary>
        /// Without PreserveSig, a failing native HRESULT throws COMException, and the int comes
        /// from the out-retval parameter.
        /// </summary>
        int Publish(string bsSharingConfigurationFile);

        int Package(string bsSharingConfigurationFile);

        void UpdateJobStatus(string bsUpdateJobMsg);

        void StartPublisherIfNotStarted();

        void ShutdownPublisherAfterJobsDone();

        void ForceShutdown();
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("557C0D3E-D5F3-418C-995A-1D03BDC405A9")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface ISharingServer
    {
        int SendServerMessage(uint msgCode, string message);
    }
}
