using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// Base for the spatial, bookmark and thematic page series of a layout. Page IDs, names, numbers
  /// and groups are parallel arrays indexed alike, so index i in each one describes the same page.
  /// </summary>
  public abstract class MapSeries
  {
    /// <summary>
    /// Creates an instance of a spatial map series.
    /// </summary>
    /// <param name="layout">The layout containing the map series.</param>
    /// <param name="mapFrame">The map frame to which the map series is to be attached.
    /// This is an optional parameter. If it is not specified, then the default map frame will be used.</param>
    /// <param name="indexLayer">The basic feature layer containing the index map series.
    /// This is an optional parameter. If it is not specified, then the first index layer found will be used.</param>
    /// <param name="nameField">Field in the index layer used for the map series page names. You can pass in either the field name or alias.
    /// This is an optional parameter. If it is not specified, then the first text field found will be used.</param>
    public static SpatialMapSeries CreateSpatialMapSeries(Layout layout, MapFrame mapFrame = null, BasicFeatureLayer indexLayer = null, string nameField = null)
    {
      LayoutUtil.EnsureCIMThread();
      // Returns null when no series can be built, for example when no map frame or index layer is
      // found, since Create maps a null definition to null.
      return Create(layout, CreateSpatialSeries(layout, mapFrame, indexLayer?.URI, nameField)) as SpatialMapSeries;
    }

    /// <summary>
    /// Creates an instance of a bookmark map series.
    /// </summary>
    /// <param name="layout">The layout containing the map series.</param>
    /// <param name="mapFrame">The map frame to which the map series is to be attached.
    /// This is an optional parameter. If it is not specified, then the default map frame will be used.</param>
    public static BookmarkMapSeries CreateBookmarkMapSeries(Layout layout, MapFrame mapFrame)
    {
      LayoutUtil.EnsureCIMThread();
      return Create(layout, CreateBookmarkSeries(layout, mapFrame)) as BookmarkMapSeries;
    }

    /// <summary>
    /// Creates an instance of a thematic map series.
    /// </summary>
    /// <param name="layout">The layout containing the map series.</param>
    /// <param name="mapFrame">The map frame to which the map series is to be attached.
    /// This is an optional parameter. If it is not specified, then the default map frame will be used.</param>
    public static ThematicMapSeries CreateThematicMapSeries(Layout layout, MapFrame mapFrame)
    {
      LayoutUtil.EnsureCIMThread();
      return Create(layout, CreateThematicSeries(layout, mapFrame)) as ThematicMapSeries;
    }

    /// <summary>
    /// Any failure reading the property from the CIM definition yields defaultVal instead of an
    /// exception, so a missing definition reads as the default.
    /// </summary>
    internal T GetValue<T>(string propertyName, T defaultVal)
    {
      T result = defaultVal;
      try
      {
        result = LayoutUtil.GetValue<T>(CIMMapSeries, propertyName);
      }
      catch (Exception)
      {
        result = defaultVal;
      }
      return result;
    }

    /// <summary>
    /// Writes the property into the CIM definition, then pushes the whole series back to the layout
    /// through a delayed invoker with a 100 ms delay. Failures are swallowed, so a bad property
    /// name leaves the series unchanged without notice.
    /// </summary>
    internal void SetValue<T>(string propertyName, T value)
    {
      LayoutUtil.EnsureCIMThread();
      try
      {
        LayoutUtil.SetValue<T>(CIMMapSeries, propertyName, value);
        this._invoker.InvokeTask(() => QueuedTask.Run(() => { Layout?.SetMapSeries(this); }));
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Indicates whether the map series is enabled.
    /// </summary>
    public bool Enabled
    {
      get { return GetValue<bool>(nameof(Enabled), false); }
      set { SetValue<bool>(nameof(Enabled), value); }
    }

    /// <summary>
    /// Gets/Sets the map frame associated to the map series.
    /// </summary>
    public MapFrame MapFrame
    {
      get
      {
        if (Layout == null)
          return null;
        // The CIM property is MapFrameName, and the Replace turns "MapFrame" into that name.
        var mapFrameName = GetValue<string>(nameof(MapFrame).Replace("MapFrame", "MapFrameName"), null);
        if (string.IsNullOrEmpty(mapFrameName))
          return null;
        // The frame is looked up by name on every read, so renaming or removing the element makes
        // this return null.
        return Layout.FindElement(mapFrameName) as MapFrame;
      }
      set
      {
        SetValue<string>(nameof(MapFrame).Replace("MapFrame", "MapFrameName"), value?.Name);
      }
    }

    /// <summary>
    /// Gets/Sets the starting page number.
    /// </summary>
    public int StartingPageNumber
    {
      get { return GetValue<int>(nameof(StartingPageNumber), 1); }
      set { SetValue<int>(nameof(StartingPageNumber), value); }
    }

    /// <summary>
    /// Returns 0 when there is no definition. New spatial series start at -1, which the previous
    /// and next page getters treat as no current page.
    /// </summary>
    internal long CurrentPageID
    {
      get
      {
        if (CIMMapSeries == null)
          return 0;
        return CIMMapSeries.CurrentPageID;
      }
      set
      {
        if (CIMMapSeries != null)
          CIMMapSeries.CurrentPageID = value;
      }
    }

    /// <summary>
    /// Gets the underlying CIM definition.
    /// </summary>
    /// <returns>The underlying CIM definition.</returns>
    public CIMMapSeries GetDefinition()
    {
      return CIMMapSeries;
    }

    /// <summary>
    /// Sets the underlying CIM definition.
    /// </summary>
    /// <param name="cimMapSeries">The CIM definition to use.</param>
    public void SetDefinition(CIMMapSeries cimMapSeries)
    {
      LayoutUtil.EnsureCIMThread();
      // Passes the definition to the layout rather than storing it here, so this instance's
      // CIMMapSeries is not replaced by this call.
      Layout?.SetMapSeriesInternal(cimMapSeries, true);
    }

    /// <summary>
    /// Gets the total number of pages in the map series.
    /// </summary>
    public int PageCount
    {
      get
      {
        // A missing or empty ID array both count as zero pages.
        if (PageIDs?.Any() != true)
          return 0;
        return PageIDs.Count();
      }
    }

    /// <summary>
    /// Finds the page number for a specified page name in a map series.
    /// </summary>
    /// <param name="pageName">Name of the page to find.</param>
    /// <returns>The page number for the specified name or null if not found.</returns>
    public string FindPageNumber(string pageName)
    {
      // A name that is not found gives a null ID, and a null ID gives a null number.
      return PageIDToNumber(PageNameToID(pageName));
    }

    /// <summary>
    /// Gets the name of the page currently being displayed.
    /// </summary>
    public string CurrentPageName
    {
      get { return PageIDToName(CurrentPageID); }
    }

    /// <summary>
    /// Gets the page number of the page currently being displayed.
    /// </summary>
    public string CurrentPageNumber
    {
      get { return PageIDToNumber(CurrentPageID); }
    }

    /// <summary>
    /// Goes to a specific page in the map series.
    /// </summary>
    /// <param name="pageNumber">Number of the page to display.</param>
    public void SetCurrentPageNumber(string pageNumber)
    {
      LayoutUtil.EnsureCIMThread();
      try
      {
        // An unknown, null or empty page number gives no ID, and then the current page stays as it
        // is.
        long? pageID = PageNumberToID(pageNumber);
        if (pageID != null)
          Layout?.ShowMapSeriesPage(pageID.Value);
      }
      catch (Exception)
      { }
    }

    /// <summary>
    /// Gets the first page number in the map series.
    /// </summary>
    public string FirstPageNumber
    {
      get { return PageIDToNumber(PageIDs?.FirstOrDefault()); }
    }

    /// <summary>
    /// Gets the previous page number in the map series.
    /// </summary>
    public string PreviousPageNumber
    {
      get
      {
        // CurrentPageID below zero means no page is shown yet, as with the -1 a new spatial series
        // starts with.
        if (PageIDs == null || CurrentPageID < 0)
          return null;
        // If the current ID is not in the array, IndexOf returns -1 and no page number is given.
        int index = Array.IndexOf(PageIDs, CurrentPageID);
        if (index < 0)
          return null;
        // Stays on the first page rather than wrapping. With index 0 it returns the first page's
        // number again.
        if (0 < index)
          index--;
        return PageIDToNumber(PageIDs[index]);
      }
    }

    /// <summary>
    /// Gets the next page number in the map series.
    /// </summary>
    public string NextPageNumber
    {
      get
      {
        if (PageIDs == null || CurrentPageID < 0)
          return null;
        int index = Array.IndexOf(PageIDs, CurrentPageID);
        // Stays on the last page rather than wrapping. With 5 pages and index 4 it returns page
        // 4's number again.
        if (index < PageIDs.Length - 1)
          index++;
        if (index < 0)
          return null;
        return PageIDToNumber(PageIDs[index]);
      }
    }

    /// <summary>
    /// Gets the last page number in the map series.
    /// </summary>
    public string LastPageNumber
    {
      get { return PageIDToNumber(PageIDs?.LastOrDefault()); }
    }

    #region Private members

    private long[] _pageIDs;
    private string[] _uniquePageGroups;
    private ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker _invoker = new ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker(100);

    #endregion

    #region Constructor & Destructor

    internal MapSeries()
    {
    }

    /// <summary>
    /// The finalizer drops the layout reference.
    /// </summary>
    ~MapSeries()
    {
      Layout = null;
    }

    #endregion

    internal CIMMapSeries CIMMapSeries { get; set; }

    private Layout Layout { get; set; }

    internal long[] PageIDs
    {
      get { return _pageIDs; }
      set { _pageIDs = value; }
    }

    internal string[] PageNames { get; set; }

    internal string[] PageNumbers { get; set; }

    internal string[] PageGroups { get; set; }

    internal string[] UniquePageGroups
    {
      get
      {
        // Built once from PageGroups as distinct values in sorted order, then cached. Assigning
        // new PageGroups does not reset the cache; set this property to null to rebuild it.
        if (_uniquePageGroups == null && PageGroups != null)
        {
          var sorted = PageGroups.Distinct().ToList();
          sorted.Sort();
          _uniquePageGroups = sorted.ToArray();
        }
        return _uniquePageGroups;
      }
      set { _uniquePageGroups = value; }
    }

    #region Methods

    /// <summary>
    /// Relies on PageNumbers being at least as long as the ID array. A duplicate ID resolves to its
    /// first match.
    /// </summary>
    internal string PageIDToNumber(long? pageID)
    {
      if (_pageIDs != null && pageID != null)
      {
        for (long i = 0; i < _pageIDs.Count(); i++)
        {
          if (_pageIDs[i] == pageID)
            return PageNumbers[i];
        }
      }
      return null;
    }

    internal string PageIDToName(long? pageID)
    {
      if (_pageIDs != null && pageID != null)
      {
        for (int i = 0; i < _pageIDs.Count(); i++)
        {
          if (_pageIDs[i] == pageID)
            return PageNames[i];
        }
      }
      return null;
    }

    internal long? PageNumberToID(string pageNumber)
    {
      if (_pageIDs == null)
        return null;
      if (string.IsNullOrEmpty(pageNumber))
        return null;
      for (int i = 0; i < _pageIDs.Count(); i++)
      {
        // Matching is exact and case-sensitive ordinal string equality. With duplicate numbers,
        // the first page wins.
        if (PageNumbers[i] == pageNumber)
          return _pageIDs[i];
      }
      return null;
    }

    internal int? PageNumberToIndex(string pageNumber)
    {
      if (_pageIDs == null)
        return null;
      if (string.IsNullOrEmpty(pageNumber))
        return null;
      for (int i = 0; i < _pageIDs.Count(); i++)
      {
        if (PageNumbers[i] == pageNumber)
          return i;
      }
      return null;
    }

    internal long? PageNameToID(string pageName)
    {
      if (_pageIDs == null)
        return null;
      if (string.IsNullOrEmpty(pageName))
        return null;
      for (int i = 0; i < _pageIDs.Count(); i++)
      {
        // Matching is exact and case-sensitive. With duplicate names, the first page wins.
        if (PageNames[i] == pageName)
          return _pageIDs[i];
      }
      return null;
    }

    internal static string GetTooltip(MapSeriesType type, bool isEnabled)
    {
      switch (type)
      {
        case MapSeriesType.NoneSeries:
          return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.AddNoneMapSeriesTip;
        case MapSeriesType.SpatialSeries:
          if (!isEnabled)
            return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DisabledSpatialMapSeriesTip;
          return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.AddSpatialMapSeriesTip;
        case MapSeriesType.BookmarkSeries:
          if (!isEnabled)
            return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DisabledBookmarkMapSeriesTip;
          return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.AddBookmarkMapSeriesTip;
        case MapSeriesType.ThematicSeries:
          if (!isEnabled)
            return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DisabledThematicMapSeriesTip;
          return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.AddThematicMapSeriesTip;
        default:
          return null;
      }
    }

    /// <summary>
    /// Must run on the CIM thread, because the interop check throws otherwise. The None type is
    /// always available. Other types need a usable map frame.
    /// </summary>
    internal static bool IsEnabled(MapSeriesType type, MapFrame mapFrame = null)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (type == MapSeriesType.NoneSeries)
        return true;
      if (mapFrame == null)
        mapFrame = FindDefaultMapFrame(type);
      if (mapFrame == null)
        return false;
      switch (type)
      {
        case MapSeriesType.SpatialSeries:
          return SpatialMapSeries.IsEnabled(mapFrame);
        case MapSeriesType.BookmarkSeries:
          return BookmarkMapSeries.IsEnabled(mapFrame);
        case MapSeriesType.ThematicSeries:
          return ThematicMapSeries.IsEnabled(mapFrame);
        default:
          return true;
      }
    }

    /// <summary>
    /// Returns null when the layout, a suitable map frame, or a basic feature index layer in that
    /// frame cannot be found.
    /// </summary>
    internal static CIMSpatialMapSeries CreateSpatialSeries(Layout layout, MapFrame mapFrame = null, string indexLayerUri = null, string nameField = null)
    {
      LayoutUtil.EnsureCIMThread();
      if (layout == null)
        return null;
      if (mapFrame == null)
        mapFrame = FindDefaultMapFrame(MapSeriesType.SpatialSeries);
      if (mapFrame == null)
        return null;
      if (string.IsNullOrEmpty(indexLayerUri))
        indexLayerUri = SpatialMapSeries.FindDefaultIndexLayer(mapFrame);
      var indexLayer = string.IsNullOrEmpty(indexLayerUri) ? null : mapFrame.FindLayer(indexLayerUri) as BasicFeatureLayer;
      if (indexLayer == null)
        return null;

      // Blocks on the asynchronous field lookup by reading Result.
      var fieldDescriptions = ((IInternalMapMember)indexLayer).GetFieldDescriptions().Result;

      string nameFieldString = null;
      if (!string.IsNullOrEmpty(nameField))
      {
        // The caller may give either the field name or its alias, but the stored value is always
        // the real field name.
        var field = fieldDescriptions?.Where(fd => fd.Name == nameField || fd.Alias == nameField)?.FirstOrDefault();
        if (field != null)
          nameFieldString = field.Name;
      }
      // An unmatched or missing name falls back to the default text field, looked up with the
      // final argument set to true, unlike the optional fields below.
      if (string.IsNullOrEmpty(nameFieldString))
        nameFieldString = SpatialMapSeries.FindDefaultField(fieldDescriptions, SpatialMapSeries.NameFieldTypes, SpatialMapSeries.NameFieldHints, true);

      // The sort field defaults to the name field, ascending. A CurrentPageID of -1 marks that no
      // page has been shown yet.
      return new CIMSpatialMapSeries()
      {
        CurrentPageID = -1,
        Enabled = true,
        MapFrameName = mapFrame.Name,
        IndexLayerURI = indexLayerUri,
        NameField = nameFieldString,
        SortField = nameFieldString,
        SortAscending = true,
        NumberField = SpatialMapSeries.FindDefaultField(fieldDescriptions, SpatialMapSeries.NumberFieldTypes, SpatialMapSeries.NumberFieldHints, false),
        StartingPageNumber = 1,
        CategoryField = SpatialMapSeries.FindDefaultField(fieldDescriptions, SpatialMapSeries.CategoryFieldTypes, SpatialMapSeries.CategoryFieldHints, false),
        RotationField = SpatialMapSeries.FindDefaultField(fieldDescriptions, SpatialMapSeries.RotationFieldTypes, SpatialMapSeries.RotationFieldHints, false),
        ScaleField = SpatialMapSeries.FindDefaultField(fieldDescriptions, SpatialMapSeries.ScaleFieldTypes, SpatialMapSeries.ScaleFieldHints, false),
        SpatialReferenceField = SpatialMapSeries.FindDefaultField(fieldDescriptions, SpatialMapSeries.SpatialReferenceFieldTypes, SpatialMapSeries.SpatialReferenceFieldHints, false),
        ScaleRounding = 1000,
        Margin = 10,
        MarginType = default(ArcGIS.Core.Geometry.UnitType)
      };
    }

    internal static CIMBookmarkMapSeries CreateBookmarkSeries(Layout layout, MapFrame mapFrame = null)
    {
      LayoutUtil.EnsureCIMThread();
      if (layout == null)
        return null;
      if (mapFrame == null)
        mapFrame = FindDefaultMapFrame(MapSeriesType.BookmarkSeries);
      if (mapFrame == null)
        return null;
      // Builds one page for each default bookmark, in the order they are returned. If there are no
      // bookmarks, the series has an empty page array.
      var pages = new List<CIMBookmarkMapSeriesPage>();
      {
        var bookmarks = BookmarkMapSeries.FindDefaultBookmarks(mapFrame);
        if (bookmarks != null && bookmarks.Any())
        {
          foreach (var bookmark in bookmarks)
            pages.Add(new CIMBookmarkMapSeriesPage { BookmarkName = bookmark.BookmarkName, Category = bookmark.Category, MapURI = bookmark.MapURI });
        }
      }
      return new CIMBookmarkMapSeries()
      {
        Enabled = true,
        MapFrameName = mapFrame.Name,
        CurrentPageID = 0,
        StartingPageNumber = 1,
        Pages = pages.ToArray()
      };
    }

    /// <summary>
    /// Definitions for the temporal map series are internal.
    /// </summary>
    private static ArcGIS.Core.Internal.CIM.CIMTemporalMapSeries CreateTemporalSeries(Layout layout, MapFrame mapFrame = null)
    {
      LayoutUtil.EnsureCIMThread();
      if (layout == null)
        return null;
      if (mapFrame == null)
        return null;
      return new ArcGIS.Core.Internal.CIM.CIMTemporalMapSeries()
      {
        Enabled = true,
        MapFrameName = mapFrame.Name,
        CurrentPageID = 0,
        StartingPageNumber = 1,
        Interval = 1
      };
    }

    /// <summary>
    /// Definitions for the thematic map series are internal.
    /// </summary>
    internal static ArcGIS.Core.Internal.CIM.CIMThematicMapSeries CreateThematicSeries(Layout layout, MapFrame mapFrame = null)
    {
      LayoutUtil.EnsureCIMThread();
      if (layout == null)
        return null;
      if (mapFrame == null)
        mapFrame = FindDefaultMapFrame(MapSeriesType.ThematicSeries);
      if (mapFrame == null)
        return null;
      return new ArcGIS.Core.Internal.CIM.CIMThematicMapSeries()
      {
        Enabled = true,
        MapFrameName = mapFrame.Name,
        CurrentPageID = 0,
        StartingPageNumber = 1,
        GroupLayerURI = ThematicMapSeries.FindDefaultGroupLayer(mapFrame)?.URI
      };
    }

    /// <summary>
    /// Only spatial, bookmark and thematic definitions are wrapped. A temporal definition, or null,
    /// gives null.
    /// </summary>
    internal static MapSeries Create(Layout layout, CIMMapSeries cimMapSeries)
    {
      if (cimMapSeries is CIMSpatialMapSeries)
        return new SpatialMapSeries() { Layout = layout, CIMMapSeries = cimMapSeries as CIMSpatialMapSeries };
      else if (cimMapSeries is CIMBookmarkMapSeries)
        return new BookmarkMapSeries() { Layout = layout, CIMMapSeries = cimMapSeries as CIMBookmarkMapSeries };
      else if (cimMapSeries is ArcGIS.Core.Internal.CIM.CIMThematicMapSeries)
        return new ThematicMapSeries() { Layout = layout, CIMMapSeries = cimMapSeries as ArcGIS.Core.Internal.CIM.CIMThematicMapSeries };
      return null;
    }

    internal static bool IsDefined(MapSeriesType type = MapSeriesType.NoneSeries)
    {
      if (LayoutsModule.ActiveLayoutView == null)
        return false;
      var layout = LayoutsModule.ActiveLayoutView.Layout;
      // A series counts as defined only when it has at least one page ID, so an enabled series
      // with no pages returns false.
      if (layout == null || layout.MapSeries?.PageIDs?.Any() != true)
        return false;
      switch (type)
      {
        case MapSeriesType.SpatialSeries:
          return layout.MapSeries is SpatialMapSeries;
        case MapSeriesType.BookmarkSeries:
          return layout.MapSeries is BookmarkMapSeries;
        case MapSeriesType.ThematicSeries:
          return layout.MapSeries is ThematicMapSeries;
        default:
          return true;
      }
    }

    internal static MapSeriesType QueryType(MapSeries mapSeries)
    {
      return QueryType(mapSeries?.CIMMapSeries);
    }

    internal static MapSeriesType QueryType(CIMMapSeries cimMapSeries)
    {
      if (cimMapSeries == null)
        return MapSeriesType.NoneSeries;
      if (cimMapSeries is CIMSpatialMapSeries)
        return MapSeriesType.SpatialSeries;
      if (cimMapSeries is CIMBookmarkMapSeries)
        return MapSeriesType.BookmarkSeries;
      if (cimMapSeries is ArcGIS.Core.Internal.CIM.CIMThematicMapSeries)
        return MapSeriesType.ThematicSeries;
      if (cimMapSeries is ArcGIS.Core.Internal.CIM.CIMTemporalMapSeries)
      {
        // A temporal series with Interval 1 is reported as spatial. Every other interval falls
        // through to None.
        switch ((int)(cimMapSeries as ArcGIS.Core.Internal.CIM.CIMTemporalMapSeries).Interval)
        {
          case 0:
            return MapSeriesType.NoneSeries;
          case 1:
            return MapSeriesType.SpatialSeries;
        }
      }
      return MapSeriesType.NoneSeries;
    }

    /// <summary>
    /// Tries the active view's default frame first. If that frame cannot host the type, it takes
    /// the first frame anywhere in the layout that can.
    /// </summary>
    internal static MapFrame FindDefaultMapFrame(MapSeriesType type)
    {
      var mapFrame = LayoutsModule.ActiveLayoutView?.DefaultMapFrame;
      if (mapFrame == null)
        return null;
      if (IsEnabled(type, mapFrame))
        return mapFrame;
      return LayoutsModule.ActiveLayoutView?.Layout?.GetFlattenedElements()?.OfType<MapFrame>()?.FirstOrDefault(mf => IsEnabled(type, mf));
    }

    internal static bool ClearOnMapFrameChange
    {
      get
      {
        var layout = LayoutsModule.ActiveLayoutView?.Layout;
        if (layout == null)
          return false;
        switch (QueryType(layout.MapSeries))
        {
          // Only a bookmark series is kept when the map frame changes. Every other type, including
          // no series, reports true.
          case MapSeriesType.BookmarkSeries:
            return false;
          default:
            return true;
        }
      }
    }

    #endregion
  }
}
