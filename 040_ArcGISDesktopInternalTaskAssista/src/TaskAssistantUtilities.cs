using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  #region BindingProxy
  /// <summary>
  /// used to bind the data context of a contextmenu from a tree with the parent tree control 
  /// </summary>
  class BindingProxy : Freezable
  {
    #region Public properties
    /// <summary>
    /// As a Freezable this object picks up the DataContext of the tree when placed in its
    /// resources. A context menu, which sits outside that visual tree, can then bind through Data.
    /// </summary>
    public BindingProxy()
    {
    }

    protected override Freezable CreateInstanceCore()
    {
      // Freezable requires this override to create copies of the proxy.
      return new BindingProxy();
    }

    #endregion

    public object Data
    {
      get { return GetValue(DataProperty); }
      set { SetValue(DataProperty, value); }
    }
    public static readonly DependencyProperty DataProperty =
         DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
  }
  #endregion

  #region CommandRecorder
  /// <summary>
  /// commands (not needing a tool) and commands initated from a geoprocessing tool are recorded slightly differently. We use this class and a CommandFilter to seperates some of the common
  /// processing between those two types of commands
  /// </summary>
  internal abstract class CommandRecorder
  {
    private SubscriptionToken _onGPOpenedToolToken;
    private CommandFilter _commandFilter;
    
    /// <summary>
    /// command (not needing a tool) and commands initated from a geoprocessing tool are recorded slightly differently depending on the type of command and origin of command (gp, dialog box etc).
    /// This method allows the TaskAssistant to set GP specific and non-GP specific values on and off
    /// </summary>
    /// <param name="isGP">is this a command from GP or from some other source?</param>
    /// <param name="command">Command ID or Gp Tool Path</param>
    /// <param name="gpName">display name of the GP tool</param>
    /// <param name="gpToolType">tool type of the GP tool</param>
    internal abstract void SetCommand(Boolean isGP, string command = "", string gpName = "", string gpToolType = "");

    /// <summary>
    /// Recording starts at construction. Each recorder registers its own filter and GP
    /// subscription, and both stay active until StopRecording is called.
    /// </summary>
    internal CommandRecorder()
    {
      _commandFilter = new CommandFilter(this);
      FrameworkApplication.RegisterCustomizationFilter(_commandFilter);
      if (_onGPOpenedToolToken != null)
        GPOpenedToolDialogEvent.Unsubscribe(_onGPOpenedToolToken);
      _onGPOpenedToolToken = GPOpenedToolDialogEvent.Subscribe(OnGPOpenedTool);
    }

    internal virtual void StopRecording()
    {
      // Both the filter and the token are cleared, so a second call does nothing.
      if (_commandFilter != null)
      {
        FrameworkApplication.UnregisterCustomizationFilter(_commandFilter);
        _commandFilter = null;
      }
      if (_onGPOpenedToolToken != null)
        GPOpenedToolDialogEvent.Unsubscribe(_onGPOpenedToolToken);
      _onGPOpenedToolToken = null;
    }

    #region Private Methods
    
    /// <summary>
    /// listens for a geoprocessing tool dialog being opened to record it 
    /// </summary>
    /// <param name="arg">EventArgs from the opened tool dialog</param>
    private void OnGPOpenedTool(EventArgs arg)
    {
      if (TaskAssistantModule.SuppressRecording || arg == null)
        return;

      // Only tool dialog arguments carry the path, name and tool type. Any other event argument is
      // ignored.
      if (arg as GPOpenedToolDialogEvent.ToolDialogEventArgs is GPOpenedToolDialogEvent.ToolDialogEventArgs gpArgs)
        SetCommand(true, gpArgs.path, gpArgs.name, gpArgs.toolType);
    }
    #endregion

  }
  #endregion

  #region CommandFilter

  /// <summary>
  /// records specific commands and implements a skip list as special processing is required for the skipped commands (or at least not wanted)
  /// </summary>
  internal class CommandFilter : CustomizationFilter
  {
    private CommandRecorder _parentRecorder;
    private List<string> _skipList;

    /// <summary>
    /// records specific commands and implements a skip list as special processing is required for the skipped commands (or at least not wanted)
    /// </summary>
    /// <param name="recorder">recorder that is handling recording activities</param>
    internal CommandFilter(CommandRecorder recorder)
    {
      // The filter cannot record without a recorder, so a null recorder throws immediately.
      if (recorder == null)
        throw new Exception("Recorder is null");

      _parentRecorder = recorder;

      // The skip list is read once here. If the category returns null, only the esri_tasks_ prefix
      // is skipped.
      var groups = Categories.GetComponentElements("esri_tasks_recordingCommandSkipList");

      if (groups != null)
        _skipList = groups.Select(group => group.ID).ToList();
    }

    /// <summary>
    /// checks whether the command id is in the skip list read and cached by the constructor
    /// </summary>
    private bool InSkipList(string id)
    {
      if (_skipList == null)
        return false;
      return _skipList.Where(l => l == id).Any();
    }

    /// <summary>
    /// decides whether a command is not recorded: task commands and commands in the skip list are skipped
    /// </summary>
    /// <param name="id">The unique identifer for the button. The button ID is typically in the format 
    /// category_name. Example: esri_editing_DeleteSelection.</param>
    /// <returns>true if the command is not recorded</returns>
    protected bool SkipCommand(string id)
    {
      // skip the task commands
      if (id.StartsWith("esri_tasks_"))
        return true;

      // skip anything in the skip list
      if (InSkipList(id))
        return true;
      return false;
    }
    /// <summary>
    /// standard command filter method called by the Framework 
    /// used to filter unwanted commands, then calls the parent CommandRecorder to handle the command
    /// </summary>
    /// <param name="ID">the ID of the command</param>
    protected override bool OnExecuteCommand(string ID)
    {
      // Suppressed and skipped commands still return true, the same value as a recorded command,
      // but nothing is passed to the recorder.
      if (TaskAssistantModule.SuppressRecording)
        return true;

      if (SkipCommand(ID))
        return true;

      // A repeat of the last command within the time window still runs but is not recorded.
      if (IsCommandSameAsLast(ID))
        return true;

      _parentRecorder.SetCommand(false, ID);
      return true;
    }

    // caching the command check to avoid multiple registration triggers for the same command
    private (string commandID, DateTime execDate) _lastRecordedCommand;
    private bool IsCommandSameAsLast(string id)
    {
      DateTime now = DateTime.Now;

      // The time is stored on every call, including repeats, so each click restarts the 2-second
      // window. Calls at 0, 1.5 and 3 seconds all count as repeats after the first.
      bool check = _lastRecordedCommand.commandID == id ? ((now - _lastRecordedCommand.execDate).TotalSeconds < 2) : false;

      _lastRecordedCommand = (id, DateTime.Now);

      return check;
    }
  }
  #endregion

  #region ContextCommandBase
  /// <summary>
  /// the context (right-click menu) needs to refer to the current task / step if there is one. We get this current context
  /// from the task assistant view model
  /// </summary>
  internal class ContextCommandBase : Button
  {
    /// <summary>
    /// we get the active step here for use in the commit/cancel/properties/etc dropdown on the task ribbon tab
    /// </summary>
    protected TaskAssistantTreeViewItemViewModel Context
    {
      get
      {
        // With an active task, an unselected palette falls back to the current step. Without one,
        // the tree selection is used.
        var tavm = TaskAssistantModule.Current.GetTaskAssistantViewModel();
        if(tavm.HasControl)
        {
          var taskViewModel = tavm.Control as TaskAssistantTaskViewModel;
          var selectedItem =  taskViewModel.CurrentStepOrPalette;
          if (selectedItem.Model as TaskAssistantTreeViewItem is TaskAssistantPaletteItem && selectedItem.IsSelected == false)
            selectedItem = taskViewModel.CurrentStep;
          return selectedItem;
        }
        return TaskAssistantModule.Current.GetTaskAssistantViewModel().SelectedTreeItem;
      }
    }

    /// <summary>
    /// Sealed so subclasses control their enabled state only through IsEnabled, which is checked on
    /// every update.
    /// </summary>
    protected sealed override void OnUpdate()
    {
      base.OnUpdate();
      Enabled = IsEnabled();
    }

    protected virtual bool IsEnabled()
    {
      return true;
    }
  }
  #endregion
}
