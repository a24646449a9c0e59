/*
 * Describes a serial-port location device: it adds identifying details (display name, caption,
 * hardware id and PnP id) to the connection parameters it inherits. The copy constructor clones
 * everything. CopyFrom with userDefinedParamsOnly set to true keeps this instance's identity and
 * takes only the connection, spatial reference and antenna values. Two devices are the same when
 * their hardware ids match, and the device kind is inferred from the PnP id prefix.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Framework.Contracts;
using System.ComponentModel;
using System.Dynamic;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  /// <summary>
  /// Extends the DeviceLocationSource to provide device descriptive information.
  /// </summary>
  public class SerialPortInfo : SerialPortDeviceLocationSource
  {
    private string? _displayName;
    private string? _caption;
    private string? _hwId;
    private string? _pnpDeviceId;

    public SerialPortInfo() { }

    public SerialPortInfo(SerialPortInfo spi)
    {
      CopyFrom(spi, false);
    }

    public string DisplayName
    {
      get
      {
        // A null or empty name falls back to the port, so an unnamed device on "COM3" shows
        // "COM3".
        if (!string.IsNullOrEmpty(_displayName))
        {
          return _displayName;
        }
        return ComPort;
      }
      set => SetProperty(ref _displayName, value, () => DisplayName);
    }

    internal string? Caption
    {
      get => _caption;
      set => SetProperty(ref _caption, value, () => Caption);
    }

    internal string? HardwareId
    {
      get => _hwId;
      set => SetProperty(ref _hwId, value, () => HardwareId);
    }

    internal string? PNPDeviceId
    {
      get => _pnpDeviceId;
      set => SetProperty(ref _pnpDeviceId, value, () => PNPDeviceId);
    }

    internal void CopyFrom(SerialPortInfo? spi, bool userDefinedParamsOnly = false)
    {
      if (spi == null)
        return;

      // When only user-defined parameters are requested, the port and the identity fields of this
      // instance stay unchanged.
      if (!userDefinedParamsOnly)
      {
        ComPort = spi.ComPort;
        // This reads through the getter, so a source with no name of its own passes its port name
        // on as an explicit display name.
        DisplayName = spi.DisplayName;
        HardwareId = spi.HardwareId;
        PNPDeviceId = spi.PNPDeviceId;
      }

      BaudRate = spi.BaudRate;
      DataBits = spi.DataBits;
      Parity = spi.Parity;
      StopBits = spi.StopBits;
      SpatialReferenceXml = spi.SpatialReferenceXml;
      AntennaHeight = spi.AntennaHeight;
    }

    internal bool IsSameDevice(SerialPortInfo rhs)
    {
      // This is an ordinal, case-sensitive comparison, and two devices with null hardware ids
      // count as the same device; rhs must not be null.
      return string.Equals(HardwareId, rhs.HardwareId);
    }

    internal GNSSDeviceType GetDeviceType()
    {
      if (!string.IsNullOrEmpty(_pnpDeviceId))
      {
        // Prefix matching is case-sensitive, so only an upper-case "USB" or "BTHENUM" prefix is
        // recognised.
        if (_pnpDeviceId.StartsWith("USB"))
        {
          return GNSSDeviceType.Usb;
        }
        if (_pnpDeviceId.StartsWith("BTHENUM"))
        {
          return GNSSDeviceType.BlueTooth;
        }
      }
      // A null or empty PnP id, or any other prefix, gives Unknown.
      return GNSSDeviceType.Unknown;
    }
  }
}
