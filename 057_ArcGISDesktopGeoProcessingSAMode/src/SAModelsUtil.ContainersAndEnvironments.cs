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

    /// <summary>
    /// Renames a model of a container file (a .sam file's suitability model, a .sac file's comparison): its entry
    /// keeps its place and content under the new name, and its name in the Info's ModelNames changes with it; the
    /// file is written again off the UI thread. False when the file or the model is missing, or the container
    /// already holds a model of the new name.
    /// </summary>
    internal System.Threading.Tasks.Task<bool> UpdateSAModelName(string path, string oldName, string newName, bool isComparison)
    {
      return System.Threading.Tasks.Task.Run(() =>
      {
        if (string.IsNullOrEmpty(newName) || !System.IO.File.Exists(path))
          return false;
        var jobj = JObject.Parse(System.IO.File.ReadAllText(path));
        var models = jobj[isComparison ? "SAComparisonModels" : "SAModels"] as JObject;
        var model = models?.Property(oldName);
        if (model == null || models.Property(newName) != null)
          return false;

        model.Replace(new JProperty(newName, model.Value));
        if (models["Info"]?["ModelNames"] is JArray names)
        {
          foreach (var entry in names.Where(it => (string)it == oldName).ToList())
            entry.Replace(newName);
        }
        System.IO.File.WriteAllText(path, jobj.ToString(Newtonsoft.Json.Formatting.Indented));
        return true;
      });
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

    /// <summary>The environment values the pane of the kind ("Suitability", "Locate") last read, by name; none before it has read them.</summary>
    internal List<KeyValuePair<string, string>> GetEnvironments(string paneType)
    {
      return GetPaneEnvironments(paneType + "Environments") ?? new List<KeyValuePair<string, string>>();
    }

    private static List<KeyValuePair<string, string>> GetPaneEnvironments(string environmentsType)
    {
      if (string.Equals(environmentsType, "LocateEnvironments", StringComparison.Ordinal))
        return LocatePaneEnvironments._env_last;
      if (string.Equals(environmentsType, "SuitabilityEnvironments", StringComparison.Ordinal))
        return SuitabilityPaneEnvironments._env_last;
      return null;
    }

    /// <summary>
    /// Hands the suitability pane's environment values (from its entry <paramref name="first"/> on; 0 for all) on to
    /// the locate pane, where it holds an environment of the same name, so that locating runs with the environments
    /// that the suitability model was made with. Nothing happens before either pane has read its environments.
    /// </summary>
    internal void PromoteSuitabilityEnvironments(int first)
    {
      var from = SuitabilityPaneEnvironments._env_last;
      var to = LocatePaneEnvironments._env_last;
      if (from == null || to == null)
        return;
      foreach (var env in from.Skip(first))
      {
        var index = to.FindIndex(it => it.Key == env.Key);
        if (index >= 0)
          to[index] = env;
      }
    }
    #endregion
  }
}
