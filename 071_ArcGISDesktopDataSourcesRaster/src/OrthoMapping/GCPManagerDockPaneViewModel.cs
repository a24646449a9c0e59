/*
 * Hosts at most one GCP manager view model and forwards the pane's show, hide and key-command
 * events to it. ActivateAsync swaps the hosted view model by deactivating the old one, raising
 * change notifications, then activating the new one and choosing the help context. A static
 * callback, if set, runs once when the pane initializes and is then cleared.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal class GCPManagerDockPaneViewModel : DockPane
  {
    /// <summary>
    /// Static, so it can be assigned before an instance exists; InitializeAsync nulls it after use.
    /// </summary>
    internal static Func<Task> OnInitializedCallback = null;

    public bool IsHidden { get; private set; } = true;

    public GCPManagerDockPaneViewModel() : base()
    {
    }

    public bool HasValidVM { get; private set; } = false;

    public GCPManagerViewModel GCPManagerVM { get; private set; }

    public async Task ActivateAsync(GCPManagerViewModel vm, bool activate)
    {
      // This runs before the equality check, so passing the already hosted view model with
      // activate true still brings the pane forward.
      if (vm != null && activate)
        Activate();
      if (GCPManagerVM == vm)
        return;
      if (GCPManagerVM != null)
        await GCPManagerVM.DeactivateAsync();
      GCPManagerVM = vm;
      HasValidVM = GCPManagerVM != null;
      NotifyPropertyChanged(nameof(HasValidVM));
      NotifyPropertyChanged(nameof(GCPManagerVM));
      if (GCPManagerVM != null)
      {
        await GCPManagerVM.ActivateAsync();
        // Passing null skips this branch and leaves the previous HelpContextID in place.
        HelpContextID = vm.IsRealityMapping ? "120004093" : "120001234";
      }
    }

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      if (OnInitializedCallback != null)
        await OnInitializedCallback();
      OnInitializedCallback = null;
    }

    protected override Task UninitializeAsync()
    {
      return base.UninitializeAsync();
    }

    protected override async void OnShow(bool isVisible)
    {
      // Set before the null check, so IsHidden tracks visibility even when no view model is
      // hosted.
      IsHidden = !isVisible;
      base.OnShow(isVisible);
      if (GCPManagerVM == null)
        return;
      await GCPManagerVM.OnShowAsync(isVisible);
    }

    protected override void OnActivate(bool isActive)
    {
      base.OnActivate(isActive);
    }

    protected override async void OnHidden()
    {
      IsHidden = true;
      base.OnHidden();
      if (GCPManagerVM == null)
        return;
      await GCPManagerVM.OnHiddenAsync();
    }

    protected override void OnKeyCommand(string commandID)
    {
      if (commandID == "esri_datasourcesraster_orthoMappingGCPManagerRefreshKC")
      {
        // The refresh key is ignored when there is no view model or command, or when the command
        // cannot execute.
        if (GCPManagerVM == null || GCPManagerVM.RefreshCommand == null || !GCPManagerVM.RefreshCommand.CanExecute(null))
          return;
        GCPManagerVM.RefreshCommand.Execute(null);
      }
      else
      {
        // Only commands with this prefix reach the image viewer, and the null-conditional calls
        // skip it when either view model is missing.
        if (!commandID.StartsWith("esri_datasourcesraster_orthoMappingGCPManagerIV"))
          return;
        GCPManagerVM?.ImageViewerVM?.OnKeyCommand(commandID);
      }
    }
  }
}
