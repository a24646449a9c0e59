using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
  /// <summary>
  /// The job pane's workflow tab: the job's workflow diagram, the step selected in it (the job's
  /// current step until another is chosen), its zoom and navigation mode, and whether the selected
  /// step's help shows. The view draws the diagram and follows these values.
  /// </summary>
  internal class WorkflowViewModel : PropertyChangedBase, IJobPanelViewModel
  {
    internal enum NavigationMode
    {
      Select,
      Pan,
    }

    /// <summary>
    /// Each zoom step multiplies or divides the zoom by this factor.
    /// </summary>
    internal const double ZoomStep = 1.25;

    private IJobViewModel parent;
    private Job job;

    public string Name => Properties.Resources.Workflow;

    public bool IsDirty => false;

    public bool IsVisible => true;

    private JobWorkflow workflow;
    public JobWorkflow Workflow
    {
      get => workflow;
      private set => SetProperty(ref workflow, value, () => Workflow);
    }

    private string selectedStep;
    /// <summary>
    /// ID of the step selected in the diagram.
    /// </summary>
    public string SelectedStep
    {
      get => selectedStep;
      set => SetProperty(ref selectedStep, value, () => SelectedStep);
    }

    private double zoom = 1.0;
    public double Zoom
    {
      get => zoom;
      set => SetProperty(ref zoom, value, () => Zoom);
    }

    private NavigationMode mode = NavigationMode.Select;
    public NavigationMode Mode
    {
      get => mode;
      private set => SetProperty(ref mode, value, () => Mode);
    }

    private bool isStepHelpVisible;
    public bool IsStepHelpVisible
    {
      get => isStepHelpVisible;
      private set => SetProperty(ref isStepHelpVisible, value, () => IsStepHelpVisible);
    }

    /// <summary>
    /// Raised when the view is to fit the whole diagram in its window.
    /// </summary>
    internal event EventHandler FitToWindowRequested;

    /// <summary>
    /// Raised when the view is to bring the given step into sight.
    /// </summary>
    internal event EventHandler<string> ZoomToStepRequested;

    public Task InitializeAsync(IJobViewModel parent)
    {
      this.parent = parent;
      return Task.CompletedTask;
    }

    public async Task SetJobAsync(Job job, bool forcedRefresh = false)
    {
      bool sameJob = this.job != null && job != null && this.job.ID == job.ID;
      this.job = job;
      if (forcedRefresh)
        job?.InvalidateWorkflow();
      await ReadWorkflowAsync();
      // A new job starts on its current step; a reload of the same job keeps the user's choice.
      if (!sameJob || SelectedStep == null)
        SelectedStep = job?.CurrentStepInfo?.FirstOrDefault()?.StepID;
    }

    public Task ActivateAsync() => Task.CompletedTask;

    public async Task WorkflowUpdatedAsync()
    {
      await ReadWorkflowAsync();
      string current = job?.CurrentStepInfo?.FirstOrDefault()?.StepID;
      // The selection follows the job on to its new current step unless another step is chosen.
      if (SelectedStep == null || Workflow?.Steps?.Any(s => s.Id == SelectedStep) != true)
        SelectedStep = current;
    }

    public Task JobExecutionStatusUpdatedAsync() => Task.CompletedTask;

    private async Task ReadWorkflowAsync()
    {
      Workflow = job == null ? null : await job.GetWorkflowAsync();
    }

    internal void FitToWindow() => FitToWindowRequested?.Invoke(this, EventArgs.Empty);

    internal void ZoomIn() => Zoom *= ZoomStep;

    internal void ZoomOut() => Zoom /= ZoomStep;

    /// <summary>
    /// Selects the job's current step and brings it into sight.
    /// </summary>
    internal void ZoomToCurStep()
    {
      string current = job?.CurrentStepInfo?.FirstOrDefault()?.StepID;
      if (current == null)
        return;
      SelectedStep = current;
      ZoomToStepRequested?.Invoke(this, current);
    }

    internal void SetMode(NavigationMode navigationMode) => Mode = navigationMode;

    internal void ShowStepHelp() => IsStepHelpVisible = SelectedStep != null;

    internal void HideStepHelp() => IsStepHelpVisible = false;
  }
}
