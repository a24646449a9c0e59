using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider;
using ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The base of the panes that show a view through a native viewer (map panes, layout panes,
  /// presentations, timelines): the pane makes its view's viewer when it opens and shuts it down
  /// when it closes, gives the view to the contents pane, and holds the time slider, range
  /// slider and floor filter shown over the view. The pane keeps the view state it was opened
  /// with (what a project stores for it) and makes its view from it.
  /// </summary>
  public abstract class ViewerPaneViewModel : ViewStatePane, IContentsProvider, IViewerPaneImpl
  {
    /// <summary>The element type condition the pane turned on for its selection last (off again when the selection changes).</summary>
    internal string LastElementState { get; set; }

    /// <summary>The element part's format condition the pane turned on last.</summary>
    internal string LastElementFormatState { get; set; }

    /// <summary>The pane's view (made by the derived pane from its view state).</summary>
    protected View _view;
    private bool _isViewerPaneInitialized;
    private FrameworkElement _paneContent;

    protected ViewerPaneViewModel(CIMView cimView)
      : base(cimView)
    {
    }

    /// <summary>The pane's view.</summary>
    public View View
    {
      get => _view;
      protected set
      {
        if (ReferenceEquals(_view, value))
          return;
        _view = value;
        if (_view != null)
          _view.ViewerPane = this;
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether the pane's view shows what it shows (its viewer is made).</summary>
    public bool IsViewerPaneInitialized
    {
      get => _isViewerPaneInitialized;
      protected set => SetProperty(ref _isViewerPaneInitialized, value);
    }

    /// <summary>The element the pane's markup shows the view in (it hosts the viewer's window).</summary>
    public FrameworkElement PaneContent
    {
      get => _paneContent;
      set => SetProperty(ref _paneContent, value);
    }

    /// <summary>The view the pane works in now (a pane with sub views may work in one of them).</summary>
    public virtual View GetActiveView() => View;

    /// <summary>The pane's views of a type (every view without one).</summary>
    public virtual View[] GetViews(Type type = null)
    {
      if (View == null || (type != null && !type.IsInstanceOfType(View)))
        return Array.Empty<View>();
      return new[] { View };
    }

    #region Opening and closing

    /// <summary>Makes the view from the view state, makes the view's viewer and shows the view; then tells the derived pane.</summary>
    protected override async Task InitializeAsync()
    {
      await InitializeFromViewState();
      await InitializeAsyncCore();
      IsViewerPaneInitialized = View?.IsViewerCreated ?? false;
      await OnViewInitialized();
      UpdateDamlState();
    }

    /// <summary>Makes the view's viewer and shows the view in it.</summary>
    protected virtual async Task InitializeAsyncCore()
    {
      if (View == null)
        return;
      await View.Initialize();
      View.InitializeView();
    }

    /// <summary>Called once the view is shown.</summary>
    protected virtual Task OnViewInitialized() => Task.CompletedTask;

    /// <summary>Makes the pane's view from the stored state of the view (what a project stored for the pane).</summary>
    public virtual Task InitializeFromViewState() => Task.CompletedTask;

    /// <summary>The view's state as a project stores it.</summary>
    public override CIMView ViewState => _cimView;

    /// <summary>The message shown when what the pane shows cannot be opened (null: it opened).</summary>
    protected virtual string OpenErrorMessage => null;

    /// <summary>Called when what the pane shows has been loaded.</summary>
    protected internal virtual void OnModelLoaded() { }

    /// <summary>Sets the states of the application that the pane's content gives (conditions of its commands).</summary>
    protected virtual void UpdateDamlState() { }

    void IViewerPaneImpl.UpdateDamlState() => UpdateDamlState();

    /// <summary>What the pane shows could not be opened: the pane tells so (when it has a message for it) and closes.</summary>
    void IViewerPaneImpl.CloseOnError()
    {
      if (!string.IsNullOrEmpty(OpenErrorMessage))
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(OpenErrorMessage);
      Close();
    }

    /// <summary>Shuts the view's viewer down and lets go of the sliders.</summary>
    protected override async Task UninitializeAsync()
    {
      DisposeTimeSlider();
      DisposeRangeSlider();
      FloorFilterVM = null;
      if (View != null)
      {
        View.IsClosing = true;
        await View.UninitializeView();
      }
      IsViewerPaneInitialized = false;
    }

    protected override void OnClosed()
    {
      base.OnClosed();
    }

    #endregion

    #region Contents

    /// <summary>The view's table of contents.</summary>
    public virtual Contents Contents => View?.Contents;

    /// <summary>Whether the contents can be shown (the view is shown).</summary>
    public virtual bool ContentsReady => IsViewerPaneInitialized;

    /// <summary>The undo stack of what the pane's view shows (its map's, its layout's).</summary>
    public override OperationManager OperationManager => View?.GetOperationManager();

    #endregion

    #region Sliders over the view

    private TimeSliderViewModel _timeSliderVM;
    internal RangeSliderViewModel _rangeSliderVM;
    internal FloorFilterViewModel _floorFilterVM;

    /// <summary>The time slider shown over the view (null: none).</summary>
    internal TimeSliderViewModel TimeSliderVM
    {
      get => _timeSliderVM;
      set => SetProperty(ref _timeSliderVM, value);
    }

    /// <summary>The range slider shown over the view (null: none).</summary>
    internal RangeSliderViewModel RangeSliderVM
    {
      get => _rangeSliderVM;
      set => SetProperty(ref _rangeSliderVM, value);
    }

    /// <summary>The floor filter shown over the view (null: none).</summary>
    internal FloorFilterViewModel FloorFilterVM
    {
      get => _floorFilterVM;
      set => SetProperty(ref _floorFilterVM, value);
    }

    /// <summary>The time the view shows: the time slider's when it is shown, else the view's own.</summary>
    public TimeExtent GetActiveTime()
    {
      if (TimeSliderVM != null)
        return TimeSliderVM.CurrentTimeExtent;
      return (GetActiveView() as MapViewInternal)?.Controls.CurrentTimeExtent;
    }

    public virtual Task ShowTimeSlider(bool reinitialize = false) => Task.CompletedTask;

    public virtual Task ShowRangeSlider(bool reinitialize = false) => Task.CompletedTask;

    public virtual Task ShowFloorFilter(bool reinitialize = true) => Task.CompletedTask;

    public virtual Task ShowMapCredits() => Task.CompletedTask;

    public virtual void ShowNavigationControl(bool useDefault = false) { }

    public virtual void ShowCameraPropertiesControl() { }

    /// <summary>Lets go of the time slider.</summary>
    protected void DisposeTimeSlider()
    {
      TimeSliderVM?.Dispose();
      TimeSliderVM = null;
    }

    /// <summary>Lets go of the range slider.</summary>
    protected void DisposeRangeSlider()
    {
      RangeSliderVM?.Dispose();
      RangeSliderVM = null;
    }

    /// <summary>The visibility the pane's map shows its layers with while the pane is active (null: the layers' own).</summary>
    protected virtual Tuple<Map, Dictionary<Layer, bool>> ActivatedLayerVisibilityOverrides => null;

    protected virtual void OnLayerTimeDefinitionChanged(LayerTimeDefinitionChangedEventArgs args) { }

    protected virtual void OnLayerRangeDefinitionChanged(LayerRangeDefinitionChangedEventArgs args) { }

    protected virtual void OnLayerFloorDefinitionChanged(LayerFloorDefinitionChangedEventArgs args) { }

    #endregion

    #region Keys

    /// <summary>A key pressed while the pane is active.</summary>
    protected virtual void OnKeyDown(KeyEventArgs k) { }

    /// <summary>A command of a key shortcut of the pane.</summary>
    protected virtual void OnKeyCommand(string commandID) { }

    #endregion
  }
}
