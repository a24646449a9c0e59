/*
 * Printer settings laid out for COM marshaling: two BSTR strings, then fixed-width unsigned and
 * signed integers named like Windows DEVMODE fields. Each field's MarshalAs pins its marshaled
 * width, and a struct keeps its declared order, so changing a type or the order changes the layout
 * the native side reads.
 */
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  [ComVisible(true)]
  internal struct PrinterData
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string DeviceName;
    [MarshalAs(UnmanagedType.BStr)]
    public string FormName;
    [MarshalAs(UnmanagedType.U2)]
    public ushort SpecVersion;
    [MarshalAs(UnmanagedType.U2)]
    public ushort DriverVersion;
    [MarshalAs(UnmanagedType.U2)]
    public ushort Size;
    [MarshalAs(UnmanagedType.U2)]
    public ushort PrivateSize;
    [MarshalAs(UnmanagedType.U4)]
    public uint Fields;
    [MarshalAs(UnmanagedType.I2)]
    public short Orientation;
    [MarshalAs(UnmanagedType.I2)]
    public short PaperSize;
    [MarshalAs(UnmanagedType.I2)]
    public short PaperLength;
    [MarshalAs(UnmanagedType.I2)]
    public short PaperWidth;
    [MarshalAs(UnmanagedType.I2)]
    public short PaperSource;
    [MarshalAs(UnmanagedType.I2)]
    public short Copies;
    [MarshalAs(UnmanagedType.I2)]
    public short Color;
    [MarshalAs(UnmanagedType.I2)]
    public short Duplex;
  }
}
