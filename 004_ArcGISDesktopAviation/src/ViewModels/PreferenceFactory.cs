/*
 * Turns a stored preference JSON string into the matching view model. It reads the "type" key,
 * maps it to a PreferenceType, and wraps a new model built from the same JSON, description and
 * object id. Any failure along the way returns null instead of throwing.
 */
using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using ArcGIS.Desktop.Aviation.Models.PreferenceModels;
using ArcGIS.Desktop.Aviation.ViewModels.Preferences;
using Newtonsoft.Json.Linq;
using System;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  internal class PreferenceFactory
  {
    public static PreferenceVM CreatePreference(string preferenceJSON, String description, int oid, string workspaceConnectionString)
    {
      // Bad JSON, a missing type key or an unknown type name all throw inside this block. The
      // catch swallows these exceptions, so callers must handle a null result.
      try
      {
        var jAirspaceLine = JObject.Parse(preferenceJSON);
        string type = jAirspaceLine.Value<string>("type");
        PreferenceType prefType = GetPreferenceType(type);

        // One builder is created per call, and only the airspace line and area view models receive
        // it.
        IQueryBuilder qbuilder = new QueryBuilderVM(workspaceConnectionString);

        switch (prefType)
        {
          case PreferenceType.AirspaceLines:
            return new AirspaceLineVM(new AirspaceLinesPreference(preferenceJSON, description, oid), qbuilder);
          case PreferenceType.AirspaceArea:
            return new AirspaceAreaVM(new AirspaceAreaPreference(preferenceJSON, description, oid), qbuilder);
          case PreferenceType.ProcessRoute:
            return new ProcessRouteVM(new ProcessRoutePreference(preferenceJSON, description, oid));
          case PreferenceType.ChangeReporter:
            return new ChangeReporterVM(new ChangeReporterPreference(preferenceJSON, description, oid), null);
          // PreferenceType values without a case here also fall through to null.
          default:
            break;
        }
      }
      catch (System.Exception)
      {
      }

      return null;
    }

    /// <summary>
    /// Each type has two accepted aliases. Any other string must match an enum member name exactly
    /// and case-sensitively, so "AirspaceArea" parses while "airspacearea" throws
    /// ArgumentException.
    /// </summary>
    public static PreferenceType GetPreferenceType(string typeString)
    {
      switch (typeString)
      {
        case "GenerateAirspaceLines":
        case "AirspaceLines":
          return PreferenceType.AirspaceLines;
        case "GenerateAirspaceAreas":
        case "GenerateAirspaceArea":
          return PreferenceType.AirspaceArea;
        case "ReportChartChanges":
        case "ChangeReporter":
          return PreferenceType.ChangeReporter;
        case "ProcessATSRoutes":
        case "ProcessRoute":
          return PreferenceType.ProcessRoute;
        default:
          break;
      }

      return (PreferenceType)Enum.Parse(typeof(PreferenceType), typeString);
    }
  }
}
