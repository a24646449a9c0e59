using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
  /// <summary>
  /// Toggle that mirrors the active map view's LockLabels. One button serves every view, so its
  /// checked state is read again when the active view changes or a map closes.
  /// </summary>
  internal class LabelingLockLabelsButton : Button, IDisposable
  {
    /// <summary>
    /// Makes a second Dispose, such as one from the finalizer, a no-op.
    /// </summary>
    bool _disposed = false;

    /// <summary />
    public LabelingLockLabelsButton() : base()
    {
      ActiveMapViewChangedEvent.Subscribe(OnMapChangedEvent);
      MapClosedEvent.Subscribe(OnMapClosedEvent);
      InitializeAsync();
    }

    ~LabelingLockLabelsButton()
    {
      Dispose();
    }

    /// <summary>
    /// Called to clear the reference to the Map when Dispose ... the idea is to clear any event registrations that 
    /// would prevent the garbage collector from performing the collection of the map object and memory for the object (and its UID) can be reallocated.
    /// </summary>
    public void Dispose()
    {
      if (_disposed)
        return;

      _disposed = true;

      ActiveMapViewChangedEvent.Unsubscribe(OnMapChangedEvent);
      MapClosedEvent.Unsubscribe(OnMapClosedEvent);
    }

    /// <summary>
    /// Initialization must be done not in FrameworkCTOR since the state of the button is dependent on the app state.
    /// </summary>		
    private async void InitializeAsync()
    {
      //Must occur after the framework has been initialized.
      await Task.Yield();

      //get the state of the button: Pressed or Not Pressed from the active view.
      MapViewInternal mapView = MappingModule.ActiveMapViewInternal;
      // With no active view, IsChecked keeps its previous value.
      if (mapView is null)
        return;

      //Must save and restore state when active mapview switches, this is because the button is a 'global' to all views and needs to track it's state based on the view.
      IsChecked = mapView.LockLabels;
    }

    /// <summary>
    /// After the yield, the view that is active at that moment is toggled, not the one active at
    /// the click.
    /// </summary>
    protected override async void OnClick()
    {
      //Must occur after the framework has been initialized.
      await Task.Yield();

      MapViewInternal mapView = MappingModule.ActiveMapViewInternal;
      if (mapView == null)
        return;

      // IsChecked is read back from the view, so the button always matches the view's value.
      mapView.LockLabels = !mapView.LockLabels;
      IsChecked = mapView.LockLabels;
    }

    private void OnMapChangedEvent(ActiveMapViewChangedEventArgs e)
    {
      // Called for every active view change, so each view shows its own lock state.
      InitializeAsync();
    }
    private void OnMapClosedEvent(MapClosedEventArgs e)
    {
      InitializeAsync();
    }
  }
}
