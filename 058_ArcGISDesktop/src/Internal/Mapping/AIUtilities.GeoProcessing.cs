using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The helpers that the geoprocessing and model builder assistant extensions call.</summary>
  public static partial class AIUtilities
  {
    /// <summary>The layers whose names match the name, picked as the mapping assistant picks among layer informations.</summary>
    public static List<Layer> GetCandidateLayers(string layerName, IEnumerable<Layer> layers)
    {
      var list = layers?.ToList() ?? new List<Layer>();
      var infos = list.Select(layer => new AILayerInformation(layer.Name, layer.GetType().ToString(), layer.URI)).ToList();
      return MappingAssistantExtension.GetCandidateLayers(layerName, infos).Select(info => list.First(layer => layer.URI == info.URI)).ToList();
    }

    /// <summary>
    /// The names and URIs of the map's layers and standalone tables whose names match the pattern (ignoring case) or
    /// are among the names, each once, in the order of the contents (layers first).
    /// </summary>
    public static Task<List<(string Name, string Uri)>> RelevantLayerAndTableSearch(MapView mapView, string regExPattern, string[] names, bool visibleOnly)
    {
      return QueuedTask.Run(() =>
      {
        var found = new List<(string Name, string Uri)>();
        var map = mapView?.Map;
        if (map == null)
          return found;
        var regex = string.IsNullOrEmpty(regExPattern) ? null : new Regex(regExPattern, RegexOptions.IgnoreCase);
        bool Matches(string name) => (regex?.IsMatch(name) ?? false) || (names?.Contains(name, System.StringComparer.OrdinalIgnoreCase) ?? false);
        IEnumerable<MapMember> members = map.GetLayersAsFlattenedList().Where(layer => !visibleOnly || layer.IsVisible);
        foreach (var member in members.Concat(map.GetStandaloneTablesAsFlattenedList()))
          if (member.Name != null && Matches(member.Name) && !found.Any(f => f.Uri == member.URI))
            found.Add((member.Name, member.URI));
        return found;
      });
    }

    /// <summary>
    /// Asks the assistant's model for the SQL where clause that the request describes over the map member's fields.
    /// The result holds the clause under "where" (an error when the model gives none, or when the member rejects it
    /// and <paramref name="validate"/> is set); the second value is the prompt sent.
    /// </summary>
    public static async Task<(AIFunctionResult Result, string Prompt)> GenerateWhereClauseAsync(MapMember mapMember, string userRequest, ModelName modelName, bool validate)
    {
      if (mapMember == null)
        return (new AIFunctionError("No layer or table to filter."), null);
      var fields = await QueuedTask.Run(() => mapMember.GetFieldDescriptionsFromEngine(mapMember is StandaloneTable));
      var prompt = new StringBuilder();
      prompt.AppendLine($"Fields of '{mapMember.Name}':");
      foreach (var field in fields)
        prompt.AppendLine($"- {field.Name} ({field.Type})");
      prompt.AppendLine($"Request: {userRequest}");
      const string system = "Write one SQL where clause over the listed fields that answers the request. Reply with the where clause only.";
      var reply = await AIAssistant.Instance.InvokeAsync(prompt.ToString(), system, 500, 0.0, null, modelName);
      var where = reply?.Trim().Trim('`').Trim();
      if (string.IsNullOrEmpty(where))
        return (new AIFunctionError("No where clause was generated."), prompt.ToString());
      if (validate)
      {
        string error = await QueuedTask.Run(() =>
        {
          try
          {
            var filter = new QueryFilter { WhereClause = where };
            using (var cursor = mapMember is BasicFeatureLayer layer ? layer.Search(filter) : (mapMember as StandaloneTable)?.Search(filter))
              cursor?.MoveNext();
            return null;
          }
          catch (System.Exception ex) { return ex.Message; }
        });
        if (error != null)
          return (new AIFunctionError(error), prompt.ToString());
      }
      return (new AIFunctionResult(new Dictionary<string, string> { ["where"] = where }), prompt.ToString());
    }
  }
}
