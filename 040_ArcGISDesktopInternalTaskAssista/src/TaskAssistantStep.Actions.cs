using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// What a step does: its command, the attributes it shows (get attribute), and its actions on entering the step
  /// (pre), on running it (exec) and on leaving it (post): selections, copied and calculated attributes and checks.
  /// Each list is kept in the step's element under its own name, in order.
  /// </summary>
  internal partial class TaskAssistantStep
  {
    private static readonly string[] _actionKeys =
    {
      "command", "getAttribute", "preSelection", "execSelection", "postSelection", "preCopyAttribute", "execCopyAttribute",
      "postCopyAttribute", "preCalcAttribute", "execCalcAttribute", "postCalcAttribute", "execQA", "postQA"
    };

    private TaskAssistantCommand _command;
    private TaskAssistantGetAttribute _getAttribute = new TaskAssistantGetAttribute();

    public ObservableCollectionEx<TaskAssistantSelection> PreSelections { get; } = new ObservableCollectionEx<TaskAssistantSelection>();
    public ObservableCollectionEx<TaskAssistantSelection> ExecSelections { get; } = new ObservableCollectionEx<TaskAssistantSelection>();
    public ObservableCollectionEx<TaskAssistantSelection> PostSelections { get; } = new ObservableCollectionEx<TaskAssistantSelection>();
    public ObservableCollectionEx<TaskAssistantCopyAttribute> PreCopyAttributes { get; } = new ObservableCollectionEx<TaskAssistantCopyAttribute>();
    public ObservableCollectionEx<TaskAssistantCopyAttribute> ExecCopyAttributes { get; } = new ObservableCollectionEx<TaskAssistantCopyAttribute>();
    public ObservableCollectionEx<TaskAssistantCopyAttribute> PostCopyAttributes { get; } = new ObservableCollectionEx<TaskAssistantCopyAttribute>();
    public ObservableCollectionEx<TaskAssistantCalctAttribute> PreCalcAttributes { get; } = new ObservableCollectionEx<TaskAssistantCalctAttribute>();
    public ObservableCollectionEx<TaskAssistantCalctAttribute> ExecCalcAttributes { get; } = new ObservableCollectionEx<TaskAssistantCalctAttribute>();
    public ObservableCollectionEx<TaskAssistantCalctAttribute> PostCalcAttributes { get; } = new ObservableCollectionEx<TaskAssistantCalctAttribute>();
    public ObservableCollectionEx<TaskAssistantQA> ExecQA { get; } = new ObservableCollectionEx<TaskAssistantQA>();
    public ObservableCollectionEx<TaskAssistantQA> PostQA { get; } = new ObservableCollectionEx<TaskAssistantQA>();

    /// <summary>The step's command; null when it has none.</summary>
    public TaskAssistantCommand Command
    {
      get { return _command; }
      private set { SetProperty(ref _command, value, "Command"); }
    }

    public TaskAssistantGetAttribute GetAttribute
    {
      get { return _getAttribute; }
      private set { SetProperty(ref _getAttribute, value, "GetAttribute"); }
    }

    private void ReadActions(XElement p)
    {
      var command = p.Element("command");
      _command = command == null || (command.IsEmpty && !command.HasAttributes) ? null : new TaskAssistantCommand(command);
      var getAttribute = p.Element("getAttribute");
      _getAttribute = getAttribute == null ? new TaskAssistantGetAttribute() : new TaskAssistantGetAttribute(getAttribute);
      Fill(PreSelections, p, "preSelection", e => new TaskAssistantSelection(e, this));
      Fill(ExecSelections, p, "execSelection", e => new TaskAssistantSelection(e, this));
      Fill(PostSelections, p, "postSelection", e => new TaskAssistantSelection(e, this));
      Fill(PreCopyAttributes, p, "preCopyAttribute", e => new TaskAssistantCopyAttribute(e));
      Fill(ExecCopyAttributes, p, "execCopyAttribute", e => new TaskAssistantCopyAttribute(e));
      Fill(PostCopyAttributes, p, "postCopyAttribute", e => new TaskAssistantCopyAttribute(e));
      Fill(PreCalcAttributes, p, "preCalcAttribute", e => new TaskAssistantCalctAttribute(e));
      Fill(ExecCalcAttributes, p, "execCalcAttribute", e => new TaskAssistantCalctAttribute(e));
      Fill(PostCalcAttributes, p, "postCalcAttribute", e => new TaskAssistantCalctAttribute(e));
      Fill(ExecQA, p, "execQA", e => new TaskAssistantQA(e));
      Fill(PostQA, p, "postQA", e => new TaskAssistantQA(e));
    }

    private static void Fill<T>(ObservableCollectionEx<T> list, XElement p, string name, System.Func<XElement, T> read)
    {
      list.Clear();
      foreach (var e in p.Elements(name))
        list.Add(read(e));
    }

    private IEnumerable<XElement> ActionElements()
    {
      if (Command != null)
        yield return new XElement(Command.Options);
      if (GetAttribute != null && GetAttribute.Attributes.Count > 0)
        yield return GetAttribute.AsXElement();
      foreach (var e in PreSelections.Select(a => a.AsXElement("preSelection"))
        .Concat(ExecSelections.Select(a => a.AsXElement("execSelection")))
        .Concat(PostSelections.Select(a => a.AsXElement("postSelection")))
        .Concat(PreCopyAttributes.Select(a => a.AsXElement("preCopyAttribute")))
        .Concat(ExecCopyAttributes.Select(a => a.AsXElement("execCopyAttribute")))
        .Concat(PostCopyAttributes.Select(a => a.AsXElement("postCopyAttribute")))
        .Concat(PreCalcAttributes.Select(a => a.AsXElement("preCalcAttribute")))
        .Concat(ExecCalcAttributes.Select(a => a.AsXElement("execCalcAttribute")))
        .Concat(PostCalcAttributes.Select(a => a.AsXElement("postCalcAttribute")))
        .Concat(ExecQA.Select(a => a.AsXElement("execQA")))
        .Concat(PostQA.Select(a => a.AsXElement("postQA"))))
        yield return e;
    }

    /// <summary>Gives the step the program's command with the ID; an empty ID leaves it without a command.</summary>
    internal Task ResetCommand(string commandID)
    {
      Command = string.IsNullOrEmpty(commandID) ? null : new TaskAssistantCommand(new XElement("command", commandID));
      NotifyPropertyChanged("CommandView");
      return Task.CompletedTask;
    }

    /// <summary>Gives the step the command that the element describes (a copy of another step's command).</summary>
    internal Task ResetCommand(XElement options)
    {
      Command = options == null ? null : new TaskAssistantCommand(options);
      NotifyPropertyChanged("CommandView");
      return Task.CompletedTask;
    }

    /// <summary>Gives the step the geoprocessing tool as its command.</summary>
    internal Task ResetCommand(GPItem gpItem, bool embedded, bool forceEditSession)
    {
      return ResetCommand(TaskAssistantCommand.GPOptions(gpItem, embedded, forceEditSession));
    }

    internal void ClearGetAttribute()
    {
      GetAttribute = new TaskAssistantGetAttribute();
    }

    internal void ResetGetAttribute(TaskAssistantGetAttribute getAttribute)
    {
      GetAttribute = getAttribute ?? new TaskAssistantGetAttribute();
    }

    /// <summary>The actions of entering the step, in the order the designer lists them.</summary>
    internal Task<bool> RunPreActions()
    {
      return RunActions(PreSelections.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage))
        .Concat(PreCopyAttributes.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage)))
        .Concat(PreCalcAttributes.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage))));
    }

    /// <summary>Running the step: its command, then its exec actions in the order the designer lists them.</summary>
    internal Task<bool> RunExecActions()
    {
      var command = new System.Func<Task<bool>>[]
      {
        async () => { if (Command != null) await Command.Execute(this); return !CommandEnabledError && !CommandGPRunError; }
      };
      return RunActions(command
        .Concat(ExecSelections.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage)))
        .Concat(ExecCopyAttributes.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage)))
        .Concat(ExecCalcAttributes.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage)))
        .Concat(ExecQA.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage))));
    }

    /// <summary>The actions of leaving the step, in the order the designer lists them.</summary>
    internal Task<bool> RunPostActions()
    {
      return RunActions(PostSelections.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage))
        .Concat(PostCopyAttributes.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage)))
        .Concat(PostCalcAttributes.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage)))
        .Concat(PostQA.Select(a => Run(a.Execute, () => a.Failed, () => a.ErrorMessage))));
    }

    private System.Func<Task<bool>> Run(System.Func<Task> execute, System.Func<bool> failed, System.Func<string> errorMessage)
    {
      return async () =>
      {
        await execute();
        if (!failed())
          return true;
        ErrorMessage = errorMessage();
        return false;
      };
    }

    /// <summary>Runs the actions in order and stops at the first that fails (its message is the step's ErrorMessage).</summary>
    private async Task<bool> RunActions(IEnumerable<System.Func<Task<bool>>> actions)
    {
      foreach (var action in actions)
      {
        if (!await action())
          return false;
      }
      return true;
    }
  
    /// <summary>A copy of the step with all its properties and actions, its guid too (a snapshot of the step as it is).</summary>
    internal TaskAssistantStep CloneProperties()
    {
      return new TaskAssistantStep(AsXElement());
    }

    /// <summary>Only a step with a command can run (and proceed) by itself.</summary>
    internal bool CanModifyBehavior => Command != null;

    /// <summary>Only a step that runs and proceeds by itself can be hidden (a hidden step the user cannot run).</summary>
    internal bool CanBeHidden => AutoRun == true && AutoProceed == true;
  }
}
