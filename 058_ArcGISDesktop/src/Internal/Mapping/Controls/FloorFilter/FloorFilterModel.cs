/*
 * Declares the contract a floor-filter view uses to query sites, facilities and levels and to act
 * on the map, along with value types for those features and a WPF converter that places an extent
 * label. The two static helpers pick, from an already sorted sequence, the entry whose vertical
 * order is closest to zero. The converter returns either an alignment or a margin, depending on
 * the binding's target type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Microsoft.Win32;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.FloorFilter
{
  public interface IFloorFilterModel
  {
    Task<bool> CheckFloorFilterLayerChanged(MapMemberPropertiesChangedEventArgs args);

    Task<bool> RefreshFloorFilterLayers();

    Task<bool> SitesConfigured();

    Task<CIMFloorFilterSettings> LoadFloorFilterSettings();

    Task<List<SiteFacilityProps>> QuerySitesAsync();

    Task<List<SiteFacilityProps>> QueryFacilitiesAsync(string siteId);

    Task<List<LevelProps>> QueryLevelsAsync(string facilityId);

    Task<(List<string>, string)> QueryVerticalOrders(string siteId);

    Task UpdateFloorFilterSettings(CIMFloorFilterSettings cimFloorFilterSettings, ObservableCollection<LevelProps> levels);

    void ZoomToSite(long oid);

    void ZoomToFacility(long oid);

    void ZoomToIndoorsLayers();

    void FocusViewerPane();

    bool LayersContainsLevelsFacilitiesOrSites(List<Layer> layers);

    Task UpdateMapPropertiesOnLayerRemoved(List<Layer> removedLayers);

    bool MapIs2D();

    public static string ClosestToZero(IOrderedEnumerable<int> values)
    {
      // When the first value is positive, negatives score int.MaxValue, so the closest
      // non-negative value wins: descending {3, 1, -1} gives "1". Otherwise absolute distance
      // decides, and MinBy keeps the earliest tie: ascending {-1, 1} gives "-1". An empty sequence
      // gives an empty string.
      if (values.Count() > 0)
        if (values.First() > 0)
          return values.MinBy(x => x >= 0 ? Math.Abs(x) : int.MaxValue).ToString();
        else
          return values.MinBy(x => Math.Abs(x)).ToString();
      else
        return "";
    }

    public static LevelProps ClosestLevelPropsVOToZero(IOrderedEnumerable<LevelProps> values)
    {
      // Uses the same rule as ClosestToZero, applied to VerticalOrder, and returns null when the
      // sequence is empty.
      if (values.Count() > 0)
        if (values.First().VerticalOrder > 0)
          return values.MinBy(x => x.VerticalOrder >= 0 ? Math.Abs(x.VerticalOrder) : int.MaxValue);
        else
          return values.MinBy(x => Math.Abs(x.VerticalOrder));
      else
        return null;
    }
  }

  public class SiteFacilityProps
  {
    public int OID { get; set; }
    public string Id { get; set; }
    public string Name { get; set; }
    public string SiteID { get; set; }
    public string SiteName { get; set; }

    // Override the Equals method to compare values
    public override bool Equals(object obj)
    {
      if (obj is SiteFacilityProps other)
      {
        // SiteID and SiteName take no part in equality, so a facility listed under two sites with
        // the same OID, Id and Name compares equal.
        return OID == other.OID && Id == other.Id && Name == other.Name;
      }
      return false;
    }

    // Override GetHashCode to maintain hash consistency
    public override int GetHashCode()
    {
      // Hashes exactly the three fields that Equals compares, so equal instances share a hash.
      return HashCode.Combine(OID.GetHashCode(), Id.GetHashCode(), Name.GetHashCode());
    }

    // Optional: Override ToString for user-friendly display in ComboBox
    public override string ToString()
    {
      return Name;
    }
  }

  public class LevelProps : SiteFacilityProps
  {
    public string ShortName { get; set; }
    public int LevelNumber { get; set; }

    public int VerticalOrder { get; set; }

    // Override the Equals method to compare values
    public override bool Equals(object obj)
    {
      if (obj is LevelProps other)
      {
        // Extends the base comparison with the three level-specific fields.
        return OID == other.OID && Id == other.Id && Name == other.Name && ShortName == other.ShortName && LevelNumber == other.LevelNumber && VerticalOrder == other.VerticalOrder;
      }
      return false;
    }

    // Override GetHashCode to maintain hash consistency
    public override int GetHashCode()
    {
      return HashCode.Combine(OID.GetHashCode(), Id.GetHashCode(), Name.GetHashCode(), ShortName.GetHashCode(), LevelNumber.GetHashCode(), VerticalOrder.GetHashCode());
    }
  }

  internal class ExtentLabelPositionConverter : IMultiValueConverter
  {
    /// <summary>
    /// values[0] is the label width and values[1] the available width; any entry that is not a
    /// double counts as 0.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      double width = 0;
      if (values[0] != null && values[0] is double)
      {
        width = (double)values[0];
      }

      double totalWidth = 0;
      if (values[1] != null && values[1] is double)
      {
        // Keeps a 10-unit allowance, so a width of 120 against 100 overflows, because 120 > 90.
        totalWidth = (double)values[1] - 10;
      }

      if (width > totalWidth)
      {
        if (targetType == typeof(HorizontalAlignment))
        {
          return HorizontalAlignment.Right;
        }
        else
        {
          // An overflowing label is pulled 200 units to the left and kept 5 units from the right
          // edge.
          return new Thickness(-200, 0, 5, 0);
        }
      }
      else
      {
        if (targetType == typeof(HorizontalAlignment))
        {
          return HorizontalAlignment.Center;
        }
        else
        {
          // Negative margins of half the width on each side let the label extend past its slot
          // equally both ways. A width of 60 gives (-30, 0, -30, 0).
          return new Thickness(width * -0.5, 0, width * -0.5, 0);
        }
      }
    }
    /// <summary>
    /// Only one-way binding is handled, and this returns null.
    /// </summary>
    public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return null;
    }
  }
}
