/*
 * A WPF control's code-behind recalculates statistics for the dataset held by its view model each
 * time the page becomes visible, but only while the application state reports a selected LAS
 * dataset and a helper says that dataset is dirty. The row classes below hold display strings for
 * grid rows. Each fills one property from a column index whose meaning comes from a matching index
 * enum. The general details item carries a child collection of name/value pairs and handles
 * expansion by scrolling its grid row into view.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Analyst3DDataset;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  internal partial class DatasetStatisticsView : UserControl
  {
    public DatasetStatisticsView()
    {
      this.InitializeComponent();

      // The handler runs on every change of IsVisible, hiding as well as showing, so it filters
      // the direction itself.
      IsVisibleChanged += OnPageVisibilityChanged;
    }

    internal async void OnPageVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // NewValue is the new IsVisible value; false means the page was just hidden, so nothing is
      // recalculated.
      if (!(bool)e.NewValue)
        return;

      // Without this state flag, no dataset query or recalculation happens, even when the page is
      // shown.
      if (!FrameworkApplication.State.Contains("esri_project_lasDatasetSelected"))
        return;

      // The && short-circuits, so the dirty query runs only when DataContext is a
      // DatasetStatisticsViewModel.
      if (DataContext is DatasetStatisticsViewModel vm && await Analyst3DDatasetHelper.QueryDatasetDirtyAsync(vm.DatasetInterop))
      {
        await vm.CalculateProperties();
        // This runs only after CalculateProperties has finished, so the page is marked modified
        // only once the recalculation completes.
        vm.SetIsModified(true);
      }
    }
  }

  public class StatsReturnItem
  {
    /// <summary>
    /// The count of names in LasReturnStatsIndex sets the valid index range, 0 to count minus one;
    /// with five names, index 5 is ignored.
    /// </summary>
    private static readonly int _propsCount
      = System.Enum.GetNames(typeof(LasReturnStatsIndex)).Length;

    public string Return { get; set; }
    public string PointCount { get; set; }
    public string Percentage { get; set; }
    public string ZMin { get; set; }
    public string ZMax { get; set; }

    public void SetPropsFromIndex(int index, string value)
    {
      // A negative or too-large index leaves the item unchanged instead of throwing.
      if (0 > index
          || _propsCount <= index)
        return;

      switch ((LasReturnStatsIndex)index)
      {
        case LasReturnStatsIndex.Return:
          Return = value;
          break;
        case LasReturnStatsIndex.PointCount:
          PointCount = value;
          break;
        case LasReturnStatsIndex.Percentage:
          Percentage = value;
          break;
        case LasReturnStatsIndex.ZMin:
          ZMin = value;
          break;
        case LasReturnStatsIndex.ZMax:
          ZMax = value;
          break;
      }
    }
  }

  public class StatsClassCodeItem
  {
    /// <summary>
    /// This is the same bound as the return item, but taken from LasClassCodeStatsIndex, so it
    /// follows that enum's name count.
    /// </summary>
    private static readonly int _propsCount
      = System.Enum.GetNames(typeof(LasClassCodeStatsIndex)).Length;

    public string Classification { get; set; }
    public string PointCount { get; set; }
    public string Percentage { get; set; }
    public string ZMin { get; set; }
    public string ZMax { get; set; }
    public string MinIntensity { get; set; }
    public string MaxIntensity { get; set; }
    public string SyntheticPointCount { get; set; }

    public void SetPropsFromIndex(int index, string value)
    {
      if (0 > index
          || _propsCount <= index)
        return;

      // An index in range whose enum value matches no case also changes nothing.
      switch ((LasClassCodeStatsIndex)index)
      {
        case LasClassCodeStatsIndex.Classification:
          Classification = value;
          break;
        case LasClassCodeStatsIndex.PointCount:
          PointCount = value;
          break;
        case LasClassCodeStatsIndex.Percentage:
          Percentage = value;
          break;
        case LasClassCodeStatsIndex.ZMin:
          ZMin = value;
          break;
        case LasClassCodeStatsIndex.ZMax:
          ZMax = value;
          break;
        case LasClassCodeStatsIndex.MinIntensity:
          MinIntensity = value;
          break;
        case LasClassCodeStatsIndex.MaxIntensity:
          MaxIntensity = value;
          break;
        case LasClassCodeStatsIndex.SyntheticPointCount:
          SyntheticPointCount = value;
          break;
      }
    }
  }

  public class StatsAttributeItem
  {
    /// <summary>
    /// The bound comes from the name count of LasAttributeStatsIndex.
    /// </summary>
    private static readonly int _propsCount
      = System.Enum.GetNames(typeof(LasAttributeStatsIndex)).Length;

    public string Name { get; set; }
    public string Min { get; set; }
    public string Max { get; set; }

    public void SetPropsFromIndex(int index, string value)
    {
      if (0 > index
          || _propsCount <= index)
        return;

      switch ((LasAttributeStatsIndex)index)
      {
        case LasAttributeStatsIndex.Name:
          Name = value;
          break;
        case LasAttributeStatsIndex.Min:
          Min = value;
          break;
        case LasAttributeStatsIndex.Max:
          Max = value;
          break;
      }
    }
  }

  public class StatsClassFlagItem
  {
    /// <summary>
    /// The bound comes from the name count of LasClassFlagStatsIndex.
    /// </summary>
    private static readonly int _propsCount
      = System.Enum.GetNames(typeof(LasClassFlagStatsIndex)).Length;

    public string Name { get; set; }
    public string PointCount { get; set; }
    public string Percentage { get; set; }

    public void SetPropsFromIndex(int index, string value)
    {
      if (0 > index
          || _propsCount <= index)
        return;

      switch ((LasClassFlagStatsIndex)index)
      {
        case LasClassFlagStatsIndex.Name:
          Name = value;
          break;
        case LasClassFlagStatsIndex.PointCount:
          PointCount = value;
          break;
        case LasClassFlagStatsIndex.Percentage:
          Percentage = value;
          break;
      }
    }
  }
  internal class FileDetailsGeneralItem
  {
    /// <summary>
    /// This collection is created once and has no setter, so callers add and remove children rather
    /// than replace it.
    /// </summary>
    public ObservableCollection<FileDetailsGeneralExpandedItem> ExpandedCollection { get; } = new ObservableCollection<FileDetailsGeneralExpandedItem>();

    public FileDetailsGeneralItem(string name, string value)
    {
      // Always hidden
      ShowExpander = false;

      Name = name;
      Value = value;
    }

    public bool ShowExpander { get; set; }
    public string Name { get; }
    public string Value { get; set; }

    /// <summary>
    /// The handler walks up from the Expander with GetAncestor to its DataGridRow and brings that
    /// row into view; any other sender, or a row not found, does nothing.
    /// </summary>
    public void OnExpanded(object sender, RoutedEventArgs e)
    {
      if (sender is Expander expander
          && expander.GetAncestor<DataGridRow>() is DataGridRow container)
        container.BringIntoView();
    }
  }

  internal class FileDetailsGeneralExpandedItem
  {
    /// <summary>
    /// Both values are stored as given, with no checks, for display as one child line of an
    /// expanded general item.
    /// </summary>
    public FileDetailsGeneralExpandedItem(string expandedName, string expandedValue)
    {
      ExpandedName = expandedName;
      ExpandedValue = expandedValue;
    }

    public string ExpandedName { get; set; }
    public string ExpandedValue { get; set; }
  }
}
