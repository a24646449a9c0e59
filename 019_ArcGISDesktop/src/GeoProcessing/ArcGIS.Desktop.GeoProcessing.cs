/*
 * Builds browse filters for geoprocessing parameters and holds a few small helpers. composeFilters
 * flattens and de-duplicates a list of project filters into one filter led by an "all supported
 * types" entry, and createBrowserDialog can add layer-file type ids before wrapping the result in
 * a BrowseEnvironment. dataType2Filter reads a map from data type id to filter from framework
 * category elements the first time it is used and caches it, and FromDataType looks names up in
 * that map. Also here are a file-exists value converter, two undoable model builder operations,
 * and a helper for a layer's full name.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Data;
using System;
using System.Globalization;
using System.IO;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.GeoProcessing;
using System.Collections;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing
{
  #region internal classes

  internal static class FiltersUtil
  {
    private class BrowseProjectFilterComparer : IEqualityComparer<BrowseProjectFilter>
    {
      /// <summary>
      /// Two filters count as equal when their names and the ordered names of their child filters
      /// match, as in "Rasters;TIFF;JPEG". Nothing beyond these names is compared.
      /// </summary>
      private static string flt2str(BrowseProjectFilter f)
      {
        return string.Format("{0};{1}", f.Name, string.Join(";", f.Filters.Select(it => it.Name)));
      }
      public bool Equals(BrowseProjectFilter f1, BrowseProjectFilter f2)
      {
        return flt2str(f1).Equals(flt2str(f2));
      }

      public int GetHashCode(BrowseProjectFilter f)
      {
        return flt2str(f).GetHashCode();
      }
    }

    /// <summary>
    /// Null or empty input gives null, and a single filter is returned as it is. Otherwise nulls
    /// are dropped, each filter with children is replaced by its children, and duplicates are
    /// removed. For inputs A(children X, Y) and B(no children) the result is [All(X merged with Y
    /// and B), X, Y, B].
    /// </summary>
    public static BrowseProjectFilter composeFilters(IEnumerable<BrowseProjectFilter> f)
    {
      if (f == null)
        return null;
      if (f.Count() == 0)
        return null;
      if (f.Count() == 1)
        return f.First();
      var flt = f.Where(it => it != null)
                 .SelectMany(it => (it.Filters.Count == 0) ? new List<BrowseProjectFilter>() { it } : it.Filters)
                 .Distinct(new BrowseProjectFilterComparer());
      // flt is a deferred query, so Count, First and Skip each run it again.
      if (flt.Count() <= 1)
        return flt.FirstOrDefault();
      var f1 = new BrowseProjectFilter();
      var all = flt.First().Clone();
      all.Name = GpResources.FilterName_All_Supported_Types;
      f1.Filters.Add(all);
      f1.Filters.Add(flt.First());
      foreach (var it in flt.Skip(1))
      {
        ((IInternalBrowseFilter)all).Merge(it);
        f1.Filters.Add(it);
      }
      return f1;
    }

    internal static BrowseEnvironment createBrowserDialog(IEnumerable<BrowseProjectFilter> filters, bool bShowLayerFiles = false)
    {
      var all = composeFilters(filters);
      // The layer-file ids go on the first child, which is the combined "all" entry when several
      // filters were composed. A filter without children gets them only if it already allows some
      // type ids.
      if (bShowLayerFiles && all != null)
      {
        if (all.Filters.Count > 0)
        {
          all.Filters[0].AddCanBeTypeId("file_lyrx");
          all.Filters[0].AddCanBeTypeId("layer_general");
        }
        else
        {
          if (((IInternalBrowseFilter)all).AllowSet.Count > 0)
          {
            all.AddCanBeTypeId("file_lyrx");
            all.AddCanBeTypeId("layer_general");
          }
        }
      }

      BrowseEnvironment be = null;

      // When no filter is given, the environment is built from an empty string.
      if (all == null)
        be = new BrowseEnvironment("");
      else
        be = new BrowseEnvironment(all);
      return be;
    }

    /// <summary>
    /// Filled on the first read of dataType2Filter and reused after that, including when the load
    /// failed and left it empty.
    /// </summary>
    static private IReadOnlyDictionary<string, BrowseProjectFilter> _dataType2Filter;
    internal static IReadOnlyDictionary<string, BrowseProjectFilter> dataType2Filter
    {
      get
      {
        if (_dataType2Filter == null)
        {
          try
          {
            // Each category element becomes one entry keyed by its ID. If the element has child
            // content, each child names a filter by its id attribute and may rename it and add
            // type ids. One child maps straight to its filter, while several are grouped under a
            // new parent. An element without children maps to the filter named by its "filter"
            // attribute.
            _dataType2Filter = Framework.Categories.GetComponentElements("gpDataTypeFilters")
                                             .Select(it => {
                                               // compatible with old format
                                               var content = it.GetContent();
                                               if (content.HasElements)
                                               {
                                                 var flt = new BrowseProjectFilter();
                                                 // Count() forces the lazy Select to run, because the
                                                 // lambda is only used for its side effects.
                                                 content.Elements().Select(e =>
                                                 {
                                                   var f = BrowseProjectFilter.GetFilter(e.Attribute(XName.Get("id")).Value);
                                                   if (e.HasElements)
                                                   {
                                                     var xn = e.Attribute(XName.Get("Name"));
                                                     if (xn != null)
                                                       f.Name = xn.Value;
                                                     e.Elements().Select(x =>
                                                     {
                                                       // Any action value other than "allow" is treated as
                                                       // don't-browse-into.
                                                       if (x.Attribute(XName.Get("action")).Value == "allow")
                                                         f.AddCanBeTypeId(x.Attribute(XName.Get("id")).Value);
                                                       else
                                                         f.AddDontBrowseIntoTypeId(x.Attribute(XName.Get("id")).Value);
                                                       return true;
                                                     }).Count();
                                                   }
                                                   flt.Filters.Add(f);
                                                   return true;
                                                 }).Count();
                                                 return new { id = it.ID, flt = flt.Filters.Count == 1 ? flt.Filters[0] : flt };
                                               }
                                               else
                                                 return new { id = it.ID, flt = BrowseProjectFilter.GetFilter(it.ReadAttribute("filter")) };
                                             })
                                             .ToDictionary(it => it.id, it => it.flt);
          }
          catch
          {
            // A missing attribute (null .Value) or a duplicate ID in ToDictionary ends up here.
            // The map is then empty, so every lookup returns null.
            _dataType2Filter = new Dictionary<string, BrowseProjectFilter>();
          }
        }
        return _dataType2Filter;
      }
    }

    /// <summary>
    /// An unknown data type name gives null.
    /// </summary>
    public static BrowseProjectFilter FromDataType(string datatypeName)
    {
      BrowseProjectFilter _it;
      if (dataType2Filter.TryGetValue(datatypeName, out _it))
        return _it;
      return null;
    }
  }
  #endregion

  #region value converters

  internal class IsCorrectLyrx : IValueConverter
  {
    /// <summary>
    /// Returns true only when the value's text is non-empty and names a file that exists. Null
    /// gives false.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      var ret = true;
      if (value == null || String.IsNullOrEmpty(value.ToString()))
        ret = false;
      else if (!File.Exists(value.ToString()))
        ret = false;
      return ret;
    }
    /// <summary>
    /// Used one way only, so the converter never converts back.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }

  #endregion
}

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
  /// <summary>
  /// Adds a system tool at diagram coordinates x, y as an undoable step. It records the new node's
  /// id so that undo can cut that node.
  /// </summary>
  internal class CreateSystemToolWithXYOperation : Operation
  {
    private ModelBuilderPaneViewModel _mbPaneVM;
    private string _toolName;
    private string _toolDisplayName;
    private string _currentId;
    private double _x;
    private double _y;

    public CreateSystemToolWithXYOperation(ModelBuilderPaneViewModel view, string toolName, double x, double y)
    {
      _mbPaneVM = view;
      _toolName = toolName;
      _x = x;
      _y = y;
    }

    public override string Name
    {
      get
      {
        return String.Format(GpResources.ModelBuilder_CreateNewToolOperation, _toolDisplayName);
      }
    }

    public override string Category
    {
      get { return GpResources.ModelBuilder_DefaultUndoRedoCategory; }
    }

    protected override async Task DoAsync()
    {
      // The ids are taken before adding so the new element can be found by comparing sets
      // afterwards.
      var idSet = _mbPaneVM.GenerateIdSet();
      bool blankModel = idSet.Count == 0 ? true : false;
      await _mbPaneVM.AddSystemToolWithXYOpAsync(_toolName, _x, _y);
      var final = _mbPaneVM.GenerateIdSet();
      // If the model already had elements, the new one is found by difference. If it was blank and
      // now has nodes, the first node is taken. If nothing was added, the operation removes itself
      // and stops with _currentId left unset.
      if (idSet.Count > 0)
        _currentId = _mbPaneVM.FindAddedElement(idSet);
      else if (blankModel && final.Count > 0)
        _currentId = _mbPaneVM.diagram.Nodes[0].Id as string;
      else
      {
        _mbPaneVM.RemoveOperation(this);
        return;
      }

      // The node's text feeds Name. If the node is not found, the display name stays null and Name
      // formats it as empty.
      var added = _mbPaneVM.diagram.FindNodeById(_currentId);
      if (added != null)
        _toolDisplayName = added.Text;
    }

    protected override async Task RedoAsync()
    {
      // The add is repeated, which records a fresh id for the next undo, and the model is marked
      // dirty as a schema edit.
      await DoAsync();
      _mbPaneVM.SetDirty(ModelBuilderReportViewModel.RefreshReason.SchemaEdit);
    }

    protected override async Task UndoAsync()
    {
      // Cuts the node whose id was recorded by the last DoAsync.
      await _mbPaneVM.CutElementOp(_currentId);
    }
  }

  /// <summary>
  /// Stores the viewports from before and after the fit. Do adds nothing to the base behaviour,
  /// while undo and redo zoom back to the stored rectangle.
  /// </summary>
  internal class FitToWindowOperation : Operation
  {
    private ModelBuilderPaneViewModel _mbPaneVM;
    private Rect _undoVP, _redoVP;

    public FitToWindowOperation(ModelBuilderPaneViewModel view, Rect undoVP, Rect redoVP)
    {
      _mbPaneVM = view;
      _undoVP = undoVP;
      _redoVP = redoVP;
    }
    
    public override string Name
    {
      get
      {
        return GpResources.ModelBuilder_FitToWindowOperation;
      }
    }

    public override string Category
    {
      get { return GpResources.ModelBuilder_DefaultUndoRedoCategory; }
    }

    protected override Task DoAsync()
    {
      return base.DoAsync();
    }

    protected override Task RedoAsync()
    {
      _mbPaneVM.diagram.ZoomToRect(_redoVP);
      return Task.FromResult(0);
    }

    protected override Task UndoAsync()
    {
      _mbPaneVM.diagram.ZoomToRect(_undoVP);
      return Task.FromResult(0);
    }
  }
}

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
  internal sealed class layer_helper
  {
    /// <summary>
    /// Gets the full name through the layer's internal interface. The name argument plays no part.
    /// </summary>
    public static string full_name(Layer o, string name = null)
    {
      return (o as IInternalLayer).GetFullName();
    }
  }
}
