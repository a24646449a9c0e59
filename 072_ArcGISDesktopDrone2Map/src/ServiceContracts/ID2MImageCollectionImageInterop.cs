/*
 * One image record returned by IDrone2MapService.QueryMosaicDatasetImages, read over COM as a BSTR
 * path plus a category and an object id, both 64-bit longs.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [Guid("ECB0FC72-A926-4ABE-AB40-3630341099C7")]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ID2MImageCollectionImageInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        String GetPath();
        long GetCategory();
        long GetObjectID();
    };
}
