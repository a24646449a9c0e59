/*
 * Reads a COM-side set of field name/value pairs, either by index through Count, Field and Value,
 * or by name through Get.
 */
using System;
using System.Runtime.InteropServices;
namespace ServiceContracts
{
    [ComImport,Guid("D7A7DB58-2F50-4FC0-B90F-681D0203AD6C"),InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IFieldValues
    {
        int Count();
        string Field(int index);
        object Value(int index);
        object Get(string name);
    }
}
