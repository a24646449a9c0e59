using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The display units a map is set to.</summary>
  internal static class UnitHelper
  {
    /// <summary>
    /// The unit a map shows elevations (and scene heights) in: the project's linear unit with the
    /// code the map's definition names, meters when the map names none the project has. On the
    /// worker thread.
    /// </summary>
    internal static LinearDisplayUnit GetMapElevationUnit(string mapURI)
    {
      if (string.IsNullOrEmpty(mapURI))
        return ScalesHelper.MeterUnit;
      try
      {
        var payloads = MappingModule.Current?.MapAuthoringService?.QueryMapDefinitions(Project.Current.GetID(), new[] { mapURI }, CIMPayloadFormat.XML);
        string xml = payloads?.FirstOrDefault()?.GetXMLString();
        var map = string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMMap;
        if (map != null && map.ElevationDisplayUnit > 0)
          return DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(map.ElevationDisplayUnit, DisplayUnitType.Linear) as LinearDisplayUnit ?? ScalesHelper.MeterUnit;
      }
      catch (Exception)
      {
      }
      return ScalesHelper.MeterUnit;
    }

    /// <summary>A copy of a number format, for a dialog to edit without touching the original.</summary>
    internal static CIMObject CopyNumberFormat(CIMNumberFormat numberFormat) => CIMObject.Clone(numberFormat);
  }
}
