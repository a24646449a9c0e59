/*
 * Static helpers that describe and validate serial-port location devices and convert settings
 * values. Port names from System.IO.Ports are matched against WMI Win32_SerialPort records. Each
 * record's PNPDeviceID is split into a hardware id: for Bluetooth (BTHENUM) ids this is the device
 * address, whose name is then read from the Bluetooth registry key, and for USB ids it is the
 * segment after the first backslash. The CreateSerialPortInfo overloads package these results, and
 * IsSerialPortValid later checks that a stored port still exists and carries the same hardware id.
 * Other helpers parse tokens, convert lengths through the display unit environment and compare
 * edited settings with those held by DeviceLocationService.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Microsoft.Win32;
using ArcGIS.Core;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  public class DeviceLocationUtil
  {
    /// <summary>
    /// Makes the value fit inside a single-quoted WQL string literal by doubling backslashes first
    /// and then backslash-escaping quotes, so COM'3 becomes COM\'3; escaping quotes first would
    /// double the backslash just added. A null value stays null and interpolates as nothing.
    /// </summary>
    private static string EscapeWqlValue( string value )
    {
      return value?.Replace( "\\", "\\\\" ).Replace( "'", "\\'" );
    }

    /// <summary>
    /// Reads the Name value stored under the Bluetooth Devices key for this address and decodes it
    /// as ASCII. Returns empty when the address is empty, the key or value is absent, the value is
    /// not a byte array, or the registry read throws.
    /// </summary>
    internal static string GetBluetoothRegistryName( string address )
    {
      if ( string.IsNullOrEmpty( address ) )
      {
        return string.Empty;
      }

      string hwName = "";

      // Look for the device name in the registry
      string deviceRegistryKey = @"SYSTEM\CurrentControlSet\Services\BTHPORT\Parameters\Devices";
      string key = string.Format( @"{0}\{1}", deviceRegistryKey, address );

      try
      {
        using ( RegistryKey deviceKey = Registry.LocalMachine.OpenSubKey( key ) )
        {
          if ( deviceKey != null )
          {
            // Registry returns a byte array for the name
            byte[] nameByteArray = deviceKey.GetValue( "Name" ) as byte[];
            if ( nameByteArray != null )
            {
              // This name is sometimes terminated with an extraneous byte; trim it off
              hwName = System.Text.Encoding.ASCII.GetString( nameByteArray ).TrimEnd( '\0' );
            }
          }
        }
      }
      catch { }

      return hwName;
    }

    /// <summary>
    /// Splits a PnP device id into a hardware id and, for Bluetooth, a registry name. Both outputs
    /// are cleared first, so they stay empty for empty input, for ids that are neither BTHENUM nor
    /// USB, or when parsing throws.
    /// </summary>
    internal static void GetFriendlyNameFromDeviceId( string deviceId, ref string friendlyName, ref string hwId )
    {
      friendlyName = string.Empty;
      hwId = string.Empty;
      if ( string.IsNullOrEmpty( deviceId ) )
      {
        return;
      }
      try
      {
        if ( deviceId.StartsWith( "BTHENUM", StringComparison.InvariantCultureIgnoreCase ) )
        {
          // fetch the bluetooth address
          var btArray = deviceId.Split( '&' );
          if ( btArray.Length >= 4 )
          {
            // Example: a fifth '&' piece of 001122334455_C00000000 gives the address 001122334455,
            // the text before the first underscore.
            var btAddress = btArray[4].Split( '_' )[0];
            // The address must parse as hexadecimal and be nonzero; a zero address is skipped, and
            // non-hex text throws into the catch below, leaving both outputs empty.
            if ( Convert.ToUInt64( btAddress, 16 ) > 0 )
            {
              hwId = btAddress;
              friendlyName = GetBluetoothRegistryName( btAddress );
            }
          }
        }
        else if ( deviceId.StartsWith( "USB", StringComparison.InvariantCultureIgnoreCase ) )
        {
          var hwidArray = deviceId.Split( '\\' );
          if ( hwidArray.Length >= 2 )
          {
            // For USB\VID_1234&PID_5678\0001 this yields VID_1234&PID_5678, the text between the
            // first and second backslash.
            hwId = hwidArray[1];
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// Looks the port up in WMI Win32_SerialPort and fills all four outputs, which start empty.
    /// Bluetooth devices get the registry name; all others take the caption as their name and the
    /// second backslash segment as hwId. If no record matches or WMI throws, friendlyName still
    /// falls back to caption.
    /// </summary>
    internal static void FetchDisplayName(
      string comport,
      ref string friendlyName,
      ref string caption,
      ref string pnpDeviceId,
      ref string hwId )
    {
      friendlyName = string.Empty;
      caption = string.Empty;
      pnpDeviceId = string.Empty;
      hwId = string.Empty;

      try
      {
        using ( ManagementObjectSearcher searcher = new ManagementObjectSearcher(
        $"SELECT DeviceID,PNPDeviceID,Caption FROM WIN32_SerialPort WHERE DeviceID = '{EscapeWqlValue( comport )}'" ) )
        {
          using ( ManagementObjectCollection mboc = searcher.Get() )
          {
            // Only the first matching record is used; an empty result leaves every output empty.
            var dev = mboc?.Cast<ManagementBaseObject>()?.ToList()?.FirstOrDefault();
            if ( dev is not null )
            {
              caption = dev.GetPropertyValue( "Caption" ) as string;
              pnpDeviceId = dev.GetPropertyValue( "PNPDeviceID" ) as string;

              if ( !string.IsNullOrEmpty( pnpDeviceId ) )
              {
                if ( pnpDeviceId.StartsWith( "BTHENUM", StringComparison.InvariantCultureIgnoreCase ) )
                {
                  // fetch the bluetooth address
                  var btArray = pnpDeviceId.Split( '&' );
                  if ( btArray.Length >= 4 )
                  {
                    var btAddress = btArray[4].Split( '_' )[0];
                    if ( Convert.ToUInt64( btAddress, 16 ) > 0 )
                    {
                      hwId = btAddress;
                      friendlyName = GetBluetoothRegistryName( btAddress );
                    }
                  }
                }
                else
                {
                  var hwIdArray = pnpDeviceId.Split( '\\' );
                  if ( hwIdArray.Length >= 2 )
                  {
                    hwId = hwIdArray[1];
                  }

                  friendlyName = dev.GetPropertyValue( "Caption" ) as string;
                }
              }
            }
          }
        }
      }
      catch { }

      // This runs after the catch too, so a Bluetooth device whose registry name is missing is
      // shown by its caption.
      if ( string.IsNullOrEmpty( friendlyName ) )
      {
        friendlyName = caption;
      }
    }

    /// <summary>
    /// True only when the name appears in the System.IO.Ports list with exact, case-sensitive
    /// spelling, unlike IsComPortValid, which ignores case.
    /// </summary>
    internal static bool ComputerHasSerialPort( string comPort )
    {
      if ( string.IsNullOrEmpty( comPort ) )
      {
        return false;
      }
      var ports = System.IO.Ports.SerialPort.GetPortNames();
      if ( ports == null || ports.Length == 0 )
      {
        return false;
      }

      if ( ports.Contains( comPort ) )
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// A stored port counts as valid only if it is still listed and the hardware id derived from
    /// its current WMI PNPDeviceID equals spi.HardwareId under an ordinal comparison, so a
    /// different device now using the same COM name fails. Ports whose id is neither BTHENUM nor
    /// USB derive an empty id and so match only an empty, not null, stored HardwareId. Any WMI or
    /// parse exception returns false.
    /// </summary>
    internal static bool IsSerialPortValid( SerialPortInfo spi )
    {
      if ( spi == null || string.IsNullOrEmpty( spi.ComPort ) )
      {
        return false;
      }

      try
      {
        var ports = System.IO.Ports.SerialPort.GetPortNames();
        if ( ports == null || ports.Length == 0 )
        {
          return false;
        }

        // 1: Make sure the port is in the list
        if ( !ports.Contains( spi.ComPort ) )
        {
          return false;
        }

        // 2: Make sure the hardware id matches
        using ( ManagementObjectSearcher searcher = new ManagementObjectSearcher(
        $"SELECT DeviceID,PNPDeviceID,Caption FROM WIN32_SerialPort WHERE DeviceID = '{EscapeWqlValue( spi.ComPort )}'" ) )
        {
          using ( ManagementObjectCollection portObjects = searcher.Get() )
          {
            var port = portObjects?.OfType<ManagementBaseObject>()?.ToList()?.FirstOrDefault();
            if ( port is not null )
            {
              var hwId = port.GetPropertyValue( "PNPDeviceID" ) as string;
              string friendlyName = string.Empty;
              string fgHwId = string.Empty;
              GetFriendlyNameFromDeviceId( hwId, ref friendlyName, ref fgHwId );
              if ( string.Equals( fgHwId, spi.HardwareId ) )
              {
                return true;
              }
            }
          }
        }
      }
      catch { }
      return false;
    }

    /// <summary>
    /// Builds an entry from a bare port name, trimming trailing NUL characters and using the name
    /// as display name and caption. Hardware and PnP ids stay empty, so IsSerialPortValid accepts
    /// the entry only while the port derives an empty hardware id.
    /// </summary>
    internal static SerialPortInfo CreateSerialPortInfo( string port, string srXml )
    {
      var newport = port?.TrimEnd( '\0' );
      return new SerialPortInfo()
      {
        ComPort = newport,
        SpatialReferenceXml = srXml,
        DisplayName = newport,
        Caption = newport,
        HardwareId = string.Empty,
        PNPDeviceId = string.Empty
      };
    }

    /// <summary>
    /// Builds an entry from live WMI data for the port, with no spatial reference. When the lookup
    /// finds nothing, the ids are empty and DisplayName equals the caption.
    /// </summary>
    internal static SerialPortInfo CreateSerialPortInfo( string comPort )
    {
      string pnpDeviceId = string.Empty;
      string friendlyName = string.Empty;
      string hwId = string.Empty;
      string caption = string.Empty;
      FetchDisplayName( comPort, ref friendlyName, ref caption, ref pnpDeviceId, ref hwId );

      return new SerialPortInfo()
      {
        ComPort = comPort,
        SpatialReferenceXml = null,
        DisplayName = friendlyName,
        Caption = caption,
        HardwareId = hwId,
        PNPDeviceId = pnpDeviceId
      };
    }

    /// <summary>
    /// Converts one WMI serial-port record. Returns null unless its PNPDeviceID starts with BTHENUM
    /// or USB, and also returns null if any property read throws, including when the record itself
    /// is null.
    /// </summary>
    internal static SerialPortInfo CreateSerialPortInfo( ManagementBaseObject mbo, string srXml )
    {
      try
      {
        var pnpDeviceId = mbo.GetPropertyValue( "PNPDeviceID" ) as string;
        bool isOk = false;
        if ( !string.IsNullOrEmpty( pnpDeviceId ) )
        {
          isOk = pnpDeviceId.StartsWith( "BTHENUM", StringComparison.InvariantCultureIgnoreCase ) ||
               pnpDeviceId.StartsWith( "USB", StringComparison.InvariantCultureIgnoreCase );
        }

        if ( !isOk )
        {
          return null;
        }

        var caption = mbo.GetPropertyValue( "Caption" ) as string;
        var port = mbo.GetPropertyValue( "DeviceID" ) as string;
        string friendlyName = string.Empty;
        string hwId = string.Empty;
        GetFriendlyNameFromDeviceId( pnpDeviceId, ref friendlyName, ref hwId );
        if ( string.IsNullOrEmpty( friendlyName ) )
        {
          friendlyName = caption;
        }

        var spi = new SerialPortInfo()
        {
          ComPort = port,
          SpatialReferenceXml = srXml,
          DisplayName = friendlyName,
          Caption = caption,
          HardwareId = hwId,
          PNPDeviceId = pnpDeviceId
        };

        // max baud rate
        if ( mbo.GetPropertyValue( "MaxBaudRate" ) is uint maxBaudRate && maxBaudRate > 0 )
        {
          // BaudRate is set only when WMI reports MaxBaudRate as a positive unsigned value;
          // otherwise it keeps the value SerialPortInfo starts with.
          spi.BaudRate = (int)maxBaudRate;
        }
        return spi;
      }
      catch { }
      return null;
    }

    /// <summary>
    /// Blank or whitespace tokens give the default. Other text goes through Convert.ToInt32, which
    /// throws on non-numeric input, and that exception reaches the caller.
    /// </summary>
    internal static int GetInt( string tok, int defaultVal = -1 )
    {
      return string.IsNullOrWhiteSpace( tok ) ? defaultVal : Convert.ToInt32( tok );
    }

    internal static double GetDouble( string tok, double defaultVal = 0.0 )
    {
      return string.IsNullOrWhiteSpace( tok ) ? defaultVal : Convert.ToDouble( tok );
    }

    internal static SpatialReference GetDefaultDeviceLocationSpatialReference()
    {
      return SpatialReferences.WGS84;
    }

    /// <summary>
    /// Passes null to the service's ReInitLocationProvider and returns that task without awaiting
    /// it.
    /// </summary>
    public static Task InitLocationProvider()
    {
      return DeviceLocationService.InternalInstance.ReInitLocationProvider( null );
    }

    /// <summary>
    /// Multiplies by the MetersPerUnit of the display linear unit whose PECode matches. Code 9001
    /// returns the value unchanged, and an unknown code or a missing unit list uses a factor of 1.
    /// Example: MetersPerUnit 0.3048 turns 10 into 3.048.
    /// </summary>
    internal static double ToMeters( double val, int fromPECODE )
    {
      if ( fromPECODE == 9001 )
      {
        return val;
      }
      var target = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits?.FirstOrDefault( p => p.PECode == fromPECODE );
      return val * ( target?.MetersPerUnit ?? 1.0 ); // Meters per unit
    }

    /// <summary>
    /// Inverse of ToMeters: divides by MetersPerUnit, so 3.048 with 0.3048 returns 10. A unit with
    /// no positive factor, an unknown code or a missing list leaves the value unchanged, which also
    /// avoids dividing by zero.
    /// </summary>
    internal static double FromMeters( double val, int toPECODE )
    {
      if ( toPECODE == 9001 )
      {
        return val;
      }
      var target = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits?.FirstOrDefault( p => p.PECode == toPECODE );
      return val * ( ( target?.MetersPerUnit ?? 0 ) > 0.0 ? ( 1 / target.MetersPerUnit ) : 1.0 );// Units per meter
    }

    /// <summary>
    /// Compares the edited serial source with the one currently held by DeviceLocationService, and
    /// sources of other types count as absent. A missing edited source is a change only if the
    /// current source has a COM port. An edited source with no current one is always a change;
    /// otherwise the sources' Equals decides.
    /// </summary>
    internal static bool IsDeviceLocationSourceModified( DeviceLocationUserSettings settings )
    {
      var sdLHS = settings?.DeviceLocationSource as SerialPortDeviceLocationSource;
      var sdRHS = DeviceLocationService.InternalInstance.UserSettings.DeviceLocationSource as SerialPortDeviceLocationSource;
      if ( sdLHS == null )
      {
        if ( sdRHS == null || string.IsNullOrEmpty( sdRHS.ComPort ) )
        {
          return false;
        }
        return true;
      }
      if ( sdRHS == null )
      {
        return true;
      }
      return !sdLHS.Equals( sdRHS );
    }

    /// <summary>
    /// A null settings object always counts as modified; otherwise Equals against the service's
    /// current properties decides.
    /// </summary>
    internal static bool IsDeviceLocationPropertiesModified( DeviceLocationUserSettings settings )
    {
      if ( settings == null )
      {
        return true;
      }
      return !settings.DeviceLocationProperties.Equals( DeviceLocationService.InternalInstance.UserSettings.DeviceLocationProperties );
    }

    /// <summary>
    /// Unlike ComputerHasSerialPort, matching ignores case, so com3 is accepted when COM3 is
    /// listed. An empty or missing port list gives false.
    /// </summary>
    internal static bool IsComPortValid( string comPort )
    {
      if ( string.IsNullOrEmpty( comPort ) )
      {
        return false;
      }

      // validate PC has comPort
      bool validComPort = false;
      var storedPorts = System.IO.Ports.SerialPort.GetPortNames()?.Distinct();
      if ( storedPorts != null && storedPorts.Count() > 0 )
      {
        validComPort = storedPorts.Any( x => string.Equals( x, comPort, StringComparison.InvariantCultureIgnoreCase ) );
      }
      return validComPort;
    }
  }
}
