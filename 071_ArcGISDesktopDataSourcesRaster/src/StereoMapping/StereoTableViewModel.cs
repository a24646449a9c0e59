using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  /// <summary>
  /// The stereo table of a stereo mapping session: the engine's stereo pairs under the session's where clause and sort,
  /// and the pair the session shows.
  /// </summary>
  internal class StereoTableViewModel : PropertyChangedBase
  {
    /// <summary>A row of the table: a pair and its two images.</summary>
    internal sealed record StereoPair(int PairID, int Image1ID, int Image2ID);

    private readonly StereoMapperSession _session;
    private int _selectedIndex = -1;
    private StereoPair _currentPair;

    internal StereoTableViewModel(StereoMapperSession session)
    {
      _session = session;
    }

    public ObservableCollection<StereoPair> Pairs { get; } = new ObservableCollection<StereoPair>();

    public int SelectedIndex
    {
      get => _selectedIndex;
      set => SetProperty(ref _selectedIndex, value);
    }

    public StereoPair CurrentPair
    {
      get => _currentPair;
      private set => SetProperty(ref _currentPair, value);
    }

    /// <summary>Sorts the table by the field in the direction ("Ascending" or "Descending"), kept in the session's settings.</summary>
    public async Task UpdateSorted(string sortField, string sortDirection)
    {
      var settings = _session.Settings;
      settings.SortField = sortField;
      settings.SortDirection = sortDirection;

      var mapView = _session.MapView;
      var pairs = await QueuedTask.Run(() =>
      {
        DataSourcesRasterModule.StereoMappingService.QueryStereoTable(mapView.ProjectID, mapView.Map?.URI, settings.WhereClause, IntPtr.Zero,
          sortField, sortDirection, false, out int[] pairIDs, out int[] image1IDs, out int[] image2IDs);
        var list = new List<StereoPair>();
        for (int i = 0; i < (pairIDs?.Length ?? 0); i++)
          list.Add(new StereoPair(pairIDs[i], image1IDs[i], image2IDs[i]));
        return list;
      });

      Pairs.Clear();
      foreach (var pair in pairs)
        Pairs.Add(pair);
      SelectedIndex = CurrentPair == null ? -1 : pairs.FindIndex(p => p.PairID == CurrentPair.PairID);
    }

    /// <summary>Shows the selected pair in the session's view and makes it the session's current pair.</summary>
    public async Task OnAddAsync()
    {
      if (SelectedIndex < 0 || SelectedIndex >= Pairs.Count)
        return;

      var pair = Pairs[SelectedIndex];
      var mapView = _session.MapView;
      await QueuedTask.Run(() => DataSourcesRasterModule.StereoMappingService.ZoomToSelectedPair(mapView.ProjectID, mapView.Map?.URI, pair.PairID, _session.ViewerID));
      _session.Settings.CurrentPairIndex = SelectedIndex;
      CurrentPair = pair;
    }
  }
}
