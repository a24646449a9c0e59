using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The tool dock pane: it shows the active route or event edit view, runs that view's edit
  /// (IRouteEditOperation) and shows the progress and the validation message for it. The view's
  /// view model reports through ShowProgress and ShowValidationMessage.
  /// </summary>
  internal sealed class LRDockPaneViewModel : DockPane
  {
    #region Private Members

    private bool _showCompletedLabel;
    private bool _showErrorLabel;
    private bool _showWarningLabel;
    private bool _showInfoLabel;
    private UserControl _activeView;
    private string _displayName = "";
    private string _validationMessage = string.Empty;
    private Visibility _showProgressBar = Visibility.Hidden;
    private string _helpContextId = "";
    private Visibility _showHelpIcon = Visibility.Hidden;
    private string _progressMessage = string.Empty;
    private Visibility _showProgressMessage = Visibility.Hidden;
    private Visibility _backButtonVisibility = Visibility.Hidden;
    private string _runButtonName = EditRouteViewRes.Run;
    private bool _resetActiveToolAfterExecution = true;
    private Visibility _activeViewVisibility = Visibility.Collapsed;

    #endregion Private Members

    public LRDockPaneViewModel()
    {
      // The pane hides when the project closes, as the other tool panes of the part do.
      ProjectClosingEvent.Subscribe(OnProjectClosing);
    }

    ~LRDockPaneViewModel()
    {
      ProjectClosingEvent.Unsubscribe(OnProjectClosing);
    }

    #region Public Properties

    /// <summary>The centerline selection shared by the pane's views.</summary>
    internal static CenterlineSelectionManager CenterlineSelectionManager { get; } = new CenterlineSelectionManager();

    public string DisplayName
    {
      get => _displayName;
      set => SetProperty(ref _displayName, value, () => DisplayName);
    }

    public bool ShowCompletedLabel
    {
      get => _showCompletedLabel;
      set => SetProperty(ref _showCompletedLabel, value, () => ShowCompletedLabel);
    }

    public bool ShowErrorLabel
    {
      get => _showErrorLabel;
      set => SetProperty(ref _showErrorLabel, value, () => ShowErrorLabel);
    }

    public bool ShowWarningLabel
    {
      get => _showWarningLabel;
      set => SetProperty(ref _showWarningLabel, value, () => ShowWarningLabel);
    }

    public bool ShowInfoLabel
    {
      get => _showInfoLabel;
      set => SetProperty(ref _showInfoLabel, value, () => ShowInfoLabel);
    }

    public string ValidationMessage
    {
      get => _validationMessage;
      set => SetProperty(ref _validationMessage, value, () => ValidationMessage);
    }

    public Visibility ShowProgressBar
    {
      get => _showProgressBar;
      set => SetProperty(ref _showProgressBar, value, () => ShowProgressBar);
    }

    public string HelpContextId
    {
      get => _helpContextId;
      set => SetProperty(ref _helpContextId, value, () => HelpContextId);
    }

    public Visibility ShowHelpIcon
    {
      get => _showHelpIcon;
      set => SetProperty(ref _showHelpIcon, value, () => ShowHelpIcon);
    }

    /// <summary>The view shown; the view model of the view it replaces is disposed.</summary>
    public UserControl ActiveView
    {
      get => _activeView;
      set
      {
        var previous = _activeView;
        if (SetProperty(ref _activeView, value, () => ActiveView) && previous != null)
        {
          if (previous.DataContext is IDisposable disposableContext)
            disposableContext.Dispose();
        }
      }
    }

    public string ProgressMessage
    {
      get => _progressMessage;
      set => SetProperty(ref _progressMessage, value, () => ProgressMessage);
    }

    public Visibility ShowProgressMessage
    {
      get => _showProgressMessage;
      set => SetProperty(ref _showProgressMessage, value, () => ShowProgressMessage);
    }

    /// <summary>Visible on the later screens of a multi-screen edit.</summary>
    public Visibility BackButtonVisibility
    {
      get => _backButtonVisibility;
      set => SetProperty(ref _backButtonVisibility, value, () => BackButtonVisibility);
    }

    /// <summary>Run, or Next where the edit has a further screen.</summary>
    public string RunButtonName
    {
      get => _runButtonName;
      set => SetProperty(ref _runButtonName, value, () => RunButtonName);
    }

    /// <summary>When true, a successful run makes the explore tool current again.</summary>
    public bool ResetActiveToolAfterExecution
    {
      get => _resetActiveToolAfterExecution;
      set => SetProperty(ref _resetActiveToolAfterExecution, value, () => ResetActiveToolAfterExecution);
    }

    public Visibility ActiveViewVisibility
    {
      get => _activeViewVisibility;
      set => SetProperty(ref _activeViewVisibility, value, () => ActiveViewVisibility);
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Shows the view under the title. With resetExtensionState the last run's progress is hidden
    /// and the pane's buttons return to a first screen's.
    /// </summary>
    internal void ShowToolView(string title, UserControl view, bool resetExtensionState = true, bool resetActiveToolAfterExecution = true)
    {
      ClearValidationMessage(new HashSet<ValidationMessageType>());

      ActiveView = view;
      ResetActiveToolAfterExecution = resetActiveToolAfterExecution;

      if (resetExtensionState)
      {
        ResetExtensionState();
        BackButtonVisibility = Visibility.Hidden;
        RunButtonName = EditRouteViewRes.Run;
      }

      DisplayName = title;
      ActiveViewVisibility = Visibility.Visible;
    }

    /// <summary>Shows a later screen of the same edit (after Next), keeping the edit's state.</summary>
    internal void ShowToolView(UserControl view)
    {
      ClearValidationMessage(new HashSet<ValidationMessageType>());
      ActiveView = view;
      ActiveViewVisibility = Visibility.Visible;
    }

    /// <summary>Only one message label is shown at a time.</summary>
    public void ShowValidationMessage(ValidationMessageType messageType, string message)
    {
      ClearValidationMessage(new HashSet<ValidationMessageType>());
      ValidationMessage = message;
      switch (messageType)
      {
        case ValidationMessageType.Success:
          ShowCompletedLabel = true;
          break;
        case ValidationMessageType.Error:
          ShowErrorLabel = true;
          break;
        case ValidationMessageType.Warning:
          ShowWarningLabel = true;
          break;
        case ValidationMessageType.Info:
          ShowInfoLabel = true;
          break;
      }
    }

    /// <summary>Hides the message labels except those of the given types.</summary>
    public void ClearValidationMessage(HashSet<ValidationMessageType> except)
    {
      ShowCompletedLabel = except.Contains(ValidationMessageType.Success) && ShowCompletedLabel;
      ShowErrorLabel = except.Contains(ValidationMessageType.Error) && ShowErrorLabel;
      ShowWarningLabel = except.Contains(ValidationMessageType.Warning) && ShowWarningLabel;
      ShowInfoLabel = except.Contains(ValidationMessageType.Info) && ShowInfoLabel;
    }

    /// <summary>A blank message shows the bar alone; hiding the bar hides the message too.</summary>
    public void ShowProgress(bool showProgressBar, string progressMessage = "")
    {
      if (showProgressBar)
      {
        ShowProgressBar = Visibility.Visible;
        if (!string.IsNullOrWhiteSpace(progressMessage))
        {
          ProgressMessage = progressMessage;
          ShowProgressMessage = Visibility.Visible;
        }
        else
        {
          ShowProgressMessage = Visibility.Hidden;
        }
      }
      else
      {
        ShowProgressBar = Visibility.Hidden;
        ShowProgressMessage = Visibility.Hidden;
      }
    }

    #endregion Public Methods

    #region Commands

    /// <summary>Runs the active view's edit; enabled while the edit says it can run.</summary>
    public ICommand OnExecute => new RelayCommand(() => Execute(), () => Validate(), true, false);

    /// <summary>Returns to the view that opened the active one.</summary>
    public ICommand OnNavigateBack => new RelayCommand(() => NavigateBack(), true);

    public ICommand OnHelpClick => new RelayCommand(() =>
    {
      if (!string.IsNullOrEmpty(_helpContextId) && _helpContextId != "0")
        FrameworkApplication.ShowHelpTopic(_helpContextId);
    }, true);

    private async Task Execute()
    {
      try
      {
        if (ActiveView?.DataContext is not IRouteEditOperation editOp)
          return;

        if (await editOp.ExecuteAsync())
        {
          ResetExtensionState();

          if (ResetActiveToolAfterExecution)
            await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");

          BackButtonVisibility = Visibility.Hidden;
          RunButtonName = EditRouteViewRes.Run;
        }
      }
      catch (Exception ex)
      {
        Logger.ErrorException("Error during the route edit.", ex);
      }
    }

    private bool Validate()
    {
      return ActiveView?.DataContext is IRouteEditOperation editOp && editOp.ValidateRunnable();
    }

    /// <summary>The active view's view model names the view that opened it; that view is shown again.</summary>
    private void NavigateBack()
    {
      if (ActiveView?.DataContext is not BaseRouteEditViewModel viewModel || viewModel.CallerUserControl == null)
        return;

      // The screen left is disposed; the first screen has no caller and so no Back.
      ShowToolView(viewModel.CallerUserControl);
      if (ActiveView.DataContext is BaseRouteEditViewModel callerViewModel && callerViewModel.CallerUserControl == null)
        BackButtonVisibility = Visibility.Hidden;
      RunButtonName = EditRouteViewRes.Next;
    }

    #endregion Commands

    #region Private Methods

    /// <summary>
    /// Hides the progress of the last run. The chosen routes and measure points are the views'
    /// own to clear (their view models reset the extension when they are cleaned up or disposed).
    /// </summary>
    private void ResetExtensionState()
    {
      ShowProgress(false);
    }

    private Task OnProjectClosing(ProjectClosingEventArgs evt)
    {
      Hide();
      return Task.FromResult(0);
    }

    protected override void OnHidden()
    {
      ActiveView = null;
      base.OnHidden();
    }

    #endregion Private Methods
  }
}
