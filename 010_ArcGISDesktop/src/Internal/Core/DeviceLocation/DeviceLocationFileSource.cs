using System;
using System.IO;
using System.Collections.Generic;


namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  ///<summary>Used in simulating a GNSS device for development and testing purposes.</summary>
  /// <remarks>
  /// <para>This method attempts to open an x.nmea file and uses it to simulate a GNSS/NMEA data stream.</para>
  /// <para>The optional <i>endNmea</i> parameter limits the number of lines of the file to be read.</para>
  ///</remarks>
  ///<param name="filePath">Full path to the x.nmea file to read.</param>
  ///<param name="endline">Example: for endline=3 after the 3rd line being processed, pretend the device lost its connection.</param>
  public class DeviceLocationFileSource : SerialPortInfo, IEquatable<DeviceLocationFileSource>
  {
    private string _gnssFile;
    private int _endline = -1;
    public DeviceLocationFileSource(string filePath, int endline = -1) : base() 
    {
      // When the file does not exist the path stays null, and GetURL then returns an empty string.
      if (File.Exists(filePath))
      {
        _gnssFile = filePath;
      }
      _endline = endline;
    }

    internal override string GetURL()
    {
      string retStr = string.Empty;
      if (!string.IsNullOrEmpty(_gnssFile))
      {
        retStr = "test_file://" + _gnssFile;
        if (_endline > 0)
          retStr = retStr + "?end_line=" + _endline.ToString();
      }
      return retStr;
    }

    ///<summary>Returns a hash code for the <c>DeviceLocationFileSource</c> object</summary>
    ///<returns>The hash code</returns>
    public override int GetHashCode()
    {
      // Hashes only the path, matching Equals, which ignores the end line.
      return unchecked(-484332743 * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_gnssFile);
    }

    ///<summary>Determines whether the specified object is equal to the current <c>DeviceLocationFileSource</c> object.</summary>
    ///<param name="obj">The object to compare. The object can be null.</param>
    ///<returns>true if the specified object is equal to the current <c>DeviceLocationFileSource</c> object.</returns>
    public override bool Equals(object obj)
    {
      return Equals(obj as DeviceLocationFileSource);
    }

    ///<summary>Determines whether the specified DeviceLocationFileSource is equal to the current <c>DeviceLocationFileSource</c> object.</summary>
    ///<param name="other">The object to compare. The object can be null.</param>
    ///<returns>true if the specified DeviceLocationFileSource is equal to the current <c>DeviceLocationFileSource</c> object.</returns>
    public bool Equals(DeviceLocationFileSource other)
    {
      // Only the file path is compared, ordinally and case-sensitively, so sources differing just
      // in end line are equal. Two sources whose files were missing both hold null and compare
      // equal.
      return other != null && String.Equals(this._gnssFile, other._gnssFile);
    }
  }

}
