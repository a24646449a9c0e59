/*
 * Shared base for the task group view models: it owns the execute command field, the initializer
 * callback and the rules for when a task may start, and it reports results after a run. Derived
 * classes supply TaskType and DefaultInitializer and build the command, and the base constructor
 * installs the default initializer. DefaultExecuteEventHandler returns a progress callback that is
 * handed to the task group context during initialization. While the group stage is Started, that
 * callback turns geoprocessing events into updates of the progressor's message, status and value.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  internal abstract class NATaskGroupContextViewModelBase : ViewModelBase
  {
    #region Protected Constnts, Variables and Types

    /// <summary>
    /// Levels of results reporting
    /// </summary>
    internal enum ResultReportLevel
    {
      /// <summary>
      /// Report all the results
      /// </summary>
      All,
      /// <summary>
      /// Report only the warnings and errors
      /// </summary>
      WarningsAndErrors,
      /// <summary>
      /// Report only the errors
      /// </summary>
      ErrorsOnly
    }
    #endregion

    #region Internal Constnts, Variables and Types
    internal NATaskGroupContextViewModelBase()
    {
      // This reads the derived class's DefaultInitializer before the derived constructor runs, so
      // that getter must not depend on derived instance state being set up.
      SetInitializer();
    }
    #endregion

    #region Public Commands
    public ICommand ExecuteNAGPToolAsyncCmd { get { return this._executeNAGPToolAsyncCmd; } }
    #endregion
    
    #region Public Interfaces

    public void SetInitializer()
    {
      Initializer = DefaultInitializer;
    }
    /// <summary>
    /// Replacing the initializer lets callers run their own preparation. Passing null makes the
    /// derived execute methods skip preparation entirely.
    /// </summary>
    public void SetInitializer(Func<bool> initializer)
    {
      Initializer = initializer;
    }
    #endregion

    #region Protected Interfaces

    protected RelayCommand _executeNAGPToolAsyncCmd;

    protected Func<bool> Initializer
    {
      get; 
      private set;
    }

    /// <summary>
    /// The default Initializer callback.
    /// </summary>
    protected abstract Func<Boolean> DefaultInitializer { get; }

    /// <summary>
    /// Indicates whether the commands can initialize and prepare executing the command.
    /// </summary>
    protected bool CanInitialize
    {
      get
      {
        // Returns false while a task group is in the Started stage, which keeps a second run from
        // starting on top of the current one.
        if (NetworkAnalysisTransportationModule.NATaskGroupContext.GroupStageType == NAStageType.Started)
          return false;
        return true;
      }
    }

    /// <summary>
    /// Indicates whether the commands can execute.
    /// </summary>
    protected bool CanExecute
    {
      get
      {
        // Beyond CanInitialize, the shared context must hold a descriptor of this view model's
        // task type, and AnalysisContext must have layer identifiers.
        if (!CanInitialize)
          return false;
        var taskGroupContext = NetworkAnalysisTransportationModule.NATaskGroupContext;
        var analysisContext = NetworkAnalysisTransportationModule.AnalysisContext;
        if (taskGroupContext.TaskGroupDescriptor == null)
          return false;
        if (taskGroupContext.TaskGroupDescriptor.TaskType != TaskType)
          return false;
        if (AnalysisContext.NALayerIdentifiers == null)
          return false;
        return true;
      }
    }

    protected abstract NATaskType TaskType { get; }

    /// <summary>
    /// Displays the task results
    /// </summary>
    /// <param name="reportLevel">The level of reporting.</param>
    protected internal virtual void ShowResults(ResultReportLevel reportLevel)
    {

      if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
        return;

      var conductor = NetworkAnalysisTransportationModule.NATaskGroupContext;
      var taskType = NATaskType.None;
      if ((conductor != null) && (conductor.TaskGroupDescriptor != null))
        taskType = conductor.TaskGroupDescriptor.TaskType;

      // Results are shown only when the current task group is of this view model's task type, so
      // one view model does not report another's run.
      if (taskType != TaskType)
        return;

      var resultSeverityType = (conductor != null) ? conductor.CompositeResultSeverityType : NAResultSeverityType.None;

      // Abort counts as an error and Warning is the only warning severity, so a None or any other
      // severity shows nothing below the All level.
      var severityHasWarnings = (resultSeverityType == NAResultSeverityType.Warning);
      var severityHasErrors = (resultSeverityType == NAResultSeverityType.Error) || (resultSeverityType == NAResultSeverityType.Abort);

      // Example: ErrorsOnly with a Warning severity leaves showMessage false, while
      // WarningsAndErrors with the same severity shows the box.
      bool showMessage = (reportLevel == ResultReportLevel.All);
      if (!showMessage)
        showMessage = (reportLevel == ResultReportLevel.WarningsAndErrors) && (severityHasWarnings | severityHasErrors);
      if (!showMessage)
        showMessage = ((reportLevel == ResultReportLevel.ErrorsOnly) && ((severityHasErrors)));

      if (showMessage)
      {
        var items = new NAGPMessagesViewModel((conductor != null) ? conductor.InitializedNATaskItems : null);
        items.ShowTaskMessages();
      }
    }
    #endregion

    #region Private Members
    protected GPToolExecuteEventHandler DefaultExecuteEventHandler
    {
      get
      {
        // The handler captures this view model's TaskType and forwards each event key and value to
        // the static callback.
        return new GPToolExecuteEventHandler((eventKey, eventValue) => Default_NAGPFunctionCallback(TaskType, eventKey, eventValue));
      }
    }

    private static void Default_NAGPFunctionCallback(NATaskType taskType, string eventKey, object eventValue)
    {
      // Events are ignored unless the shared context exists, its group is Started, and both a
      // progressor and a current task item are present.
      var cxt = NetworkAnalysisTransportationModule.NATaskGroupContext;
      if (cxt == null)
        return;

      if (cxt.GroupStageType != NAStageType.Started)
        return;

      var p = cxt.Progressor;
      if (p == null)
        return;

      var taskItem = cxt.TaskItem;
      if (taskItem == null)
        return;

      // Each event first resets the progressor message to the current item's description and
      // clears the status.
      p.Message = taskItem.Describe();
      p.Status = string.Empty;

      try
      {
        switch (eventKey)
        {
          case "OnNext":
            bool? isEnabled = false;
            isEnabled = eventValue as bool?;
            // Only a boolean false marks the layer as not compatible for the task. A null or
            // non-boolean value leaves the status empty.
            p.Status = (!isEnabled.HasValue || isEnabled.Value) ? string.Empty : Resources.Error_NALayer_NotCompatibleForTask;
            break;
          case "OnValidate":
            {
              IGPMessage[] messages = (eventValue as IGPMessage[]) ?? new IGPMessage[0];

              // Validation fails when any message is an Error. Only messages with a nonzero error
              // code and non-blank text are kept on the task item and listed under the status
              // line.
              bool hasMessages = messages.Any(msg => msg.Type == GPMessageType.Error);
              IGPMessage[] taskTypeMessages = messages.Where(msg => ((msg.ErrorCode != 0) && (!string.IsNullOrWhiteSpace(msg.Text)))).ToArray();

              string succeededOrFailed = (hasMessages) ? 
                Resources.Failed : 
                Resources.Succeeded;

              var msgStatus = p.Status = string.Format(Resources.ValidateResult_Format_SucceededOrFailedArg, succeededOrFailed);
              var msgbldr = new StringBuilder();
              msgbldr.AppendLine(msgStatus);
              foreach (var msg in taskTypeMessages)
                msgbldr.AppendLine(msg.Text);

              taskItem.ValidateMessages = taskTypeMessages;

              string msgStatusPlus = msgbldr.ToString();
              p.Status = msgStatusPlus;

              break;
            }

          case "OnBeginExecute":
            p.Status = string.Empty;
            p.Value = 0;
            break;

          case "OnEndExecute":
            IGPResult executeResult = eventValue as IGPResult;

            // Failed is shown when the result is missing, or when it is marked failed and carries
            // an Error message. Any other result shows Succeeded, and the bar is set to 100 in
            // every case.
            bool executeResultIsAborted = true;
            if (
              (executeResult == null) || (executeResult.IsFailed == true)
            )
            {
              if (executeResult == null || executeResult.Messages.Any(it => it.Type == GPMessageType.Error))
                executeResultIsAborted = false;
            }

            p.Status = executeResultIsAborted 
              ? Resources.Succeeded
              : Resources.Failed;
            p.Value = 100;
            break;

          case "interrupt":
            p.Status = string.Empty;
            p.Value = 0;
            break;

          case "OnProgressMessage":
            // A value that is not a string throws an InvalidCastException here, which the catch
            // below logs.
            p.Status = (string)eventValue;
            break;

          case "OnMessage":
            IGPMessage pmessage = eventValue as IGPMessage;
            p.Status = (pmessage != null) ? pmessage.Text : string.Empty;
            break;

          case "OnProgressPos":
            {
              // Unboxing a null or non-int value throws, and the catch logs it. Negative positions
              // are clamped to 0 before the unsigned cast.
              int pos = (int)eventValue;
              if (pos < 0) pos = 0;
              p.Value = (uint)pos;
              p.Status = string.Empty;
              break;
            }
          default:
            break;
        }
      }
      catch (Exception ex)
      {
        // An exception from any event is written only to debug output and never reaches the
        // geoprocessing tool that raised the event.
        var sb = new StringBuilder();
        sb.AppendLine(string.Format("Progress Messsage: {0}", p.Message));
        sb.AppendLine(string.Format("Progress Status: {0}", p.Status));
        sb.AppendLine(string.Format("Progress Callback({0}, {1})", eventKey, eventValue));
        sb.AppendLine(string.Format("Exception: {0}", ex.Message));
        System.Diagnostics.Debug.WriteLine(sb.ToString());
      }
    }
    #endregion
  }
}
