using System;
using System.Globalization;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3DDataset;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  /// <summary>
  /// One file row of the LAS dataset files page, filled a column at a time (in LasFileStatsIndex order) from the
  /// engine's files table; its button opens the file's details page in the files page.
  /// </summary>
  internal class StatsFileItem
  {
    private readonly LasFilesViewModel _lasFilesVM;
    private readonly RelayCommand _showFileDetailsCmd;

    public StatsFileItem(LasFilesViewModel vm)
    {
      _lasFilesVM = vm;
      _showFileDetailsCmd = new RelayCommand(() => ShowFileDetails(), () => true, false, false);
    }

    public long FileIndex { get; set; }
    public string Name { get; set; }
    public string FullPath { get; set; }
    public float Version { get; set; }
    public long PointCount { get; set; }
    public double PointSpacing { get; set; }
    public double ZMin { get; set; }
    public double ZMax { get; set; }
    public bool IsSelected { get; set; }

    public ICommand ButtonClickedCmd => _showFileDetailsCmd;

    /// <summary>Sets the column at the index (a LasFileStatsIndex) from its text; other indexes are ignored, and text that does not parse gives the column's "unknown" value.</summary>
    public void SetPropsFromIndex(int index, string value)
    {
      switch ((LasFileStatsIndex)index)
      {
        case LasFileStatsIndex.FileIndex:
          FileIndex = long.TryParse(value, out long fileIndex) ? fileIndex : -1;
          break;
        case LasFileStatsIndex.Name:
          Name = value;
          break;
        case LasFileStatsIndex.FullPath:
          FullPath = value;
          break;
        case LasFileStatsIndex.Version:
          Version = float.TryParse(value, out float version) ? version : -1.0f;
          break;
        case LasFileStatsIndex.PointCount:
          PointCount = long.TryParse(value, NumberStyles.AllowThousands, null, out long count) ? count : -1;
          break;
        case LasFileStatsIndex.PointSpacing:
          PointSpacing = double.TryParse(value, out double spacing) ? spacing : -1.0;
          break;
        case LasFileStatsIndex.ZMin:
          ZMin = double.TryParse(value, out double zMin) ? zMin : double.MinValue;
          break;
        case LasFileStatsIndex.ZMax:
          ZMax = double.TryParse(value, out double zMax) ? zMax : double.MaxValue;
          break;
      }
    }

    /// <summary>Shows this file's details in the files page (only while the page shows its view).</summary>
    internal void ShowFileDetails()
    {
      if (_lasFilesVM == null || !_lasFilesVM.ShowView)
        return;

      _lasFilesVM.LasFilesViewType = LasFilesViewType.SingleFile;
      _lasFilesVM.ViewTitle = string.Format(LASPropertyPagesRes.StatisticsFor, Name);
      _lasFilesVM.FilesCollectionIndex = _lasFilesVM.FilesCollection.IndexOf(this);

      var vmFileDetails = new FileDetailsViewModel(FileIndex, _lasFilesVM.ProjectItem, _lasFilesVM);
      _lasFilesVM.PageContent = vmFileDetails;
      _ = vmFileDetails.InitializeAsync();
    }
  }
}
