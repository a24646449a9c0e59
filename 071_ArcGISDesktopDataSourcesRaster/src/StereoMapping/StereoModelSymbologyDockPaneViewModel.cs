/*
 * A dock pane that hosts one StereoModelSymbologyViewModel at a time. ActivateAsync swaps the
 * hosted view model: it deactivates the old one, stores the new one, raises change notifications
 * and then activates the new one. InitializeAsync runs the static OnInitializedCallback once,
 * after base initialization.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  internal class StereoModelSymbologyDockPaneViewModel : DockPane
  {
    /// <summary>
    /// A one-shot hook that is cleared after the first initialization, so later initializations do
    /// not repeat it.
    /// </summary>
    internal static System.Func<Task> OnInitializedCallback;

    #region Properties

    public bool HasValidVM { get; private set; }

    public StereoModelSymbologyViewModel StereoModelSymbologyVM { get; private set; }

    #endregion

    public Task ActivateAsync(StereoModelSymbologyViewModel vm, bool activate)
    {
      if (vm != null && activate)
        Activate();

      // The same instance, null included, returns here, so nothing is deactivated or activated and
      // no notifications are raised. The pane itself may still have been activated above.
      if (StereoModelSymbologyVM == vm)
        return Task.CompletedTask;

      if (StereoModelSymbologyVM != null)
        StereoModelSymbologyVM.Deactivate();

      StereoModelSymbologyVM = vm;
      HasValidVM = StereoModelSymbologyVM != null;

      NotifyPropertyChanged(nameof(HasValidVM));
      NotifyPropertyChanged(nameof(StereoModelSymbologyVM));

      if (StereoModelSymbologyVM != null)
        StereoModelSymbologyVM.Activate();

      return Task.CompletedTask;
    }

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      if (OnInitializedCallback != null)
        await OnInitializedCallback();

      // The callback is cleared even when it was never set.
      OnInitializedCallback = null;
    }

    protected override Task UninitializeAsync()
    {
      return base.UninitializeAsync();
    }

    protected override void OnShow(bool isVisible)
    {
      base.OnShow(isVisible);
    }

    protected override void OnActivate(bool isActive)
    {
      base.OnActivate(isActive);
    }

    protected override void OnHidden()
    {
      base.OnHidden();
    }
  }
}
