/*
 * Holds one LAS file's statistics row for a property page and can open a detail view for that
 * file. Callers fill the properties one column at a time through SetPropsFromIndex, passing a
 * column position and its text, and text that fails to parse leaves a fallback value instead of
 * throwing. The item's command runs ShowFileDetails, which switches the shared view model to a
 * single-file view.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Analyst3DDataset;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  internal class StatsFileItem 
  {
    /// <summary>
    /// Shared view model that ShowFileDetails updates; when it is null the command does nothing.
    /// </summary>
    private LasFilesViewModel _lasFilesVM;
    private RelayCommand _showFileDetailsCmd;

    public StatsFileItem(LasFilesViewModel vm)
    {
      _lasFilesVM = vm;
      // The can-execute delegate always returns true, so the button stays enabled.
      _showFileDetailsCmd = new RelayCommand(() => ShowFileDetails(), () => true, false, false);
    }

    ~StatsFileItem()
    {
      _showFileDetailsCmd.Disconnect();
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

    /// <summary>
    /// Number of named members of LasFileStatsIndex, used as the upper bound for column positions.
    /// </summary>
    private static readonly int _propsCount = Enum.GetNames(typeof(LasFileStatsIndex)).Length;
    public void SetPropsFromIndex(int index, string value)
    {
      // Positions outside that range are ignored and no property changes.
      if (index < 0 || index >= _propsCount)
        return;

      var enumIndex = (LasFileStatsIndex)index;
      switch (enumIndex)
      {
          case LasFileStatsIndex.FileIndex:
              {
                  long val = -1;                  
                  // Unparsable text gives a FileIndex of -1.
                  if (!long.TryParse(value, out val))
                      val = -1;
                  FileIndex = val;
              }
              break;
          case LasFileStatsIndex.Name:
              Name = value;
              break;
          case LasFileStatsIndex.FullPath:
              FullPath = value;
              break;
          case LasFileStatsIndex.Version:
              {
                  float val = -1.0f;                  
                  float.TryParse(value, out val);
                  Version = val;
              }                            
              break;
          case LasFileStatsIndex.PointCount:
              {
                  long val = -1;                  
                  // Accepts the current culture's group separators, so with a comma separator
                  // "1,234" becomes 1234; this style allows no sign or surrounding spaces.
                  long.TryParse(value, NumberStyles.AllowThousands, null, out val);
                  PointCount = val;
              }
              break;
          case LasFileStatsIndex.PointSpacing:
              {
                  double val = -1.0;                  
                  double.TryParse(value, out val);
                  PointSpacing = val;
              }
              break;
          case LasFileStatsIndex.ZMin:
              {
                  double val = Double.MinValue;                  
                  // On failure ZMin becomes Double.MinValue and ZMax below becomes
                  // Double.MaxValue, so a missing bound sits at the far end of the range.
                  if (!double.TryParse(value, out val))
                      val = Double.MinValue;
                  ZMin = val;
              }
              break;
          case LasFileStatsIndex.ZMax:
              {
                  double val = Double.MaxValue;                  
                  if (!double.TryParse(value, out val))
                      val = Double.MaxValue;
                  ZMax = val;
              }
              break;
         
      }
    }

    internal void ShowFileDetails()
    {
      if (_lasFilesVM == null)
        return;

      if (!_lasFilesVM.ShowView)
        return;

      _lasFilesVM.LasFilesViewType = LasFilesViewType.SingleFile;
      _lasFilesVM.ViewTitle = String.Format(LocalResources.LASPropertyPagesRes.StatisticsFor,this.Name);

      //get the index of this file in the collection
      _lasFilesVM.FilesCollectionIndex = _lasFilesVM.FilesCollection.IndexOf(this);

      // The details are built from this file's FileIndex, so a -1 from a failed parse is passed on
      // unchanged.
      FileDetailsViewModel vmFileDetails = new FileDetailsViewModel(FileIndex, _lasFilesVM.ProjectItem, _lasFilesVM);
      _lasFilesVM.PageContent = vmFileDetails;
      // Initialization is started but not awaited, so this method may return before the details
      // finish loading.
      vmFileDetails.InitializeAsync(); 
    }
  }
}
