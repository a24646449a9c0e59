using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The command of a step, as its "command" element gives it: a command of the program by its ID (the element's
  /// text), or a geoprocessing tool (the attributes gpCommand, name, type, embedded and forceEditSession, and its
  /// param elements). Running the step runs it.
  /// </summary>
  internal class TaskAssistantCommand : TaskAssistantXMLObject
  {
    internal TaskAssistantCommand(XElement options)
    {
      Options = new XElement(options);
      if (IsGPCommand)
        ControlViewModel = new GpEmbeddedViewModel(new GpEmbeddedViewModel.GpOptions(Options));
    }

    /// <summary>The command element as read (a copy).</summary>
    internal XElement Options { get; }

    /// <summary>The command's ID; the tool path of a geoprocessing command.</summary>
    internal string ID => IsGPCommand ? (string)Options.Attribute("gpCommand") : Options.Value.Trim();

    internal bool IsGPCommand => !string.IsNullOrEmpty((string)Options.Attribute("gpCommand"));
    internal bool IsGPEmbedded => IsGPCommand && ReadNonNullBoolean(Options, "embedded");
    internal bool IsGPForceEditSession => IsGPCommand && ReadNonNullBoolean(Options, "forceEditSession");

    /// <summary>The view model of a geoprocessing command (its tool options); null for other commands.</summary>
    internal object ControlViewModel { get; }

    public override object Clone()
    {
      return new TaskAssistantCommand(Options);
    }

    /// <summary>The element of a geoprocessing command for the tool.</summary>
    internal static XElement GPOptions(GPItem gpItem, bool embedded, bool forceEditSession)
    {
      return new XElement("command",
        new XAttribute("name", gpItem.DisplayName ?? ""),
        new XAttribute("gpCommand", gpItem.ToolPath ?? ""),
        new XAttribute("type", gpItem.GPType ?? "function"),
        new XAttribute("embedded", embedded),
        new XAttribute("forceEditSession", forceEditSession));
    }

    /// <summary>
    /// Runs the command for the step: a tool through geoprocessing (a failed or cancelled run marks the step's
    /// CommandGPRunError), a program command when it is enabled (else the step's CommandEnabledError).
    /// </summary>
    internal async Task Execute(TaskAssistantStep step)
    {
      if (IsGPCommand)
      {
        var options = (ControlViewModel as GpEmbeddedViewModel).GeoPOptions;
        var callback = new GPToolExecuteEventHandler(options.GPFunctionCallback);
        await Geoprocessing.ExecuteToolAsync(options.ToolPath, options.Params.ToArray(), options.Environment.ToArray(), CancellationToken.None, callback,
                                             GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
        if (!options.CanFinish)
        {
          step.CommandGPRunError = true;
          step.ErrorMessage = options.ErrorMessage;
        }
        return;
      }
      if (string.IsNullOrEmpty(ID))
        return;
      var command = FrameworkApplication.GetPlugInWrapper(ID, true) as ICommand;
      if (command == null || !command.CanExecute(null))
      {
        step.CommandEnabledError = true;
        step.ErrorMessage = string.Format(LocalResources.TaskAssistantTaskViewRes.CommandEnabledError, ID);
        return;
      }
      command.Execute(null);
    }
  }
}
