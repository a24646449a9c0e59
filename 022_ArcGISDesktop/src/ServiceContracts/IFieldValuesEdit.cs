/*
 * Adds or updates named field values on a COM object, under a GUID separate from the read-only
 * IFieldValues.
 */
using System;
using System.Runtime.InteropServices;
namespace ServiceContracts
{
    [ComImport, Guid("B6528D23-3A9C-497D-AA8B-F9F1BAA4E06B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IFieldValuesEdit
    {
        void Add(string fieldName, object value);
        void Update(string fieldName, object value);
    }
}
