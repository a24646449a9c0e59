using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.ItemIndex
{
  /// <summary>
  /// An item of the catalog's item index (a file, a geodatabase dataset, a portal item, a
  /// project item...), as the native item index hands it across: text fields (BSTR, "true" and
  /// "false" for flags; extra properties as '|'-separated names and values) and the extent and
  /// scale range as numbers.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public partial struct ItemInfoValue
  {
    [MarshalAs(UnmanagedType.BStr)] public string accessConstraints;
    [MarshalAs(UnmanagedType.BStr)] public string browseDialogOnly;
    [MarshalAs(UnmanagedType.BStr)] public string catalogPath;
    [MarshalAs(UnmanagedType.BStr)] public string credits;
    [MarshalAs(UnmanagedType.BStr)] public string culture;
    [MarshalAs(UnmanagedType.BStr)] public string description;
    [MarshalAs(UnmanagedType.BStr)] public string guid;
    [MarshalAs(UnmanagedType.BStr)] public string isContainer;
    [MarshalAs(UnmanagedType.BStr)] public string lastModifiedTime;
    public double maxScale;
    public double minScale;
    [MarshalAs(UnmanagedType.BStr)] public string name;
    [MarshalAs(UnmanagedType.BStr)] public string physicalPath;
    [MarshalAs(UnmanagedType.BStr)] public string propertyNames;
    [MarshalAs(UnmanagedType.BStr)] public string propertyValues;
    [MarshalAs(UnmanagedType.BStr)] public string snippet;
    [MarshalAs(UnmanagedType.BStr)] public string spatialReference;
    [MarshalAs(UnmanagedType.BStr)] public string tags;
    [MarshalAs(UnmanagedType.BStr)] public string thumbnailPath;
    [MarshalAs(UnmanagedType.BStr)] public string title;
    [MarshalAs(UnmanagedType.BStr)] public string type;
    [MarshalAs(UnmanagedType.BStr)] public string typeID;
    [MarshalAs(UnmanagedType.BStr)] public string typeInfo;
    [MarshalAs(UnmanagedType.BStr)] public string typeKeywords;
    [MarshalAs(UnmanagedType.BStr)] public string url;
    [MarshalAs(UnmanagedType.BStr)] public string workspaceFactoryID;
    [MarshalAs(UnmanagedType.BStr)] public string creationTime;
    [MarshalAs(UnmanagedType.BStr)] public string portalUrl;
    public double xMax;
    public double xMin;
    public double yMax;
    public double yMin;

    /// <summary>Empties the record: every text empty, the scales and extent zero.</summary>
    public void Reset()
    {
      this = default;
      foreach (var field in typeof(ItemInfoValue).GetFields())
        if (field.FieldType == typeof(string))
          field.SetValueDirect(__makeref(this), string.Empty);
    }
  }

  /// <summary>A batch of items that a search of the item index found, for the search of the token.</summary>
  public sealed class SearchResult : IEnumerable<ItemInfoValue>
  {
    public SearchResult(string token, IEnumerable<ItemInfoValue> items)
    {
      Token = token;
      Items = new List<ItemInfoValue>(items ?? new ItemInfoValue[0]);
    }

    /// <summary>The token of the search (its caller's ID).</summary>
    public string Token { get; }

    public IReadOnlyList<ItemInfoValue> Items { get; }

    /// <summary>Where the following page of the search begins.</summary>
    public int NextStart { get; init; }

    /// <summary>How many items the search matches in all, not only in this batch.</summary>
    public int TotalCount { get; init; }

    public IEnumerator<ItemInfoValue> GetEnumerator() => Items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>Receives a search's results, batch by batch.</summary>
  public delegate void SearchResultCallback(SearchResult result);

  /// <summary>How a search's extent filter meets the items' extents.</summary>
  public enum QuerySpatialOperation
  {
    kNone,
    kIntersect,
  }

  /// <summary>The replica properties of a distributed geodatabase.</summary>
  public struct EdGDBDesProps
  {
    /// <summary>How a replica's edits flow.</summary>
    public enum DesignType
    {
      CheckInCheckOut,
      LeftToRightOneWay,
      RightToLeftOneWay,
      BothToReplica,
      TwoWay,
    }
  }

  /// <summary>The requests of the catalog's item index.</summary>
  public enum CatalogItemIndexRequestEnum
  {
  }
}
