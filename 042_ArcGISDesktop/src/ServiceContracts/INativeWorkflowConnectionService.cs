/*
 * COM binding for opening and closing a native workflow connection, where path marshals as a BSTR
 * and bIsOffline defaults to false.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  [ComImport]
  [Guid("A4233CF6-5E2F-480D-8B09-9E39CA59A236")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface INativeWorkflowConnectionService
  {
    void Connect(string path, Boolean bIsOffline = false);
    void Disconnect();
    object[,] GetLOIFCNameType();
    IntPtr GetGeodatabase();
  }
}
