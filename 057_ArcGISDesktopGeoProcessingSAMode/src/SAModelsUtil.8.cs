using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.GeoProcessing.SAEnvironments;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SAModelsUtil
  {
    #region Pane environments
    /// <summary>
    /// The value an environment of the suitability ("SuitabilityEnvironments") or locate ("LocateEnvironments") pane shows:
    /// the pane keeps its own environment values (read once from the engine, then edited in the pane), and these are
    /// put in place of the engine's current value; a name the pane does not hold keeps the engine's value.
    /// </summary>
    internal string UpdateEnvironmentParamValue(string value, string paramName, string environmentsType)
    {
      var saved = GetPaneEnvironments(environmentsType)?.FirstOrDefault(it => it.Key == paramName);
      return saved?.Key == null ? value : saved.Value.Value;
    }

    /// <summary>
    /// The extent and the cell size as the pane shows them: the pane's value where it holds one (a layer name, a
    /// keyword such as MAXOF or the numbers themselves, as set in the pane), else the engine's value.
    /// </summary>
    internal string UpdateExtentOrCellSizeEnvironmentParamValue(string value, string paramName, string environmentsType)
    {
      var saved = GetPaneEnvironments(environmentsType)?.FirstOrDefault(it => it.Key == paramName);
      if (saved?.Key == null || string.IsNullOrWhiteSpace(saved.Value.Value))
        return value;
      return saved.Value.Value.Trim();
    }

    private static List<KeyValuePair<string, string>> GetPaneEnvironments(string environmentsType)
    {
      if (string.Equals(environmentsType, "LocateEnvironments", StringComparison.Ordinal))
        return LocatePaneEnvironments._env_last;
      if (string.Equals(environmentsType, "SuitabilityEnvironments", StringComparison.Ordinal))
        return SuitabilityPaneEnvironments._env_last;
      return null;
    }
    #endregion
  }
}
