using System.Collections.Generic;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// A command of the program that a step runs as an embedded control of its own (its id, and whether the step runs
  /// it and proceeds by itself).
  /// </summary>
  internal class EmbeddedControl
  {
    internal EmbeddedControl(string embeddedId, bool autoRun, bool autoProceed)
    {
      EmbeddedId = embeddedId;
      _autoRun = autoRun;
      _autoProceed = autoProceed;
    }

    private readonly bool _autoRun, _autoProceed;

    internal string EmbeddedId { get; }

    internal void GetAutoRunAutoProceedValues(ref bool autoRun, ref bool autoProceed)
    {
      autoRun = _autoRun;
      autoProceed = _autoProceed;
    }
  }

  /// <summary>
  /// The commands that steps run as embedded controls, by command id, read once from the configurations' category
  /// esri_tasks_embeddedControls (each component is a command id with the attributes embeddedId, autoRun, autoProceed).
  /// </summary>
  internal class EmbeddableControlTable : Dictionary<string, EmbeddedControl>
  {
    private static EmbeddableControlTable _instance;
    internal static EmbeddableControlTable Instance => _instance ??= Read();

    private static EmbeddableControlTable Read()
    {
      var table = new EmbeddableControlTable();
      foreach (var component in TaskUtil.Safe(Categories.GetComponentElements("esri_tasks_embeddedControls")))
      {
        table[component.ID] = new EmbeddedControl(component.ReadAttribute("embeddedId"),
          component.ReadAttribute("autoRun") == "true", component.ReadAttribute("autoProceed") == "true");
      }
      return table;
    }
  }

  internal static partial class TaskUtil
  {
    /// <summary>The embedded control that a step runs for the command; null when it runs the command itself.</summary>
    internal static EmbeddedControl TranslateToEmbeddedControl(string commandID)
    {
      return commandID != null && EmbeddableControlTable.Instance.TryGetValue(commandID, out var control) ? control : null;
    }
  }
}
