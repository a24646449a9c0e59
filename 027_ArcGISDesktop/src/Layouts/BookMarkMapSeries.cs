/*
 * Holds the settings of a map series paged by bookmark, each stored through GetValue and SetValue
 * under a string key, and offers static helpers that list bookmarks across the current project's
 * maps. Bookmarks are stored by name only and are looked up again in the frame's map on each read.
 * The static helpers must run on the CIM thread and build one CIMBookmarkMapSeriesPage for each
 * bookmark name, each with an empty category.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// This class provides MSA properties if the page unit on is 'Pages by Bookmark' 
  /// </summary>  
  public class BookmarkMapSeries : MapSeries
  {
    #region constructors
    internal BookmarkMapSeries()
    {
    }
    #endregion

    internal Bookmark[] Bookmarks
    {
      get
      {
        // Names are read from the "BookmarkNames" key, the same key the setter writes.
        string[] bookmarkNames = GetValue<string[]>("BookmarkNames", null);
        if (bookmarkNames == null)
          return null;
        var bookmars = this.MapFrame?.Map.GetBookmarks();
        if (bookmars == null)
          return null;

        var result = new List<Bookmark>();
        // The result keeps the order of the stored names. Names with no matching bookmark in the
        // map are dropped, so the array can be shorter than the stored list.
        foreach (var name in bookmarkNames)
        {
          // Matching is case-sensitive, and the first bookmark with that name wins, so a repeated
          // stored name yields the same bookmark twice.
          Bookmark bkMark = bookmars.FirstOrDefault((b) => b.Name.Equals(name));
          if (bkMark is not null)
            result.Add(bkMark);
        }
        return result.ToArray();
      }
      set
      {
        // Assigning null stores null, which makes the getter return null.
        SetValue<string[]>("BookmarkNames", value?.Select((b) => b.Name).ToArray());
      }
    }

    internal double ScaleRounding
    {
      get { return GetValue<double>("ScaleRounding", 0); }
      set { SetValue<double>("ScaleRounding", value); }
    }

    internal ArcGIS.Core.CIM.ExtentFitType ExtentOptions
    {
      get { return GetValue<ArcGIS.Core.CIM.ExtentFitType>("ExtentOptions", default(ArcGIS.Core.CIM.ExtentFitType)); }
      set { SetValue<ArcGIS.Core.CIM.ExtentFitType>("ExtentOptions", value); }
    }

    internal ArcGIS.Core.Geometry.UnitType MarginType
    {
      get { return GetValue<ArcGIS.Core.Geometry.UnitType>("MarginType", default(ArcGIS.Core.Geometry.UnitType)); }
      set { SetValue<ArcGIS.Core.Geometry.UnitType>("MarginType", value); }
    }

    internal LinearUnit MarginUnits
    {
      get { return GetValue<LinearUnit>("MarginUnits", null); }
      set { SetValue<LinearUnit>("MarginUnits", value); }
    }

    internal double Margin
    {
      get { return GetValue<double>("Margin", 0); }
      set { SetValue<double>("Margin", value); }
    }

    internal static bool IsEnabled(MapFrame mapFrame)
    {
      // With no map frame or no map, the series counts as enabled.
      if (mapFrame?.Map == null)
        return true;

      // The search covers every map in the project rather than only this frame's map, and it stops
      // at the first bookmark found.
      CIMBookmarkMapSeriesPage[] bookmarks = FindBookmarks(findFirst: true); //findfirst
      if (bookmarks == null)
        return false;
      return bookmarks.Any();
    }

    internal static CIMBookmarkMapSeriesPage[] FindDefaultBookmarks(MapFrame mapFrame)
    {
      LayoutUtil.EnsureCIMThread();
      // A null frame or map gives a null URI, which FindBookmarks treats as matching every map.
      return FindBookmarks(mapFrame?.Map?.URI);
    }

    internal static CIMBookmarkMapSeriesPage[] FindBookmarks(string mapUri = null, bool findFirst = false)
    {
      LayoutUtil.EnsureCIMThread();
      List<CIMBookmarkMapSeriesPage> bkMarkIndexList = new List<CIMBookmarkMapSeriesPage>();
      try
      {
        var mpIs = Project.Current?.GetMaps()?.ToList();
        if (mpIs != null && mpIs.Any())
        {
          // Maps are sorted by name with NaturalSort, so pages follow that map order and then each
          // map's bookmark order.
          mpIs = ArcGIS.Desktop.Internal.Models.Utilities.Util.NaturalSort(mpIs, mpi => mpi.Name);
          foreach (var mpi in mpIs)
          {
            // A null or empty URI matches every map. Otherwise only a map whose Path equals the
            // URI is used.
            if (!string.IsNullOrEmpty(mapUri) && mpi.Path != mapUri)
              continue;

            var map = mpi.GetMap();
            var bookMarks = map?.GetBookmarks()?.Select(b => b.Name)?.ToList();
            if (bookMarks != null && bookMarks.Any())
            {
              foreach (var bookMark in bookMarks)
              {
                bkMarkIndexList.Add(new CIMBookmarkMapSeriesPage()
                {
                  BookmarkName = bookMark,
                  MapURI = map.URI,
                  Category = ""
                });

                // With findFirst set, the result holds exactly one page.
                if (findFirst)
                  return bkMarkIndexList.ToArray();
              }
            }
          }
        }
      }
      catch (Exception )
      {
      }
      // Any exception during the search is swallowed, so the caller gets the pages gathered before
      // the failure, possibly an empty array.
      return bkMarkIndexList.ToArray();
    }



  }
}
