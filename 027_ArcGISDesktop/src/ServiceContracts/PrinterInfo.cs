/*
 * Printer description for COM marshaling: seven BSTR strings, two booleans marshaled by I1 as
 * one-byte values (not the two-byte VARIANT_BOOL), and a copy limit as a plain int.
 */
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  [ComVisible(true)]
  internal struct PrinterInfo
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string Name;
    [MarshalAs(UnmanagedType.BStr)]
    public string Status;
    [MarshalAs(UnmanagedType.BStr)]
    public string Port;
    [MarshalAs(UnmanagedType.BStr)]
    public string Location;
    [MarshalAs(UnmanagedType.BStr)]
    public string Comments;
    [MarshalAs(UnmanagedType.BStr)]
    public string DeviceName;
    [MarshalAs(UnmanagedType.BStr)]
    public string DriverName;
    [MarshalAs(UnmanagedType.I1)]
    public bool Color;
    [MarshalAs(UnmanagedType.I1)]
    public bool Duplex;
    public int MaxCopies;
  }
}
