using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Events;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
  internal sealed partial class TimelineMapPaneViewModel
  {
    private bool _selectToolEnabled = true;
    private bool _panToolEnabled;
    private bool _zoomToolEnabled;
    private TimelineMouseMode _mouseMode = TimelineMouseMode.Select;
    private RelayCommand _setToolTimelineCommand;
    private Cursor _currentCursor;

    public bool SelectToolEnabled { get => _selectToolEnabled; set => SetProperty(ref _selectToolEnabled, value); }

    public bool PanToolEnabled { get => _panToolEnabled; set => SetProperty(ref _panToolEnabled, value); }

    public bool ZoomToolEnabled { get => _zoomToolEnabled; set => SetProperty(ref _zoomToolEnabled, value); }

    /// <summary>What a drag in the timeline does (the timeline border follows it on each tool change).</summary>
    public TimelineMouseMode MouseMode { get => _mouseMode; set => SetProperty(ref _mouseMode, value); }

    /// <summary>The cursor the timeline shows, as its mouse behaviors set it during a drag.</summary>
    public Cursor CurrentCursor { get => _currentCursor; set => SetProperty(ref _currentCursor, value); }

    /// <summary>Sets the pane's tool by name ("Pan", "Zoom"; any other name is the select tool), as the ribbon's tool buttons pass it.</summary>
    public RelayCommand SetToolTimelineCommand => _setToolTimelineCommand ??= new RelayCommand(OnSetToolTimelineCommand, () => TimelineMapping != null);

    private void OnSetToolTimelineCommand(object param)
    {
      SelectToolEnabled = false;
      PanToolEnabled = false;
      ZoomToolEnabled = false;
      switch (param?.ToString())
      {
        case "Pan":
          PanToolEnabled = true;
          MouseMode = TimelineMouseMode.Pan;
          break;
        case "Zoom":
          ZoomToolEnabled = true;
          MouseMode = TimelineMouseMode.Zoom;
          break;
        default:
          SelectToolEnabled = true;
          MouseMode = TimelineMouseMode.Select;
          break;
      }
      TimelineToolChangedEvent.Publish(new TimelineToolChangedEventArgs(this));
    }
  }
}
