/*
 * A managed object implementing this is passed to the SURE generation methods of
 * IDrone2MapProcessingService, which call OnMessage with each step's name as a BSTR.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// IDrone2MapProcessingCallback Interface.
    /// </summary>
    [System.Runtime.InteropServices.Guid("8011739B-4A1B-47B6-97A6-E1BDF940C208")]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDrone2MapProcessingCallback
    {
        void OnMessage([In][MarshalAs(UnmanagedType.BStr)] string message);
    }
}
