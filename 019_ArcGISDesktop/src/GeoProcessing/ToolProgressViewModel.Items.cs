using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing;

/// <summary>The progress rows: one a tool run, each knowing the progress view it stands in.</summary>
internal partial class ToolProgressViewModel
{
  public ObservableCollection<ItemViewModel> Items { get; } = new ObservableCollection<ItemViewModel>();

  /// <summary>The rows of the runs, as the data engineering function pane reads them.</summary>
  internal ObservableCollection<ItemViewModel> running_list => Items;

  /// <summary>Whether the progress view shows any row.</summary>
  internal bool IsEnabled => Items.Count > 0;

  /// <summary>A run's row: its progress as the run's history record keeps it.</summary>
  internal sealed class ItemViewModel : PropertyChangedBase
  {
    internal readonly ToolProgressViewModel _host;

    internal ItemViewModel(ToolProgressViewModel host, progress_type progress)
    {
      _host = host;
      Progress = progress;
    }

    public progress_type Progress { get; }

    /// <summary>Whether the row still shows progress: its run is running or waiting.</summary>
    public bool ProgressOn => Progress.IsRunning || Progress.IsPending;
  }

  /// <summary>Takes away the rows of the runs that ended; those running or waiting stay.</summary>
  internal void clear()
  {
    foreach (var item in Items.Where(it => !it.Progress.IsRunning && !it.Progress.IsPending).ToList())
      Items.Remove(item);
  }
}
