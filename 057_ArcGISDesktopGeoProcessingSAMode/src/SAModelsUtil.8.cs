using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.GeoProcessing.SAEnvironments;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SAModelsUtil
  {
    #region Containers
    /// <summary>
    /// The names of the models a container file lists (in its Info's ModelNames, in their order): a .sam file's
    /// suitability models under "SAModels", a .sac file's comparison models under "SAComparisonModels". Null when the
    /// file is missing, empty or not such a file, so that the catalog keeps the children it has.
    /// </summary>
    internal string[] GetModelNamesFromContainer(string path, bool isComparison)
    {
      if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path) || new System.IO.FileInfo(path).Length == 0)
        return null;
      try
      {
        var root = JObject.Parse(System.IO.File.ReadAllText(path))[isComparison ? "SAComparisonModels" : "SAModels"];
        if (root == null)
          return null;
        var names = root["Info"]?["ModelNames"] as JArray;
        return names == null ? Array.Empty<string>() : names.Select(it => (string)it).ToArray();
      }
      catch (Newtonsoft.Json.JsonException)
      {
        return null;
      }
    }
    #endregion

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
