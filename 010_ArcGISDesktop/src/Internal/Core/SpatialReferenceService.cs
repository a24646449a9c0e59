using System;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.CIM;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Every query method on this class returns a fixed placeholder, so callers get null arrays and a
  /// -1 unit code.
  /// </summary>
  class SpatialReferenceService
  {
    public static string[] QueryPredefinedLinearUnitNames()
    {
      return null;
    }

    public static string[] QueryPredefinedAngularUnitNames()
    {
      return null;
    }

    public static string[] QueryPredefinedAreaUnitNames()
    {
      return null;
    }

    /// <summary>
    /// Always returns -1 whatever name is passed, the same value used elsewhere here for an
    /// unmapped unit.
    /// </summary>
    public static int QueryUnitCode(string peUnitName)
    {
      return -1;
    }
  }

  /// <summary>
  /// The class that shows the most prevalent unit definition that the project knows.
  /// Use this class to query the most preficient unit that is defined by this unit environment.
  /// </summary>
  public static class DisplayUnitUtils
  {
    /// <summary>
    /// Convert and return the linear display unit fro the given CIM unit.
    /// </summary>
    /// <param name="unit">The CIM units that the caller wants to get the Display unit for.</param>
    /// <returns>Returns the corresponding display unit.</returns>
    public static LinearDisplayUnit GetLinearDisplayUnit(ArcGIS.Core.CIM.esriUnits unit)
    {
      // Stays -1 for any unit not listed below, and the PE code lookup then returns null unless an
      // environment unit has PE code -1.
      int code = -1;
      switch (unit)
      {
        case esriUnits.esriMeters:
          code = 9001;
          break;
        case esriUnits.esriKilometers:
          code = 9036;
          break;
        case esriUnits.esriMiles:
          code = 9093;
          break;
        case esriUnits.esriYards:
          code = 9096;
          break;
        case esriUnits.esriFeet:
          code = 9002;
          break;
      }
      // The PE code route is shared with the other overloads, so map units win over app defaults
      // here as well.
      return GetLinearDisplayUnit(code);
    }

    /// <summary>
    /// Convert and return the linear display unit for the given UnitFormat.
    /// </summary>
    /// <param name="displayUnitFormat">The units format that the caller wants to get the Display unit for.</param>
    /// <returns>Returns the corresponding display unit.</returns>
    public static LinearDisplayUnit GetLinearDisplayUnit(ArcGIS.Desktop.Core.UnitFormats.DisplayUnitFormat displayUnitFormat)
    {
      // A null format falls back to -1, which matches no listed unit, so the result is normally
      // null.
      return GetLinearDisplayUnit(displayUnitFormat?.UnitCode ?? -1);
    }

    /// <summary>
    /// Convert and return the linear display unit for the given PECode.
    /// </summary>
    /// <param name="PECode">The PE code that represents the unit.</param>
    /// <returns>Returns the corresponding display unit.</returns>
    public static LinearDisplayUnit GetLinearDisplayUnit(int PECode)
    {
      // Map units are searched first and app default units only when no map unit has this code, so
      // a map definition shadows the default for the same code.
      LinearDisplayUnit output = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.Where(u => u.PECode == PECode).FirstOrDefault();
      if (output == null)
        output = DisplayUnitEnvironment.GetEnvironment.AppDefaultLinearUnits.Where(u => u.PECode == PECode).FirstOrDefault();

      // Null when neither list holds the code; callers must check before use.
      return output;
    }
  }

  /// <summary>
  /// Project item that only carries the units XML string handed in at construction.
  /// </summary>
  internal class DisplayUnitEnvironmentItem : ProjectItem
  {
    string _unitsXML = "";
    public DisplayUnitEnvironmentItem(string name, string path, string containerType, string data)
      : base(name, path, containerType)
    {
      UnitsXML = data;
    }

    public string UnitsXML
    {
      get { return _unitsXML; }
      set { _unitsXML = value; }
    }

  }

}
