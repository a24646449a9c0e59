/*
 * Declares a COM callback that is handed one schema operation as an XML string and answers with a
 * bool, plus a COM-visible struct that carries an operation's XML, its name and its object name,
 * each marshalled as a BSTR.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal.Data.DDL
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("d64f2b29-63c3-4d65-8a1f-4249abbbd2ad")]
  public interface ISchemaBuilderCallBack
  {
    /// <summary>
    /// As a ComImport interface, its member order fixes the vtable layout, so adding or reordering
    /// methods breaks the native caller.
    /// </summary>
    bool ExecuteOperation(string operationXml);
  }

  [ComVisible(true)]
  public struct SchemaOperationDetails
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string OperationXml;

    [MarshalAs(UnmanagedType.BStr)]
    public string OperationName;

    [MarshalAs(UnmanagedType.BStr)]
    public string ObjectName;
  }
}
