/*
 * Backs a weighted-overlay parameter editor where the user picks integer raster inputs, gives each
 * an influence percent and a field, and maps each field value to a value on a chosen evaluation
 * scale. Rows live in OverlayItems, and the selected row's remaps are shown through RemapItems.
 * Every edit ends in UpdateValues, which turns all rows plus the scale into the control's text
 * value. setValueRaw rebuilds rows from the value XML, while LoadFromTable and SaveToTable
 * exchange the same data with a text file through a Spatial Analyst service property set. Changing
 * the evaluation scale rescales every row's remaps through that service, and RevertScaleEntry
 * undoes the last change.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Text.Json;
using System.Linq.Expressions;
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ESRI.ArcGIS.ItemIndex;
using Geoprocessing.Controls.Properties;
using CoreFileHelpLib = ArcGIS.Desktop.Core.Help;
using ControlsFileHelpLib = ArcGIS.Desktop.Framework.Controls.Help;
using CoreHelpLib = ArcGIS.Desktop.Framework.Help;
using ERR = ArcGIS.Desktop.Internal.Mapping.ErrorHandling;
using Path = System.IO.Path;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using FiltersUtil = ArcGIS.Desktop.GeoProcessing.FiltersUtil;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// The attribute ties this control to its XAML view by path; the view binds to the public
  /// properties and commands below.
  /// </summary>
  [ValueControlBase.gpControl("component/sa/saWeightedOverlay.xaml")]
  internal class saWeightedOverlay : ValueControlBase, IDropTarget
  {
    #region constants

    /// <summary>
    /// Keys of the service property set: SaveToTable writes them and LoadFromTable reads them back,
    /// so renaming one breaks the file round trip. ValidOverlayTable and LoadErrorMessage are only
    /// read, as the service fills them on load.
    /// </summary>
    public const string OverlayFile = "OverlayFile";
    public const string OverlayPaths = "OverlayPaths";
    public const string OverlayLayers = "OverlayLayers";
    public const string OverlayInflus = "OverlayInflus";
    public const string OverlayFields = "OverlayFields";
    public const string OverlayRemaps = "OverlayRemaps";
    public const string OverlayFieldTypes = "OverlayFieldTypes";
    public const string EvaluationScale = "EvaluationScale";
    public const string ValidOverlayTable = "ValidOverlayTable";
    public const string LoadErrorMessage = "LoadErrorMessage";

    #endregion // constants

    #region private variables

    /// <summary>
    /// Separators used by UpdateValues when it joins remap pairs and rows into the parameter text.
    /// </summary>
    private string _space = " ";
    private string _delim = ";";
    /// <summary>
    /// The integer, small integer and string field types as ints, set once in the constructor.
    /// </summary>
    private int[] _fieldTypes;
    /// <summary>
    /// Bounds and step of the selected evaluation scale, parsed by SetRemapScale; GetRemapList uses
    /// them to number string field values.
    /// </summary>
    private int _scaleMin;
    private int _scaleMax;
    private int _scaleInc;
    /// <summary>
    /// Index of the scale in force before the last scale accepted by ValidateScaleEntry;
    /// RevertScaleEntry returns to it.
    /// </summary>
    private int _prevScaleIndex;
    /// <summary>
    /// Set when UpdateRemapList edits a scale value in place; while it is set, getValueRaw rebuilds
    /// the value text before returning it.
    /// </summary>
    private bool _remapDirty;
    private ObservableCollection<input_list_item> _listOfInputs = new ObservableCollection<input_list_item>();
    /// <summary>
    /// Picker entries split by GetLayersAndVariables: map layers have a positive LayerID, and every
    /// other entry is an input variable.
    /// </summary>
    private ObservableCollection<input_list_item> _inputLayers = new ObservableCollection<input_list_item>();
    private ObservableCollection<input_list_item> _inputVariables = new ObservableCollection<input_list_item>();
    /// <summary>
    /// The overlay table rows; RemapItems holds the remap rows of the selected one.
    /// </summary>
    private ObservableCollection<OverlayRow> _overlayItems = new ObservableCollection<OverlayRow>();
    private ObservableCollection<RemapRow> _remapItems = new ObservableCollection<RemapRow>();
    /// <summary>
    /// Evaluation scales: the five fixed ones plus any that are typed, loaded or read from the
    /// value. _evalScaleIndex selects the current one.
    /// </summary>
    private List<EvaluationScaleEntry> _evalScaleItems = new List<EvaluationScaleEntry>();
    /// <summary>
    /// Rows that DeleteOverlayTableRows removes, matched to OverlayItems by reference.
    /// </summary>
    public IList _selectedRows;
    public int _evalScaleIndex;
    public List<string> _fieldItems = new List<string>();
    public int _fieldIndex;
    public int _remapIndex;
    public int _overlayIndex;
    /// <summary>
    /// Scale values offered for a remap, as strings returned by the service for the current scale;
    /// null until SetRemapScale completes.
    /// </summary>
    public IList<string> _remapScale;
    public string _sumInflu = "";
    public string _evalScaleTip;
    public bool _showPopup;
    protected bool _mdVisible;
    #endregion // private variables

    #region properties

    public ObservableCollection<input_list_item> InputLayers
    {
      get { return this._inputLayers; }
      set { this._inputLayers = value; }
    }
    public ObservableCollection<input_list_item> InputVariables
    {
      get { return this._inputVariables; }
      set { this._inputVariables = value; }
    }
    public ObservableCollection<OverlayRow> OverlayItems
    {
      get { return this._overlayItems; }
    }
    public ObservableCollection<RemapRow> RemapItems
    {
      get { return this._remapItems; }
    }
    /// <summary>
    /// Shows each scale as "min - max" without its step, so two entries that differ only in step
    /// look alike. A new list is built on each read.
    /// </summary>
    public List<string> EvalScaleItems
    {
      get
      {
        List<string> items = new List<string>();
        foreach (EvaluationScaleEntry ii in _evalScaleItems)
        {
          items.Add(GetScaleItem(ii));
        }
        return items;
      }
    }
    public int EvalScaleIndex
    {
      get { return this._evalScaleIndex; }
    }
    public List<string> FieldItems
    {
      get { return this._fieldItems; }
      set { this._fieldItems = value; }
    }
    public int FieldIndex
    {
      get { return this._fieldIndex; }
      set { this._fieldIndex = value; }
    }
    public int RemapIndex
    {
      get { return this._remapIndex; }
      set { this._remapIndex = value; }
    }
    public int OverlayIndex
    {
      get { return this._overlayIndex; }
      // Selecting a row loads its field list and remaps into FieldItems and RemapItems; a negative
      // index is only stored.
      set
      {
        this._overlayIndex = value;
        if (this._overlayIndex >= 0)
          SelectOverlayRow();
      }
    }
    public IList<string> RemapScale
    {
      get { return this._remapScale; }
      set { this._remapScale = value; }
    }
    public string SumInflu
    {
      get { return this._sumInflu; }
      set { this._sumInflu = value; }
    }
    public string EvalScaleTip
    {
      get { return this._evalScaleTip; }
      set { this._evalScaleTip = value; }
    }
    public bool ShowPopup
    {
      get { return this._showPopup; }
      set { this._showPopup = value; }
    }
    /// <summary>
    /// False when there are no input variables, as set by GetLayersAndVariables.
    /// </summary>
    public bool MDVisible
    {
      get { return this._mdVisible; }
    }

    /// <summary>
    /// Looked up on each read and null when the mapping module is not found, so callers check it
    /// before using the active map view.
    /// </summary>
    internal static IInternalMappingModule MappingInternal
    {
      get { return FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule; }
    }
    #endregion // properties

    #region constructor

    /// <summary>
    /// Order matters: AddEvaluationScales must run before SetRemapScale, which reads the selected
    /// scale entry. SetRemapScale fills RemapScale asynchronously, so RemapScale stays null until
    /// the service answers.
    /// </summary>
    public saWeightedOverlay()
    {
      _overlayIndex = 0;
      _prevScaleIndex = 0;
      _remapDirty = false;
      _fieldTypes = (new esriFieldType[] { esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeString }).Select(it => Convert.ToInt32(it)).ToArray();
      HandleLayerEvents();
      AddEvaluationScales();
      SetRemapScale();
      GetInputList();
    }

    #endregion // constructor

    #region methods

    /// <summary>
    /// Handle layer events
    /// </summary>
    private void HandleLayerEvents()
    {
      // Only the maps present now are hooked; any layer added to or removed from them rebuilds the
      // input list.
      foreach (var map in ControlUtilities.MappingInternal.Maps)
      {
        //Listen to layers changed
        ((INotifyCollectionChanged)map.Layers).CollectionChanged += LayersChanged;
      }
    }

    private void LayersChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // changes to the available layers - regenerate the list
      GetInputList();
    }

    /// <summary>
    /// Builds the list of available input layers and variables.
    /// </summary>
    public async void GetInputList()
    {
      // async void: the list is rebuilt in the background, awaiting one layer definition per
      // candidate raster. InputLayers and InputVariables change only at the end, through
      // GetLayersAndVariables.
      ObservableCollection<input_list_item> listOfInputs = new ObservableCollection<input_list_item>();

      // input layers from the map
      Map map = null;
      // Rasters are matched against the active map only, so with no active view no choice item
      // qualifies, though mosaic sublayers are still listed.
      if (MappingInternal != null && MappingInternal.ActiveMapView != null)
        map = MappingInternal.ActiveMapView.Map;
      // Nothing is rebuilt unless the value XML has a choice element that passes
      // xml_list_helper.is_vector_type.
      if (_valueXml != null && xml_list_helper.is_vector_type(_valueXml.Element("choice")))
      {
        IEnumerable<XElement> c = _valueXml.Element("choice").Elements("choice").Elements("item");
        // Layers from every map, flattened and without containers, keyed by ID so that a choice
        // item's layer_id can be turned into a layer URI.
        ILookup<int, Layer> all_layers = ControlUtilities.MappingInternal.Maps.SelectMany(it => ((IInternalMap)it).GetFlattenedNonServiceSubLayers()).Where(it => !(it is ILayerContainer)).ToLookup(it => ((IInternalMapMember)it).ID, it => it);

        foreach (var item in c)
        {
          var id_attr = item.Attribute("layer_id");
          string location = item.Value;
          int id = -1;
          if (id_attr != null)
          {
            id = Convert.ToInt32(id_attr.Value);
            // A layer_id that is not positive or is not found keeps the item's text as its
            // location.
            if (id > 0 && all_layers.Contains(id))
            {
              var found_layer = all_layers[id];
              location = found_layer.First().URI;
            }
          }
          // Underscores are doubled in display names; rows built from these names undo it with
          // Replace("__", "_").
          string disp = item.Value.Replace("_", "__");
          Layer found_map_layer = null;
          if (map != null)
            found_map_layer = map.FindLayer(location, true);

          bool is_ras = false;
          if (found_map_layer != null)
          {
            var definition = await QueuedTask.Run(() => found_map_layer.GetDefinition());
            CIMRasterLayer rDef = definition == null ? null : definition as CIMRasterLayer;
            // Only raster layers whose definition has an attribute table are listed; the same test
            // serves as the integer-raster check elsewhere.
            is_ras = rDef != null && rDef.AttributeTable != null;
          }
          if (is_ras)
            listOfInputs.Add(new input_list_item() { LayerName = disp, path = location, LayerID = id, UniqueName = disp, IsSelected = false });
        }

        // add mosaics
        List<Layer> rasterMosaics = new List<Layer>();
        // Mosaic sublayers come from the active map, or from all maps when there is no active
        // view.
        var act_map_view = ControlUtilities.MappingInternal.ActiveMapView;
        if (act_map_view == null)
          rasterMosaics = ControlUtilities.MappingInternal.Maps.SelectMany(it => it.Layers.Where(it2 => it2 != null && ((IInternalLayer)it2).LayerType == typeof(CIMMosaicLayer).Name)).ToList();
        else
          rasterMosaics = act_map_view.Map.Layers.Where(it => it != null && ((IInternalLayer)it).LayerType == typeof(CIMMosaicLayer).Name).ToList();
        foreach (var item in rasterMosaics)
        {
          var ml = item as MosaicLayer;
          var rasSubLyrs = ml.Layers.Where(it => it != null && ((IInternalLayer)it).LayerType == typeof(CIMImageMosaicSubLayer).Name).ToList();
          foreach (var rasLyr in rasSubLyrs)
          {
            // Named as the mosaic name, the path separator and the sublayer name; for example,
            // "Elev" and "tile1" give "Elev\tile1" on Windows.
            string name = (ml.Name + System.IO.Path.DirectorySeparatorChar +
              rasLyr.Name).Replace("_", "__");
            listOfInputs.Add(new input_list_item()
            {
              LayerName = name,
              path = rasLyr.URI,
              LayerID = ((IInternalMapMember)rasLyr).ID,
              UniqueName = name,
              IsSelected = false
            });
          }
        }

        // anything from an input domain choice list
        IEnumerable<input_list_item> vars = _valueXml.Element("choice").Elements("choice").Elements("var").
            Select(it => new input_list_item() { LayerName = it.Value, path = it.Attribute("key").Value, LayerID = 0, UniqueName = it.Value, IsSelected = false });
        // Each var's key becomes its path and its LayerID is 0, so every var lands in
        // InputVariables. vars is lazy, so the loop below works on freshly built items.
        if (vars.Count() > 0)
        {
          foreach (var v in vars)
          {
            v.LayerName = v.LayerName.Replace("_", "__");
            v.UniqueName = v.UniqueName.Replace("_", "__");
            listOfInputs.Add(v);
          }
        }
        // Names that occur more than once are renumbered in list order; for example, two "elev"
        // entries become "elev:1" and "elev:2". Sum only forces the lazy Select to run.
        var kvs = listOfInputs.ToLookup(it => it.UniqueName, it => it).Select(g =>
        {
          int cnt = g.Count();
          if (cnt > 1)
          {
            int i = 1;
            foreach (var v in g)
            {
              v.UniqueName = string.Format("{0}:{1}", g.Key, i++);
            }
          }
          return cnt;
        }).Sum();
        GetLayersAndVariables(listOfInputs);
      }
    }

    public void InitInputList()
    {
      // New collections replace the old ones, so the view must re-read InputLayers and
      // InputVariables, which GetLayersAndVariables notifies.
      _inputLayers = new ObservableCollection<input_list_item>();
      _inputVariables = new ObservableCollection<input_list_item>();
      GetInputList();
    }

    private void GetLayersAndVariables(ObservableCollection<input_list_item> listOfInputs)
    {
      // The bound collections are refilled on the UI thread: items with a positive LayerID become
      // layers and all others variables.
      Utilities.RunOnUIThread(() =>
      {
        _inputLayers.Clear();
        _inputVariables.Clear();
        foreach (input_list_item ii in listOfInputs)
        {
          if (ii.LayerID > 0)
            _inputLayers.Add(ii);
          else
            _inputVariables.Add(ii);
        }
      });
      notify(() => InputLayers);
      notify(() => InputVariables);
      _mdVisible = true;
      if (_inputVariables == null || _inputVariables.Count() == 0)
        _mdVisible = false;
      notify(() => MDVisible);
    }

    public ICommand OnAddNewRasterDatasets
    {
      get
      {
        // Each read of a command property builds a new command object that calls the named method.
        return new RelayCommand(() => AddDatasetsToOverlayTable(), true);
      }
    }

    public ICommand OnAddSelected
    {
      get
      {
        return new RelayCommand(() => AddLayersToOverlayTable(), true);
      }
    }

    public ICommand OnToggleSelectAll
    {
      get
      {
        return new RelayCommand(() => ToggleSelectAllLayers(), true);
      }
    }

    public ICommand SetEqualInfluence
    {
      get
      {
        return new RelayCommand(() => SetEqualInfluenceValues(), true);
      }
    }

    #endregion // methods

    #region EvalScaleItems

    /// <summary>
    /// Resets the list to the five fixed scales, selects the first one (1 - 9) and sets its
    /// tooltip.
    /// </summary>
    private void AddEvaluationScales()
    {
      // add fixed tasks
      _evalScaleItems = GetFixedScaleEntries();
      notify(() => EvalScaleItems);
      _evalScaleIndex = 0;
      string item = GetScaleItem(_evalScaleItems[_evalScaleIndex]);
      SetEvalScaleToolTip(item);
    }

    /// <summary>
    /// Formats an entry as "min - max". A null entry falls back to the selected one, and an
    /// out-of-range index is reset to 0; for example, index 7 with five entries reads entry 0.
    /// </summary>
    public string GetScaleItem(EvaluationScaleEntry ee)
    {
      EvaluationScaleEntry en = ee;
      if (en == null)
      {
        if (_evalScaleIndex < 0 || _evalScaleIndex >= _evalScaleItems.Count)
          _evalScaleIndex = 0;
        en = _evalScaleItems[_evalScaleIndex];
        if (en == null)
          return string.Empty;
      }
      string theText = en.EvalMin + " - " + en.EvalMax;
      return theText;
    }

    public void SetEvalScaleToolTip(string str)
    {
      // With an empty suffix, ParseScale turns "1 - 9" into "1 9 ", so the split yields "1", "9"
      // and an empty third part; only the first two are used.
      string s = ParseScale(str, "-", " ", "");
      if (!string.IsNullOrEmpty(s))
      {
        string[] minmax = s.Split(' ');
        string evalScaleTip = Resources.saWOV_EvalScale_From;
        evalScaleTip += minmax[0].Trim();
        evalScaleTip += Resources.saWOV_EvalScale_To;
        evalScaleTip += minmax[1].Trim();
        _evalScaleTip = evalScaleTip;
        notify(() => EvalScaleTip);
      }
    }

    /// <summary>
    /// Normalizes scale text to min, useDelim, max, useDelim, appendStr. It takes the first two
    /// space-separated words that are not the delimiter, so "1 - 9" with " " and "1" gives "1 9 1".
    /// A single word that is not an integer is split on '-', so "1-9" also gives "1 9 1". If two
    /// values can't be found, the input comes back unchanged, and callers test for that.
    /// </summary>
    private string ParseScale(string scale, string scaleDelim, string useDelim, string appendStr)
    {
      if (string.IsNullOrEmpty(scale))
        return string.Empty;

      // try to find two values
      string minScale = string.Empty;
      string maxScale = string.Empty;
      string[] words = scale.Split(' ');
      if (words == null)
        return scale;
      foreach (string s in words)
      {
        if (!string.IsNullOrEmpty(minScale) && !string.IsNullOrEmpty(maxScale))
          break;
        if (!string.IsNullOrEmpty(s) && s != scaleDelim)
        {
          if (string.IsNullOrEmpty(minScale))
            minScale = s;
          else
            maxScale = s;
        }
      }
      // Drops a trailing minus, for example "1-" in "1- 9".
      minScale = minScale.TrimEnd('-');
      maxScale = maxScale.TrimEnd('-');
      if (string.IsNullOrEmpty(minScale) && string.IsNullOrEmpty(maxScale))
        return scale;

      // blanks, try to split by '-'
      if (string.IsNullOrEmpty(minScale) || string.IsNullOrEmpty(maxScale))
      {
        int numIn;
        // A lone integer such as "5" is not split, so the check below returns the input unchanged.
        if (!int.TryParse(minScale, out numIn))
        {
          string[] tokens = minScale.Split('-');
          minScale = string.Empty;
          maxScale = string.Empty;
          foreach (string s in tokens)
          {
            if (!string.IsNullOrEmpty(s))
            {
              if (string.IsNullOrEmpty(minScale))
                minScale = s;
              else
                maxScale = s;
            }
          }
        }
        if (string.IsNullOrEmpty(minScale) || string.IsNullOrEmpty(maxScale))
          return scale;
      }
      // Collapses repeated leading minus signs, for example "--3" becomes "-3".
      minScale = TrimExtraMinus(minScale);
      maxScale = TrimExtraMinus(maxScale);
      return minScale + useDelim + maxScale + useDelim + appendStr;
    }

    /// <summary>
    /// Replaces every "--" for as long as the text starts with "--"; "---3" becomes "--3" and then
    /// "-3".
    /// </summary>
    private string TrimExtraMinus(string s)
    {
      string rr = s;
      while (rr.StartsWith("--"))
      {
        rr = s.Replace("--", "-");
        s = rr;
      }
      return rr;
    }

    /// <summary>
    /// Selects the entry whose "min max inc" value equals the parsed text with step "1". When none
    /// matches, it adds one and recurses once; the second pass finds the new entry because it was
    /// built from the same two values.
    /// </summary>
    private void UpdateScaleIndex(string newScale)
    {
      if (_evalScaleItems != null)
      {
        List<string> enums = _evalScaleItems.Select(it => it.GetValue()).ToList();
        string newItem = ParseScale(newScale, "-", " ", "1");
        if (!string.IsNullOrEmpty(newItem))
        {
          _evalScaleIndex = enums.IndexOf(newItem);
          if (_evalScaleIndex < 0)
          {
            string[] mima = newItem.Split(' ');
            EvaluationScaleEntry ee = new EvaluationScaleEntry(mima[0], mima[1], "1");
            _evalScaleItems.Add(ee);
            notify(() => EvalScaleItems);
            UpdateScaleIndex(newScale);
          }
        }
      }
    }

    /// <summary>
    /// Checks typed scale text. Unchanged text passes, and text that ParseScale can't turn into two
    /// values, or that IsValidScale rejects, fails. A scale already in the list passes without
    /// touching the table. A new scale is added and every row's remaps are rescaled from the
    /// selected scale to it; for example, "1 - 20" typed while 1 - 9 is selected adds "1 20 1".
    /// </summary>
    public bool ValidateScaleEntry(string oldText, string newText)
    {
      if (newText == oldText)
        return true; // no change

      // ensure valid evaluation scale entry
      string newItem = ParseScale(newText, "-", " ", "1");
      // ParseScale returning its input means that no two values were found.
      if (newItem == newText || string.IsNullOrEmpty(newItem))
        return false;
      if (!IsValidScale(newItem))
        return false;

      // add new item
      string[] mima = newItem.Split(' ');
      EvaluationScaleEntry nen = new EvaluationScaleEntry(mima[0], mima[1], "1");
      // A scale already in the list is accepted here but neither selected nor applied.
      if (_evalScaleItems.Select(it => it.GetValue()).Contains(newItem))
        return true;
      EvaluationScaleEntry on = _evalScaleItems.ElementAt(_evalScaleIndex);
      string oldScale = GetScaleItem(on);
      _evalScaleItems.Add(nen);
      notify(() => EvalScaleItems);
      newText = mima[0] + " - " + mima[1];
      // Saves the current index so that RevertScaleEntry can undo the change; TransformScaleValues
      // then selects the new entry.
      _prevScaleIndex = _evalScaleIndex;
      TransformScaleValues(oldScale, newText);
      return true;
    }

    /// <summary>
    /// Undoes a scale change. It rescales the remaps from the selected scale back to the one saved
    /// in _prevScaleIndex and removes the selected entry unless it is one of the five fixed scales.
    /// It then reselects the previous scale by value, because the removal may shift indexes.
    /// </summary>
    public void RevertScaleEntry()
    {
      var currentScale = _evalScaleItems.ElementAt(_evalScaleIndex);
      string oldText = GetScaleItem(currentScale);
      string oldItem = ParseScale(oldText, "-", " ", "1");
      var previousScale = _evalScaleItems.ElementAt(_prevScaleIndex);
      string newText = GetScaleItem(previousScale);
      string newItem = ParseScale(newText, "-", " ", "1");
      if (oldText == newText || string.IsNullOrEmpty(oldItem) || string.IsNullOrEmpty(newItem))
        return;
      TransformScaleValues(oldText, newText);
      if (!GetFixedScaleEntries().Select(it => it.GetValue()).Contains(oldItem))
      {
        int oldIndex = _evalScaleItems.Select(it => it.GetValue()).ToList().IndexOf(oldItem);
        EvaluationScaleEntry oldEN = _evalScaleItems.ElementAt(oldIndex);
        _evalScaleItems.Remove(oldEN);
        notify(() => EvalScaleItems);
      }
      List<string> enums = _evalScaleItems.Select(it => it.GetValue()).ToList();
      _evalScaleIndex = enums.IndexOf(newItem);
    }

    /// <summary>
    /// Expects "min max inc" with integer min and max and min below max; "1 20 1" passes, while "9
    /// 1 1" and "1 20" fail. The step is not parsed.
    /// </summary>
    private bool IsValidScale(string scale)
    {
      string[] minmax = scale.Split(' ');
      if (minmax.Count() != 3)
        return false;
      int min, mx;
      if (!int.TryParse(minmax[0], out min) || !int.TryParse(minmax[1], out mx))
        return false;
      if (min >= mx)
        return false;

      return true;
    }

    public async void TransformScaleValues(string oldScale, string newScale)
    {
      // async void: callers go on before the rows are rescaled. The new scale is selected
      // synchronously first, so the later SetRemapScale builds RemapScale for it.
      if (string.IsNullOrEmpty(oldScale) || string.IsNullOrEmpty(newScale) || oldScale == newScale || _overlayItems == null)
        return;
      // make sure the new series is in _evalScaleItems
      UpdateScaleIndex(newScale);
      string inScale = ParseScale(oldScale, "-", " ", "1");
      if (string.IsNullOrEmpty(inScale) || !IsValidScale(inScale))
        return;
      string outScale = ParseScale(newScale, "-", " ", "1");
      if (string.IsNullOrEmpty(outScale) || !IsValidScale(outScale))
        return;
      // Each row's remaps and the shown remaps before the pass, put back if the pass fails.
      var oldRemaps = _overlayItems.Select(it => (it, it.RemapList)).ToList();
      var oldRemapItems = _remapItems;
      try
      {
        foreach (var overlay_row in _overlayItems)
        {
          if (overlay_row.RemapList != null)
          {
            // Scale values are sent in list order, and results are matched back to rows by
            // position.
            string[] oldValues = overlay_row.RemapList.Select(it => it.ScaleValue).ToArray();
            var ret = await TransformScaleValuesAsync(inScale, outScale, oldValues);
            if (oldValues == null || ret == null)
              return;
            List<string> outValues = new List<string>();
            foreach (var ii in ret)
            {
              if (ii != null)
              {
                string outS = ii.ToString();
                outValues.Add(outS);
              }
            }
            ObservableCollection<RemapRow> ris = new ObservableCollection<RemapRow>();
            for (int i = 0; i < overlay_row.RemapList.Count(); i++)
            {
              RemapRow rmrow = new RemapRow(overlay_row.RemapList[i].FieldValue, overlay_row.RemapList[i].ScaleValue);
              // A returned "Restricted" or "Nodata" (in any case), or a missing result, leaves
              // that remap's previous scale value.
              if (i < outValues.Count() && !string.Equals(outValues[i], "Restricted", StringComparison.InvariantCultureIgnoreCase) && !string.Equals(outValues[i], "Nodata", StringComparison.InvariantCultureIgnoreCase))
                rmrow.ScaleValue = outValues[i];
              ris.Add(rmrow);
            }
            overlay_row.RemapList = ris;
            // The shown remap table is replaced for each row in turn, so after the loop it holds
            // the last row that had remaps.
            _remapItems = ris;
            notify(() => RemapItems);
          }
        }
        notify(() => OverlayItems);
        // Refreshes RemapScale, the tooltip and the value text for the new scale.
        SetRemapScale();
        SetEvalScaleToolTip(newScale);
        UpdateValues();
      }
      catch (Exception ex)
      {
        // A failed pass leaves the table on the old scale: no row keeps a half-done transform.
        foreach (var (overlay_row, remaps) in oldRemaps)
          overlay_row.RemapList = remaps;
        _remapItems = oldRemapItems;
        notify(() => RemapItems);
        // Reselects the old scale so that the selection matches the restored remaps.
        UpdateScaleIndex(oldScale);
        notify(() => OverlayItems);
        DialogManager.ShowMessageBox(ex.Message, Resources.saWOV_ErrorTitle,
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    #endregion

    #region overlayItems

    /// <summary>
    /// Adds up influences made only of digits; empty, decimal or signed text is skipped, so "40",
    /// "35.5" and "25" give 65. The result is stored as a string for the SumInflu binding.
    /// </summary>
    public void ComputeSumOfInfluences()
    {
      if (_overlayItems != null)
      {
        int sum = 0;
        foreach (var item in _overlayItems)
        {
          if (!string.IsNullOrEmpty(item.PctInflu))
          {
            if (item.PctInflu.All(char.IsDigit))
              sum += Convert.ToInt32(item.PctInflu);
          }
        }
        _sumInflu = sum.ToString();
        notify(() => SumInflu);
      }
    }

    /// <summary>
    /// Reverses only the selected row's scale values that are not Restricted or Nodata and leaves
    /// those two in place; for example, 3, 5, Restricted, 9 becomes 9, 5, Restricted, 3.
    /// </summary>
    public void ReverseScaleValues()
    {
      // don't attempt to reverse if there are no active layers or only 1 overlay row (with no RemapList items)
      if (_overlayItems == null || (_overlayItems != null && _overlayItems.Count() == 0))
        return;
      if (_overlayIndex < 0 || _overlayIndex >= _overlayItems.Count())
        return;
      var item = _overlayItems.ElementAt(_overlayIndex);
      if (item == null)
        return;
      // reverse scale values in the selected layer's remap
      if (item.RemapList == null)
        return;
      List<string> items = new List<string>();
      foreach (var ii in item.RemapList)
      {
        if (!string.Equals(ii.ScaleValue, "Restricted", StringComparison.InvariantCultureIgnoreCase) &&
          !string.Equals(ii.ScaleValue, "Nodata", StringComparison.InvariantCultureIgnoreCase))
          items.Add(ii.ScaleValue);
      }
      if (items.Count == 0)
        return;
      string[] rev = items.ToArray().Reverse().ToArray();
      int i = 0;
      // New RemapRow objects in a new collection replace the row's list, so the row's RemapList
      // setter raises its change notification.
      ObservableCollection<RemapRow> ris = new ObservableCollection<RemapRow>();
      foreach (var ii in item.RemapList)
      {
        RemapRow rmrow = new RemapRow(ii.FieldValue, ii.ScaleValue);
        if (!string.Equals(ii.ScaleValue, "Restricted", StringComparison.InvariantCultureIgnoreCase) &&
          !string.Equals(ii.ScaleValue, "Nodata", StringComparison.InvariantCultureIgnoreCase))
        {
          rmrow.ScaleValue = rev[i];
          i++;
        }
        ris.Add(rmrow);
      }
      item.RemapList = ris;
      _remapItems = ris;
      notify(() => RemapItems);
    }

    /// <summary>
    /// Load Overlay Table Settings
    /// </summary>
    public async void LoadFromTable()
    {
      // The dialog offers .txt files and all files and picks one existing file.
      string fileExt = ".txt";
      BrowseProjectFilter filter = new BrowseProjectFilter();
      BrowseProjectFilter textFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_textFiles_txt");
      textFilter.FileExtension = fileExt;
      filter.Filters.Add(textFilter);
      BrowseProjectFilter allFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
      allFilter.FileExtension = string.Empty;
      filter.Filters.Add(allFilter);

      BrowseEnvironment browseEnv = new BrowseEnvironment(filter);
      browseEnv.Title = Resources.saWOV_LoadTablePrompt;
      browseEnv.IsMultipleSelect = false;
      browseEnv.SaveLocation = false;
      browseEnv.IsSaveMode = false;

      bool? ret = BrowseDialog.ShowDialog(browseEnv);
      if (!ret.HasValue || ret.Value == false)
        return;
      if (browseEnv.SelectedItems == null || browseEnv.SelectedItems.Count() < 1)
        return;

      Item item = browseEnv.SelectedItems.FirstOrDefault();
      if (item == null)
        return;

      INativePropertySet pProperties;
      // The service parses the file on QueuedTask into a property set keyed by the constants
      // above.
      pProperties = await LoadFromTableAsync(item.Path);
      if (pProperties == null)
      {
        DialogManager.ShowMessageBox(Resources.saWOV_LoadTableError, Resources.saWOV_ErrorTitle,
          MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }
      bool validTable = (bool)pProperties.GetValue(ValidOverlayTable);
      string loadError = (string)pProperties.GetValue(LoadErrorMessage);
      string evalscale = (string)pProperties.GetValue(EvaluationScale);
      string[] outLayers = pProperties.GetValue(OverlayLayers) as string[];
      string[] outInfluences = pProperties.GetValue(OverlayInflus) as string[];
      string[] outFields = pProperties.GetValue(OverlayFields) as string[];
      int[] outFTypes = pProperties.GetValue(OverlayFieldTypes) as int[];
      string[] outRemaps = pProperties.GetValue(OverlayRemaps) as string[];

      // The table is rejected when the service marks it invalid or when any array or the scale is
      // missing; the service's own error text is shown when it gave one.
      if (!validTable || outLayers == null || outInfluences == null || outFields == null ||
        outFTypes == null || outRemaps == null || string.IsNullOrEmpty(evalscale))
      {
        string errMsg = loadError;
        if (string.IsNullOrEmpty(loadError))
          errMsg = Resources.saWOV_LoadTableError;
        DialogManager.ShowMessageBox(errMsg, Resources.saWOV_ErrorTitle,
          MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      Map map = null;
      IInternalMappingModule MappingInternal = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
      if (MappingInternal != null && MappingInternal.ActiveMapView != null)
        map = MappingInternal.ActiveMapView.Map;
      ISpatialAnalystService saService = ServiceManager.Find<ISpatialAnalystService>();
      ObservableCollection<OverlayRow> overlayRows = new ObservableCollection<OverlayRow>();
      // One record per layer; the other arrays are read at the same index.
      int nrecs = outLayers.Length;
      bool[] isInteger = new bool[nrecs];
      using (var progDlg = new ProgressDialog(Resources.saWOV_LoadingTable, false))
      {
        var cxlProgSrc = new CancelableProgressorSource(progDlg);
        progDlg.Show();
        for (int i = 0; i < nrecs; i++)
        {
          // A record counts as integer unless a check below shows otherwise, so a source that
          // can't be resolved draws no warning.
          isInteger[i] = true;
          string path = outLayers[i];
          string dataConn = string.Empty;
          if (map != null)
          {
            // A record whose name is found in the active map takes its data connection and a
            // workspace-plus-dataset path from that layer.
            IReadOnlyList<Layer> found_map_layers = map.FindLayers(outLayers[i], true);
            if (found_map_layers != null && found_map_layers.Count() > 0)
            {
              var lyr = found_map_layers.First();
              if (lyr != null)
              {
                RasterLayer rasLyr = null;
                // For raster layers, the integer test is whether the layer definition has an
                // attribute table.
                if (lyr != null && ((IInternalLayer)lyr).LayerType == typeof(CIMRasterLayer).Name)
                  rasLyr = lyr as RasterLayer;
                if (rasLyr != null)
                {
                  var definition = await QueuedTask.Run(() => rasLyr.GetDefinition());
                  CIMRasterLayer rDef = definition == null ? null : definition as CIMRasterLayer;
                  isInteger[i] = rDef != null && rDef.AttributeTable != null;
                }
                dataConn = await QueuedTask.Run(() => XmlUtil.SerializeCartoXObject(lyr.GetDataConnection()));
                path = await QueuedTask.Run(() =>
                {
                  string pth = string.Empty;
                  CIMDataConnection dataCon = lyr.GetDataConnection();
                  if (dataCon != null && MappingInternal != null)
                  {
                    string wkspace = MappingInternal.QueryWorkspaceFromDataConnection(dataCon);
                    string dsName = MappingInternal.QueryDatasetNameFromDataConnectionAsync(dataCon).Result;
                    pth = System.IO.Path.Combine(wkspace, dsName);
                  }
                  return pth;
                });
              }
            }
          }

          // Otherwise the path is resolved through item info, and the service reports whether the
          // dataset is integer.
          if (string.IsNullOrEmpty(dataConn))
          {
            ItemInfoValue? itemInfo = ItemInfoHelper.GetItemInfoValue(path);
            if (itemInfo.HasValue && itemInfo.HasValue)
            {
              dataConn = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(itemInfo);
              if (!string.IsNullOrEmpty(dataConn))
              {
                bool isTable;
                saService.ValidateQueryDataset(dataConn, out isTable, out isInteger[i]);
              }
            }
          }

          // Remaps are stored as "value scale" pairs joined by ';'; for example, "1 3;2 5" gives
          // rows mapping 1 to 3 and 2 to 5.
          string[] remaps = outRemaps[i].Split(';');
          // A row saved before a field was chosen has no remaps and is read back without a list.
          ObservableCollection<RemapRow> remRows = string.IsNullOrEmpty(outRemaps[i]) ? null : new ObservableCollection<RemapRow>();
          for (int j = 0; remRows != null && j < remaps.Count(); j++)
          {
            string[] vals = remaps[j].Split(' ');
            RemapRow rmrow = new RemapRow(vals[0], vals[1]);
            remRows.Add(rmrow);
          }
          // Loaded rows use the file's layer name as both names and get no field list.
          OverlayRow row = new OverlayRow(string.Empty, path, outLayers[i], outLayers[i],
            outInfluences[i], outFields[i], (esriFieldType)outFTypes[i], null, remRows, this);
          overlayRows.Add(row);
        }
        progDlg.Hide();
      }
      if (overlayRows.Count() == 0)
      {
        DialogManager.ShowMessageBox(Resources.saWOV_LoadTableError + ": " + Resources.saWOV_LayerItemsError, Resources.saWOV_ErrorTitle,
          MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }
      // Non-integer inputs only draw a warning, one message per record; their rows stay in the
      // table.
      for (int i = 0; i < nrecs; i++)
      {
        if (!isInteger[i])
        {
          DialogManager.ShowMessageBox(outLayers[i] + Resources.saWOV_NotIntRaster,
            Resources.saWOV_WarningTitle,
            MessageBoxButton.OK, MessageBoxImage.Warning);
        }
      }
      // The first row is selected and its remaps are shown.
      _remapItems = overlayRows.ElementAt(0).RemapList;
      notify(() => RemapItems);
      _remapIndex = 0;
      notify(() => RemapIndex);
      // The old collection is cleared before it is replaced, so anything still bound to it sees an
      // empty table.
      _overlayItems.Clear();
      _overlayItems = overlayRows;
      notify(() => OverlayItems);
      _overlayIndex = 0;
      notify(() => OverlayIndex);

      _evalScaleIndex = 0;
      // The file's "min max inc" scale selects a listed entry with the same value, or is added and
      // selected; "1 9 1" selects the fixed 1 - 9 scale. With fewer than three parts, the first
      // scale stays selected.
      string[] ss = evalscale.Split(' ');
      if (ss.Length >= 3 && _evalScaleItems != null && _evalScaleItems.Count() > 0)
      {
        EvaluationScaleEntry scen = new EvaluationScaleEntry(ss[0], ss[1], ss[2]);
        EvaluationScaleEntry en = _evalScaleItems.Find(x => x.GetValue() == scen.GetValue());
        if (en != null)
        {
          _evalScaleIndex = _evalScaleItems.IndexOf(en);
        }
        else
        {
          _evalScaleItems.Add(scen);
          _evalScaleIndex = _evalScaleItems.Count() - 1;
        }
      }
      ComputeSumOfInfluences();
      UpdateValues();
    }

    /// <summary>
    /// Save Overlay Table Settings
    /// </summary>
    public async void SaveToTable()
    {
      // Nothing is saved for an empty table or when the service or its property set is
      // unavailable; these checks run before the dialog opens.
      if (_overlayItems == null || (_overlayItems != null && _overlayItems.Count() == 0))
        return;
      ISpatialAnalystService saService = ServiceManager.Find<ISpatialAnalystService>();
      if (saService == null)
        return;
      INativePropertySet pProperties = saService.CreateNativePropertySet();
      if (pProperties == null)
        return;

      string fileExt = ".txt";
      BrowseProjectFilter filter = new BrowseProjectFilter();
      BrowseProjectFilter textFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_textFiles_txt");
      textFilter.FileExtension = fileExt;
      filter.Filters.Add(textFilter);
      BrowseProjectFilter allFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
      allFilter.FileExtension = string.Empty;
      filter.Filters.Add(allFilter);

      BrowseEnvironment browseEnv = new BrowseEnvironment(filter);
      browseEnv.Title = Resources.saWOV_SaveTablePrompt;
      browseEnv.IsMultipleSelect = false;
      browseEnv.SaveLocation = true;
      browseEnv.IsSaveMode = true;

      bool? ret = BrowseDialog.ShowDialog(browseEnv);
      if (!ret.HasValue || ret.Value == false)
        return;
      // SelectedText is the save path entered in the dialog.
      string saveFile = browseEnv.SelectedText;
      if (string.IsNullOrEmpty(saveFile))
        return;

      List<string> ovrPaths = new List<string>();
      List<string> ovrLayers = new List<string>();
      List<string> ovrFields = new List<string>();
      List<string> ovrInflus = new List<string>();
      List<string> ovrRemaps = new List<string>();
      List<int> ovrFTypes = new List<int>();
      foreach (var row in _overlayItems)
      {
        // A row whose CIMPath is a layer in the active map is saved with that layer's
        // workspace-plus-dataset path instead of DataPath.
        string vpath = row.DataPath;
        if (MappingInternal != null && MappingInternal.ActiveMapView != null && MappingInternal.ActiveMapView.Map != null)
        {
          Layer lyr = MappingInternal.ActiveMapView.Map.FindLayer(row.CIMPath, true);
          if (lyr != null)
          {
            vpath = await QueuedTask.Run(() =>
            {
              string pth = string.Empty;
              CIMDataConnection dataCon = lyr != null ? lyr.GetDataConnection() : null;
              if (dataCon != null)
              {
                string wkspace = MappingInternal.QueryWorkspaceFromDataConnection(dataCon);
                string dsName = MappingInternal.QueryDatasetNameFromDataConnectionAsync(dataCon).Result;
                pth = System.IO.Path.Combine(wkspace, dsName);
              }
              return pth;
            });
          }
        }
        ovrPaths.Add(vpath);
        ovrLayers.Add(row.LayerName);
        ovrFields.Add(row.FieldName);
        ovrFTypes.Add((int)row.FieldType);
        // The percent is stored as a fraction; for example, "50" becomes "0.5".
        string ovrInflu = Convert.ToString(Convert.ToDouble(row.PctInflu) / 100.0);
        ovrInflus.Add(ovrInflu);
        int cnt = 0;
        string remaps = string.Empty;
        // Remaps are joined as "value scale" pairs with ';', the form LoadFromTable splits. A row
        // without remaps saves an empty string, which is read back as no list.
        if (row.RemapList != null)
        foreach (var irow in row.RemapList)
        {
          if (cnt > 0)
            remaps += ";";
          remaps += irow.FieldValue + " " + irow.ScaleValue;
          cnt++;
        }
        ovrRemaps.Add(remaps);
      }

      // Falls back to "1 9 1" when no scale exists; otherwise uses the selected entry's min, max
      // and step.
      string evalScale = "1 9 1";
      if (_evalScaleItems != null && _evalScaleItems.Count() > 0)
      {
        EvaluationScaleEntry els = _evalScaleItems[_evalScaleIndex];
        evalScale = els.EvalMin + " " + els.EvalMax + " " + els.EvalInc;
      }
      pProperties.AddKeyValue(OverlayFile, saveFile);
      pProperties.AddKeyValue(OverlayPaths, ovrPaths.ToArray());
      pProperties.AddKeyValue(OverlayLayers, ovrLayers.ToArray());
      pProperties.AddKeyValue(OverlayFields, ovrFields.ToArray());
      pProperties.AddKeyValue(OverlayFieldTypes, ovrFTypes.ToArray());
      pProperties.AddKeyValue(OverlayInflus, ovrInflus.ToArray());
      pProperties.AddKeyValue(OverlayRemaps, ovrRemaps.ToArray());
      pProperties.AddKeyValue(EvaluationScale, evalScale);
      try
      {
        await SaveToTableAsync(pProperties);
        await QueuedTask.Run(() =>
        {
          // The parent folder is refreshed after writing, so the new file shows among the project
          // items.
          string parentFull = Path.GetDirectoryName(saveFile);
          Project.Current.GetInternal().RefreshProjectItemsAsync(parentFull);
        });
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox(ex.Message, Resources.saWOV_ErrorTitle,
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    #endregion // overlayItems

    public async void AddDatasetsToOverlayTable()
    {
      // Browse filters come from the value's domainFilter items.
      XElement dtxml = _typeXml.Element("domain").Element("domain");
      string vtname = _typeXml.Element("datatype").Attribute("name").Value;
      XElement domainFilter = _valueXml.Element("domainFilter");
      string[] datatypes = new string[] { "GPRasterLayer", "GPMosaicLayer" };

      if (dtxml == null || vtname == null || domainFilter == null)
        return;

      var theFilters = domainFilter.Elements("item").
        Select(it => BrowseProjectFilter.GetFilter(it.Value)).Where(it => it != null);

      // The second createBrowserDialog argument is true when the type's domain filter lists a
      // datatype item named GPRasterLayer or GPMosaicLayer.
      bool includeVectorsInDomain = dtxml.Element("domainFilter").Elements("item").
        Where(it => { var type = it.Attribute("type"); return type != null && type.Value == "datatype"; }).
        Select(it => it.Value).ToArray().Intersect(datatypes).Count() > 0;
      var browseEnv = FiltersUtil.createBrowserDialog(theFilters, includeVectorsInDomain);
      browseEnv.IsMultipleSelect = true;

      browseEnv.Title = Resources.saWOV_InputRasters;

      bool? ret = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(browseEnv);
      if (!ret.HasValue || ret.Value == false)
        return;
      var items = browseEnv.SelectedItems;
      if (items == null)
        return;
      var saService = ServiceManager.Find<ISpatialAnalystService>();
      if (saService == null)
        return;
      foreach (Item raster in items)
      {
        if (raster != null)
        {
          bool isInteger = false;
          string str = string.Empty;
          // The integer check uses the item's data connection when item info yields one, and
          // otherwise its path.
          ItemInfoValue? itemInfo = ItemInfoHelper.GetItemInfoValue(raster.Path);
          if (itemInfo.HasValue && itemInfo.HasValue)
          {
            str = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(itemInfo);
          }
          if (string.IsNullOrEmpty(str))
            str = raster.Path;
          bool isTable;
          saService.ValidateQueryDataset(str, out isTable, out isInteger);
          // Non-integer items are reported and skipped.
          if (!isInteger)
          {
            DialogManager.ShowMessageBox(raster.Path + Resources.saWOV_NotIntRaster,
              Resources.saWOV_WarningTitle,
              MessageBoxButton.OK, MessageBoxImage.Warning);
            continue;
          }
          bool isURL = raster.Path.StartsWith("https://") || raster.Path.StartsWith("http://");
          if (isInteger)
          {
            // Only raster, geodatabase and layer items, or http and https paths, are added.
            if ((raster is RasterItem ||
              raster is GDBItem ||
              raster is LayerItem
              )
              || isURL)
            {
              if (_overlayItems != null)
              {
                string vpath = raster.Path;
                // Duplicates are found by display name, so two datasets with the same name in
                // different folders add only the first.
                string dsName = raster.Name.Replace("__", "_");

                int nItems = _overlayItems.Count();
                if (nItems > 0)
                {
                  OverlayRow[] xOrows = _overlayItems.Where(it => it.DisplayName == dsName).ToArray();
                  if (xOrows != null && xOrows.Count() > 0)
                    continue;
                }

                // The first row added to an empty table gets 100 percent influence; later rows
                // start at 0. Every new row gets the field placeholder "#" and no remaps.
                string valInfluence = "0";
                if (nItems == 0)
                  valInfluence = "100";
                OverlayRow row = new OverlayRow(string.Empty, vpath, dsName,
                  dsName, valInfluence, "#", esriFieldType.esriFieldTypeInteger, null, null, this);
                if (row != null)
                {
                  _overlayItems.Add(row);
                }
                if (nItems == 0)
                {
                  // The first row is selected so that its details show.
                  _overlayIndex = 0;
                  notify(() => OverlayIndex);
                }
              }
            }
          }
        }
      }
      ComputeSumOfInfluences();
      UpdateValues();
    }

    public void AddLayersToOverlayTable()
    {
      // Closes the picker popup and adds every checked layer and variable. The picker path, a
      // layer URI or a variable key, becomes the row's CIMPath, which UpdateValues prefers to
      // DataPath.
      _showPopup = false;
      notify(() => ShowPopup);
      var remapList = RemapScale.ToList();
      List<input_list_item> layersVars = _inputLayers.ToList();
      layersVars.AddRange(_inputVariables.ToList());
      foreach (input_list_item ii in layersVars)
      {
        if (ii.IsSelected)
        {
          int nItems = _overlayItems.Count();
          // Doubled underscores in UniqueName are undone, and the name is compared with existing
          // rows to skip duplicates.
          string lyrName = ii.UniqueName.Replace("__", "_");
          if (nItems > 0)
          {
            OverlayRow[] orows = _overlayItems.Where(it => it.DisplayName == lyrName).ToArray();
            if (orows != null && orows.Count() > 0)
              continue;
          }
          string valInfluence = "0";
          if (nItems == 0)
            valInfluence = "100";
          OverlayRow row = new OverlayRow(ii.path, string.Empty, lyrName,
            lyrName, valInfluence, "#", esriFieldType.esriFieldTypeInteger, null, null, this);
          _overlayItems.Add(row);
          if (nItems == 0)
          {
            _overlayIndex = 0;
            notify(() => OverlayIndex);
          }
        }
      }
      ComputeSumOfInfluences();
      UpdateValues();
    }

    #region IDropTarget

    void IDropTarget.OnDragOver(DropInfo dropInfo)
    {
      // Every drag is accepted as a copy.
      dropInfo.Effects = DragDropEffects.Copy;
    }

    void IDropTarget.OnDrop(DropInfo dropInfo)
    {
      // No DragInfo means the drag came from outside the application; only the first dropped file
      // is used, as the whole control value.
      if (dropInfo.DragInfo == null)
      {
        // files dropped from outside the application
        if (dropInfo.Data is DataObject && (dropInfo.Data as DataObject).ContainsFileDropList())
          Value = (dropInfo.Data as DataObject).GetFileDropList()[0];
        return;
      }
      if (dropInfo.DragInfo.Data != null)
      {
        // Layers dragged from the contents pane arrive as a list inside TOCDragData.
        TOCDragData dragData = dropInfo.DragInfo.Data as TOCDragData;
        if (dragData != null)
        {
          IList content = dragData.DraggedContent as IList;
          if (content != null)
            InsertDroppedLayers(content);
        }
      }
    }

    /// <summary>
    /// async void: each dropped item is awaited in turn. Raster layers must have an attribute table
    /// in the active map to pass the integer check. Contents-pane sources are looked up by ID.
    /// Items whose name is already in the table are skipped.
    /// </summary>
    async private void InsertDroppedLayers(IList vm)
    {
      if (vm == null)
        return;

      // retrieve data connection, data source of dragged layers
      Map map = null;
      IInternalMappingModule MappingInternal = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
      if (MappingInternal != null && MappingInternal.ActiveMapView != null)
        map = MappingInternal.ActiveMapView.Map;

      for (int i = 0; i < vm.Count; i++)
      {
        if (_overlayItems == null)
          _overlayItems = new ObservableCollection<OverlayRow>();
        // Counted before this item is added, so only an item dropped onto an empty table gets 100
        // percent influence.
        int nItems = _overlayItems.Count();
        // Raster -- dragged from catalog ?
        RasterLayer rasLyr = null;
        if (vm[i] is IInternalLayer && (vm[i] as IInternalLayer).LayerType == typeof(CIMRasterLayer).Name)
          rasLyr = vm[i] as RasterLayer;
        if (rasLyr != null)
        {
          bool isInteger = false;
          string dsName = rasLyr.Name;
          if (rasLyr != null && map != null)
          {
            // A raster that is not found in the active map, or dropped with no active map, fails
            // the integer check and is skipped with a warning.
            Layer lyr = map.FindLayer(rasLyr.URI, true);
            if (lyr != null)
            {
              var definition = await QueuedTask.Run(() => lyr.GetDefinition());
              CIMRasterLayer rDef = definition == null ? null : definition as CIMRasterLayer;
              isInteger = rDef != null && rDef.AttributeTable != null;
            }
          }
          if (!isInteger)
          {
            DialogManager.ShowMessageBox(dsName + Resources.saWOV_NotIntRaster,
              Resources.saWOV_WarningTitle,
              MessageBoxButton.OK, MessageBoxImage.Warning);
            continue;
          }
          // The path is workspace plus dataset name from the layer's data connection, read on
          // QueuedTask.
          string vpath = await QueuedTask.Run(() =>
          {
            string pth = string.Empty;
            CIMDataConnection dataCon = rasLyr.GetDataConnection();
            if (dataCon != null && MappingInternal != null)
            {
              string wkspace = MappingInternal.QueryWorkspaceFromDataConnection(dataCon);
              string dsname = MappingInternal.QueryDatasetNameFromDataConnectionAsync(dataCon).Result;
              pth = System.IO.Path.Combine(wkspace, dsname);
            }
            return pth;
          });
          if (nItems > 0)
          {
            OverlayRow[] orows = _overlayItems.Where(it => it.DisplayName == dsName).ToArray();
            if (orows != null && orows.Count() > 0)
              continue;
          }
          string valInfluence = "0";
          if (nItems == 0)
            valInfluence = "100";
          OverlayRow row = new OverlayRow(string.Empty, vpath, dsName,
            dsName, valInfluence, "#", esriFieldType.esriFieldTypeInteger, null, null, this);
          _overlayItems.Add(row);
        }

        // Layer from TOC?
        ITOCDragSource dragSource = vm[i] as ITOCDragSource;
        if (dragSource != null)
        {

          MapMember inLayer = dragSource.DraggedModel as MapMember;
          var lyr1 = ControlUtilities.MappingInternal.GetLayer(((IInternalMapMember)inLayer).ID);
          string lyrName = lyr1.Name.Replace("__", "_");
          if (nItems > 0)
          {
            OverlayRow[] orows = _overlayItems.Where(it => it.DisplayName == lyrName).ToArray();
            // A duplicate TOC layer is skipped, and the remaining dropped items are still added.
            if (orows != null && orows.Count() > 0)
              continue;
          }
          var ret = await MappingInternal.QueryLayerDataConnectionAsync(Project.Current.GetID(), lyr1.URI);
          // For a contents-pane source, the path is only the workspace of the layer's data
          // connection.
          string vpath = await MappingInternal.QueryWorkspaceFromDataConnectionAsync(ret);
          string valInfluence = "0";
          if (nItems == 0)
            valInfluence = "100";

          OverlayRow row = new OverlayRow(string.Empty, vpath, lyrName,
            lyrName, valInfluence, "#", esriFieldType.esriFieldTypeInteger, null, null, this);
          _overlayItems.Add(row);
        }
        // Selects the first row when the table was empty before this item.
        if (nItems == 0)
        {
          _overlayIndex = 0;
          notify(() => OverlayIndex);
        }
      }
      ComputeSumOfInfluences();
      UpdateValues();
    }

    #endregion // IdropTarget

    #region selectInputsCommands

    public void ToggleSelectAllLayers()
    {
      // If every item in a list is checked, all are unchecked; otherwise all are checked. An empty
      // list counts as all checked. Layers and variables are toggled separately. input_list_item
      // raises no change events, so the lists are refilled with new items to show the new state.
      bool? sel;
      // toggle layers
      List<input_list_item> layersList = InputLayers.ToList();
      if (layersList.All(it => it.IsSelected == true))
        sel = false;
      else
        sel = true;
      InputLayers.Clear();
      layersList.ForEach(it =>
      {
        InputLayers.Add(new input_list_item()
        {
          LayerID = it.LayerID,
          IsSelected = (bool)sel,
          LayerName = it.LayerName,
          path = it.path,
          UniqueName = it.UniqueName
        });
      });

      // toggle input variables
      List<input_list_item> varList = InputVariables.ToList();
      if (varList.All(it => it.IsSelected == true))
        sel = false;
      else
        sel = true;
      InputVariables.Clear();
      varList.ForEach(it =>
      {
        InputVariables.Add(new input_list_item()
        {
          LayerID = it.LayerID,
          IsSelected = (bool)sel,
          LayerName = it.LayerName,
          path = it.path,
          UniqueName = it.UniqueName
        });
      });
    }

    #endregion

    public void SetEqualInfluenceValues()
    {
      // Gives each row the truncated equal share and the last row the remainder, so the total is
      // 100; three rows get 33, 33 and 34. Each PctInflu assignment also recomputes the sum and
      // the value text through the row's host.
      int nInputs = _overlayItems.Count();
      // compute equal influence per layer
      int pctInflu = (int)(((nInputs > 0) ? (1.0 / (double)nInputs) : 1.0) * 100.0);
      int cnt = 0;
      int totalItems = _overlayItems.Count();
      foreach (var item in _overlayItems)
      {
        if (cnt < totalItems - 1)
          item.PctInflu = Convert.ToString(pctInflu);
        else
          // add remainder to last influence
          item.PctInflu = Convert.ToString(100 - pctInflu * (nInputs - 1));
        cnt++;
      }
      ComputeSumOfInfluences();
      UpdateValues();
    }

    #region controlValueOverrides

    public override string getValueRaw()
    {
      // Rebuilds the value text first when a scale value was edited in place.
      if (_remapDirty)
        UpdateValues();
      return Value;
    }

    /// <summary>
    /// Syncs the xml values.
    /// </summary>
    /// <param name="val">The val.</param>
    public override void setValueRaw(string val)
    {
      // Empty text leaves the table as it is.
      if (string.IsNullOrEmpty(val))
        return;

      // Note: Initialize input layers here, not in constructor, because layers may
      // not be defined yet in an external standalone application.
      InitInputList();

      // parse val and set the gui values
      int olayIndex = _overlayIndex;
      // The selected index is kept and restored after the rows are rebuilt, and reset to 0 when
      // out of range.
      _overlayItems.Clear();
      // Rows are read from _valueXml, not from val; val reaches the base class only at the end.
      if (_valueXml != null)
      {
        // update evaluation scale
        XElement vals = _valueXml.Element("wov-values");
        if (vals != null)
        {
          // The scale attribute is "min max inc". A matching entry is selected; otherwise one is
          // added, so "1 20 1" adds a 1 - 20 entry.
          string scale = vals.Attribute("scale").Value;
          string[] evalItems = scale.Split(' ');
          EvaluationScaleEntry pEntry = _evalScaleItems.Find(x => x.EvalMin == evalItems[0] &&
            x.EvalMax == evalItems[1] && x.EvalInc == evalItems[2]);
          if (pEntry == null)
          {
            if (evalItems.Count() == 3)
            {
              EvaluationScaleEntry newEntry = new EvaluationScaleEntry(evalItems[0],
              evalItems[1], evalItems[2]);
              _evalScaleItems.Add(newEntry);
              pEntry = newEntry;
            }
          }
          _evalScaleIndex = _evalScaleItems.IndexOf(pEntry);
          notify(() => EvalScaleItems);
        }
        // RemapScale is refreshed for the selected scale before the rows are built.
        SetRemapScale();

        // update overlay table
        foreach (XElement row in _valueXml.Element("wov-values").Elements("wov-row"))
        {
          XAttribute cpath = row.Attribute("cimPath");
          string cimp = cpath != null ? cpath.Value : string.Empty;
          XAttribute dpath = row.Attribute("catalogPath");
          string ctlgp = dpath != null ? dpath.Value : string.Empty;
          string lname = row.Attribute("layerName").Value;
          string uname = row.Attribute("uniqueName").Value;
          string flname = row.Attribute("fieldName").Value;
          // fieldType holds the numeric esriFieldType, and fieldList is separated by '|'.
          esriFieldType ftype = (esriFieldType)Convert.ToInt32(row.Attribute("fieldType").Value);
          List<string> ffields = row.Attribute("fieldList").Value.Split('|').ToList();
          // Influence is stored as a fraction and shown as a whole percent; Convert.ToInt32 rounds
          // the product, so "0.35" becomes "35".
          string influ = Convert.ToInt32(Convert.ToDouble(row.Attribute("influence").Value) * 100.0).ToString();
          ObservableCollection<RemapRow> remrow = new ObservableCollection<RemapRow>();
          foreach (XElement remap in row.Element("remap").Elements("remap-item"))
          {
            string invalue = remap.Attribute("inValue").Value;
            string outvalue = remap.Attribute("outValue").Value;
            RemapRow rmrow = new RemapRow(invalue, outvalue);
            remrow.Add(rmrow);
          }
          // find the matching input to get its display name
          string dsname = lname;
          input_list_item listItem;
          // When input variables exist, the row is matched to the variable whose key is "$MB="
          // plus the unique name, or the layer name if that is empty. Otherwise it is matched to a
          // map layer by name. A match supplies the display name.
          if (_inputVariables.Count() > 0)
          {
            string mdvars = string.Format("$MB={0}", lname);
            if (!string.IsNullOrEmpty(uname))
              mdvars = string.Format("$MB={0}", uname);
            listItem = _inputVariables.FirstOrDefault(it => it.path == mdvars);
          }
          else
          {
            string name = lname;
            if (!string.IsNullOrEmpty(uname))
              name = uname;
            listItem = _inputLayers.FirstOrDefault(it => it.LayerName == name);
          }
          if (listItem != null)
            dsname = listItem.UniqueName;
          // Doubled underscores are undone in the stored names.
          string outuname = lname.Replace("__", "_");
          string outdname = dsname.Replace("__", "_");
          OverlayRow orw = new OverlayRow(cimp, ctlgp, outuname,
            outdname, influ, flname, ftype, ffields, remrow, this);
          _overlayItems.Add(orw);
          notify(() => OverlayItems);
        }
        _overlayIndex = olayIndex;
        if (_overlayIndex < 0 || _overlayIndex >= _overlayItems.Count)
          _overlayIndex = 0;
        notify(() => OverlayIndex);
        SelectOverlayRow();
        ComputeSumOfInfluences();
      }
      base.setValueRaw(val);
    }

    /// <summary>
    /// The five built-in scales, each with step 1: 1 - 9, 1 - 10, 1 - 100, 1 - 5 and 1 - 3.
    /// RevertScaleEntry never removes these.
    /// </summary>
    private List<EvaluationScaleEntry> GetFixedScaleEntries()
    {
      string[] minVals = new string[] { "1", "1", "1", "1", "1" };
      string[] maxVals = new string[] { "9", "10", "100", "5", "3" };

      List<EvaluationScaleEntry> entries = new List<EvaluationScaleEntry>();
      for (int i = 0; i < minVals.Count(); i++)
      {
        EvaluationScaleEntry entry = new EvaluationScaleEntry(minVals[i], maxVals[i], "1");
        entries.Add(entry);
      }
      return entries;
    }

    #endregion // controlValueOverrides

    #region overlayItemsMethods

    /// <summary>
    /// Copies the selected row into the side panels: its field list, and its field's position, or 0
    /// when the field is not in the list. When the row has remaps, RemapItems gets a new collection
    /// holding the same RemapRow objects, so edits in the remap table change the row. Without
    /// remaps, the previous RemapItems stay shown.
    /// </summary>
    private void SelectOverlayRow()
    {
      // Update info for selected OverlayRow
      if (_overlayItems.Count == 0)
      {
        // An empty table clears the remap and field panels and leaves no field selected.
        if (_remapItems != null)
          _remapItems.Clear();
        // no overlay rows - clear field
        if (_fieldItems != null)
          _fieldItems.Clear();
        FieldIndex = -1;
        notify(() => FieldItems);
        notify(() => FieldIndex);
        return;
      }
      else
      {
        if (_overlayIndex < 0)
          _overlayIndex = 0;
      }
      OverlayRow item = _overlayItems.ElementAt(_overlayIndex);
      if (item == null)
        return;
      _fieldItems = item.FieldList;
      notify(() => FieldItems);
      if (item.FieldList != null)
        _fieldIndex = item.FieldList.IndexOf(item.FieldName);
      if (_fieldIndex < 0)
        _fieldIndex = 0;
      notify(() => FieldIndex);
      if (item.RemapList != null && item.RemapList.Count() > 0)
      {
        ObservableCollection<RemapRow> ris = new ObservableCollection<RemapRow>();
        foreach (var ii in item.RemapList)
        {
          ris.Add(ii);
        }
        _remapItems = ris;
        notify(() => RemapItems);
      }
    }

    /// <summary>
    /// Gets the type of the field.
    /// </summary>
    /// <param name="cimPath">The CIM path.</param>
    /// <param name="catalogPath">The catalog path.</param>
    /// <param name="fieldName">The field name.</param>
    /// <returns></returns>
    private async Task<esriFieldType> GetFieldType(string cimPath, string catalogPath, string fieldName)
    {
      try
      {
        // A negative type from the service draws a warning but is still returned, so callers check
        // for it; a COM failure is treated as an integer field.
        int ret = await this.GetRasterFieldTypeAsync(cimPath, catalogPath, fieldName);
        if (ret < 0)
          DialogManager.ShowMessageBox(Resources.saWOV_FieldTypeWarning, Resources.saWOV_FieldTypeCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
        return (esriFieldType)ret;
      }
      catch (COMException)
      {
        return esriFieldType.esriFieldTypeInteger;
      }
    }

    /// <summary>
    /// Gets the remap list.
    /// </summary>
    /// <param name="cimPath">The CIM path.</param>
    /// <param name="catalogPath">The catalog path.</param>
    /// <param name="field">The field.</param>
    /// <param name="fieldType">Type of the field.</param>
    /// <returns></returns>
    private async Task<ObservableCollection<RemapRow>> GetRemapList(string cimPath, string catalogPath, string field, esriFieldType fieldType)
    {
      // Builds one remap per unique field value, plus a final NODATA entry. A string value equal
      // to a scale value keeps that value. Any other string takes a counter that starts at the
      // scale minimum and steps by its increment, with values past the maximum set to the minimum;
      // on 1 - 3, A, B, C, D and NODATA map to 1, 2, 3, 1 and 1. A numeric value that is a scale
      // value keeps it, and any other takes the first scale value. A COM failure returns null.
      object[] ovals = null;
      try
      {
        ovals = await this.GetRasterFieldUniqueValuesAsync(cimPath, catalogPath, field);
      }
      catch (COMException)
      {
        return null;
      }

      List<string> valueStrings = new List<string>();
      if (ovals != null)
        valueStrings = new List<string>(ovals.Select(it => Convert.ToString(it)));
      valueStrings.Add("NODATA");
      List<string> list_of_scales = _remapScale.ToList();
      int cntr = _scaleMin;
      ObservableCollection<RemapRow> ris = new ObservableCollection<RemapRow>();
      foreach (string sValue in valueStrings)
      {
        string sScale;
        string hit = list_of_scales.Find(it => it == sValue);
        if (fieldType == esriFieldType.esriFieldTypeString)
        {
          if (hit != null)
            sScale = hit;
          else
          {
            if (cntr > _scaleMax)
              sScale = _scaleMin.ToString();
            else
              sScale = cntr.ToString();
          }
        }
        else
        {
          if (hit == null)
            sScale = list_of_scales[0];
          else
            sScale = hit;
        }

        // The counter advances for every value, including values matched to a scale value.
        cntr += _scaleInc;
        RemapRow rmrow = new RemapRow(sValue, sScale);
        ris.Add(rmrow);
      }
      return ris;
    }

    /// <summary>
    /// Builds the parameter value from the overlay table and evaluation scale.
    /// </summary>
    public void UpdateValues()
    {
      // With no rows, or no RemapScale yet, the value is cleared.
      if (_overlayItems == null || _remapScale == null || _overlayItems.Count() == 0)
      {
        base.setValueRaw("");
        notify(() => Value);
        _host.UpdateValue(this);
        return;
      }
      // Rows are joined by "; ", and each holds the layer, the influence, the quoted field and a
      // remap list in parentheses; then come ";" and the scale as "min max 1". One row for landuse
      // at 50 with field Value and remaps 1→3, 2→5 and NODATA→1 gives ('landuse' 50 'Value' (1 3;
      // 2 5;NODATA 1));1 9 1.
      string theScale = GetScaleItem(_evalScaleItems[_evalScaleIndex]);
      string scaleStr = ParseScale(theScale, "-", " ", "1");
      // Scale text that can't be parsed leaves the previous value in place.
      if (string.IsNullOrEmpty(scaleStr))
        return;

      int rowCnt = 0;
      string value = "(";
      List<OverlayRow> rows = _overlayItems.ToList();
      int nRows = rows.Count();
      foreach (var row in rows)
      {
        int remapCnt = 0;
        string remaps = "(";
        esriFieldType fieldType = row.FieldType;
        ObservableCollection<RemapRow> remapList = row.RemapList;
        // A row with no remaps writes (#).
        if (remapList == null)
          remaps += "#";
        else
        {
          int nRemaps = remapList.Count();
          foreach (var rm in remapList)
          {
            remapCnt++;
            string fieldValue = rm.FieldValue;
            // String field values are quoted, except NODATA.
            if (fieldType == esriFieldType.esriFieldTypeString && fieldValue != "NODATA")
              fieldValue = "'" + rm.FieldValue + "'";
            remaps = remaps + fieldValue + _space + rm.ScaleValue;
            // Pairs are separated by "; ", except the last gap, which is ";" with no space.
            if (remapCnt < nRemaps - 1)
              remaps = remaps + _delim + _space;
            else if (remapCnt < nRemaps)
              remaps += _delim;
          }
        }

        // The layer is written as CIMPath, else DataPath, else the quoted layer name. When input
        // variables exist, a non-empty path is replaced by the key of the variable keyed "$MB="
        // plus the display name or, failing that, the layer name.
        string path = string.Empty;
        if (!string.IsNullOrEmpty(row.CIMPath))
          path = row.CIMPath;
        else if (!string.IsNullOrEmpty(row.DataPath))
          path = row.DataPath;
        string layerStr = "'" + row.LayerName + "'";
        if (!string.IsNullOrEmpty(path) && _inputVariables != null)
        {
          if (_inputVariables.Count() > 0)
          {
            string mdvars = string.Format("$MB={0}", row.DisplayName);
            input_list_item mdItem = _inputVariables.FirstOrDefault(it => it.path == mdvars);
            if (mdItem == null)
            {
              mdvars = string.Format("$MB={0}", row.LayerName);
              mdItem = _inputVariables.FirstOrDefault(it => it.path == mdvars);
            }
            if (mdItem != null)
              path = mdItem.path;
          }
          layerStr = "'" + path + "'";
        }
        string fieldStr = "'" + row.FieldName + "'";
        value = value + layerStr + _space + row.PctInflu + _space + fieldStr + _space + remaps + ")";
        rowCnt++;
        if (rowCnt < nRows)
          value = value + _delim + _space;
      }
      value = value + ")" + _delim + scaleStr;
      _remapDirty = false;
      base.setValueRaw(value);
      notify(() => Value);
      _host.UpdateValue(this);
    }

    private async void SetRemapScale()
    {
      // async void: parses the selected scale into _scaleMin, _scaleMax and _scaleInc, using 0, 1
      // and 1 for parts that are not integers. It then asks the service for the scale's value list
      // and stores it as strings in RemapScale. Any failure is swallowed, leaving RemapScale as it
      // was.
      try
      {
        string theScale = GetScaleItem(_evalScaleItems[_evalScaleIndex]);
        string str = ParseScale(theScale, "-", " ", "1");
        if (!string.IsNullOrEmpty(str))
        {
          string[] ss = str.Split(' ');
          _scaleMin = 0;
          _scaleMax = 1;
          _scaleInc = 1;
          int min, max, inc;
          if (int.TryParse(ss[0], out min) && !string.IsNullOrEmpty(ss[0]))
            _scaleMin = Convert.ToInt32(ss[0]);
          if (int.TryParse(ss[1], out max) && !string.IsNullOrEmpty(ss[1]))
            _scaleMax = Convert.ToInt32(ss[1]);
          if (int.TryParse(ss[2], out inc) && !string.IsNullOrEmpty(ss[2]))
            _scaleInc = Convert.ToInt32(ss[2]);
          var ret = await GetEvaluationScaleListAsync(str);
          if (ret != null)
          {
            _remapScale = ret.Select(it => it.ToString()).ToList();
            notify(() => RemapScale);
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Updates the remap list.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void UpdateRemapList(string newValue)
    {
      // Sets one scale value of the selected row in place; the value text is not rebuilt here,
      // only marked dirty for getValueRaw.
      if (_overlayIndex < 0 || _remapIndex < 0)
        return;
      if (_overlayIndex < OverlayItems.Count && _remapIndex < OverlayItems[_overlayIndex].RemapList.Count)
      {
        _remapDirty = true;
        OverlayItems[_overlayIndex].RemapList[_remapIndex].ScaleValue = newValue;
      }
    }

    public async void ApplyFieldChanges(string fieldName)
    {
      // Switches the selected row to another field. The name is looked up in FieldItems, using
      // entry 0 when it is absent, and nothing more happens if that entry is already the row's
      // field. Otherwise the row gets the field's type and a new remap list from the service, and
      // then the panels and value text are refreshed. A negative type keeps the new field name but
      // leaves the old type and remaps.
      if (_overlayIndex < 0)
        return;
      OverlayRow ov = _overlayItems.ElementAt(_overlayIndex);
      if (ov == null)
        return;

      _fieldIndex = _fieldItems.IndexOf(fieldName);
      if (_fieldIndex < 0)
        _fieldIndex = 0;
      notify(() => FieldIndex);
      // return if field hasn't changed
      if (_fieldItems[_fieldIndex] == ov.FieldName)
        return;
      ov.FieldName = fieldName;

      esriFieldType eType = await GetFieldType(ov.CIMPath, ov.DataPath, fieldName);
      if (eType >= 0)
      {
        ov.FieldType = eType;
        ov.RemapList = await GetRemapList(ov.CIMPath, ov.DataPath, fieldName, eType);
        SelectOverlayRow();
        UpdateValues();
      }
    }

    /// <summary>
    /// Deletes the overlay table rows.
    /// </summary>
    public void DeleteOverlayTableRows()
    {
      if (_selectedRows != null)
      {
        // Removes the selected rows back to front by reference, ignoring rows no longer in the
        // table. It then selects the first row, or -1 when the table is empty, and refreshes the
        // panels, the sum and the value.
        for (int i = _selectedRows.Count - 1; i >= 0; i--)
        {
          int which_row = _overlayItems.IndexOf(_selectedRows[i] as OverlayRow);
          if (which_row >= 0 && which_row < _overlayItems.Count())
            _overlayItems.RemoveAt(which_row);
        }
        _overlayIndex = 0;
        if (_overlayItems.Count() <= 0)
          _overlayIndex = -1;
        notify(() => OverlayIndex);
        SelectOverlayRow();
        ComputeSumOfInfluences();
        UpdateValues();
      }
    }
    #endregion // overlayItemsMethods

    #region ControlServices

    /// <summary>
    /// Get Display Raster Field Type
    /// </summary>
    /// <param name="cimPath"></param>
    /// <param name="catalogPath"></param>
    /// <param name="fieldName"></param>
    /// <returns></returns>
    private Task<int> GetRasterFieldTypeAsync(string cimPath, string catalogPath, string fieldName)
    {
      // Without the service the type is 0; otherwise the call runs on QueuedTask, and COM errors
      // pass up to GetFieldType.
      ISpatialAnalystService saService = ServiceManager.Find<ISpatialAnalystService>();
      if (saService == null)
      {
        return Task.FromResult(0);
      }
      return QueuedTask.Run(() =>
      {
        int fType;
        try
        {
          fType = saService.GetRasterFieldType(cimPath, catalogPath, fieldName);
          return Task.FromResult(fType);
        }
        catch (COMException)
        {
          throw;
        }
      });
    }

    /// <summary>
    /// Get Display Raster Field unique values
    /// </summary>
    /// <param name="cimPath"></param>
    /// <param name="catalogPath"></param>
    /// <param name="fieldName"></param>
    /// <returns></returns>
    private Task<object[]> GetRasterFieldUniqueValuesAsync(string cimPath, string catalogPath, string fieldName)
    {
      // Without the service no values are returned; COM errors pass up to GetRemapList, which
      // returns null.
      ISpatialAnalystService saService = ServiceManager.Find<ISpatialAnalystService>();
      if (saService == null)
      {
        return Task.FromResult<object[]>(null);
      }
      return QueuedTask.Run(() =>
      {
        object[] vals;
        try
        {
          vals = saService.GetRasterFieldUniqueValues(cimPath, catalogPath, fieldName);
          return Task.FromResult(vals);
        }
        catch (COMException)
        {
          throw;
        }
      });
    }

    private Task<object[]> QueryRasterAttributeTableFieldsAsync(string dataConnectionXml, int[] fieldTypes)
    {
      // Returns the attribute table fields of the given data connection, filtered by field type
      // codes; a COM failure becomes a plain Exception.
      IRasterPropertiesService rasService = ServiceManager.Find<IRasterPropertiesService>();
      if (rasService == null)
        return null;
      return QueuedTask.Run(() =>
      {
        object[] names;
        try
        {
          names = rasService.QueryRasterAttributeTableFields(dataConnectionXml, fieldTypes);
          return names;
        }
        catch (COMException)
        {
          throw new Exception("Failed to get raster attribute table fields");
        }
      });
    }

    private Task<object[]> GetEvaluationScaleListAsync(string scale)
    {
      // A COM failure becomes a plain Exception, which SetRemapScale swallows.
      ISpatialAnalystService saService = ServiceManager.Find<ISpatialAnalystService>();
      if (saService == null)
      {
        return Task.FromResult<object[]>(null);
      }
      return QueuedTask.Run<object[]>(() =>
      {
        try
        {
          return Task.FromResult(saService.GetEvaluationScaleList(scale));
        }
        catch (COMException)
        {
          throw new Exception("Failed to get evaluation scale list");
        }
      });
    }

    private Task<object[]> TransformScaleValuesAsync(string oldScale, string newScale, string[] inValues)
    {
      // A COM failure becomes a plain Exception, which TransformScaleValues catches to restore the
      // old remaps.
      ISpatialAnalystService saService = ServiceManager.Find<ISpatialAnalystService>();
      if (saService == null)
      {
        return Task.FromResult<object[]>(null);
      }
      return QueuedTask.Run<object[]>(() =>
      {
        try
        {
          return Task.FromResult(saService.TransformScaleValues(oldScale, newScale, inValues));
        }
        catch (COMException)
        {
          throw new Exception("Failed to transform scale values");
        }
      });
    }

    private Task<INativePropertySet> LoadFromTableAsync(string catalogPath)
    {
      // The service parses the file on QueuedTask; a COM failure becomes a plain Exception.
      ISpatialAnalystService saService = ServiceManager.Find<ISpatialAnalystService>();
      if (saService == null)
      {
        return null;
      }
      return QueuedTask.Run<INativePropertySet>(() =>
      {
        try
        {
          return saService.LoadOverlayTableFromFile(catalogPath);
        }
        catch (COMException)
        {
          throw new Exception("Failed to load overlay table from file");
        }
      });
    }

    private Task<bool> SaveToTableAsync(INativePropertySet pProps)
    {
      // Returns false without the service; a COM failure becomes an Exception that SaveToTable
      // shows in a message box.
      ISpatialAnalystService saService = ServiceManager.Find<ISpatialAnalystService>();
      if (saService == null)
      {
        return Task.FromResult(false);
      }
      return QueuedTask.Run(() =>
      {
        try
        {
          saService.SaveOverlayTableToFile(pProps);
          return true;
        }
        catch (COMException)
        {
          throw new Exception("Failed to save overlay table to file");
        }
      });
    }
    #endregion // ControlServices

    #region subclasses

    /// <summary>
    /// One evaluation scale as string min, max and step.
    /// </summary>
    public class EvaluationScaleEntry : ViewModelBase
    {
      private string _evalMin = string.Empty;
      private string _evalMax = string.Empty;
      private string _evalInc = string.Empty;

      public EvaluationScaleEntry(string evalMin, string evalMax, string evalInc)
      {
        _evalMin = evalMin;
        _evalMax = evalMax;
        _evalInc = evalInc;
      }

      /// <summary>
      /// This "min max step" text is the key used to find, match and remove entries.
      /// </summary>
      public string GetValue()
      {
        return _evalMin + " " + _evalMax + " " + _evalInc;
      }

      public string EvalMin
      {
        get { return this._evalMin; }
        set
        {
          SetProperty<string>(ref this._evalMin, value, (Expression<Func<string>>)(() => this.EvalMin));
        }
      }

      public string EvalMax
      {
        get { return this._evalMax; }
        set
        {
          SetProperty<string>(ref this._evalMax, value, (Expression<Func<string>>)(() => this.EvalMax));
        }
      }

      public string EvalInc
      {
        get { return this._evalInc; }
        set
        {
          SetProperty<string>(ref this._evalInc, value, (Expression<Func<string>>)(() => this.EvalInc));
        }
      }
    }

    /// <summary>
    /// One field value and the scale value it maps to, both as text. ScaleValue may also be
    /// Restricted or Nodata, which rescaling and reversing leave unchanged.
    /// </summary>
    public class RemapRow : ViewModelBase
    {
      private string _fieldValue = string.Empty;
      private string _scaleValue = string.Empty;

      public RemapRow(string fieldValue, string scaleValue)
      {
        _fieldValue = fieldValue;
        _scaleValue = scaleValue;
      }

      /// <summary>
      /// Gets or sets the field value.
      /// </summary>
      /// <value>
      /// The field value.
      /// </value>
      public string FieldValue
      {
        get { return this._fieldValue; }
        set
        {
          SetProperty<string>(ref this._fieldValue, value, (Expression<Func<string>>)(() => this.FieldValue));
        }
      }

      /// <summary>
      /// Gets or sets the scale value.
      /// </summary>
      /// <value>
      /// The scale value.
      /// </value>
      public string ScaleValue
      {
        get { return this._scaleValue; }
        set
        {
          SetProperty<string>(ref this._scaleValue, value, (Expression<Func<string>>)(() => this.ScaleValue));
        }
      }
    }

    /// <summary>
    /// One table row. CIMPath holds a map layer URI or a variable key, and DataPath holds a dataset
    /// path; UpdateValues writes whichever is set first.
    /// </summary>
    public class OverlayRow : ViewModelBase
    {
      internal saWeightedOverlay _host = null;
      private string _cimPath = string.Empty;
      private string _dataPath = string.Empty;
      private string _layerName = string.Empty;
      private string _displayName = string.Empty;
      private string _pctInflu = string.Empty;
      private string _fieldName = string.Empty;
      private esriFieldType _fieldType = esriFieldType.esriFieldTypeInteger;
      private List<string> _fieldList = new List<string>();
      private ObservableCollection<RemapRow> _remapList = new ObservableCollection<RemapRow>();

      public OverlayRow(string cimPath, string dataPath, string layerName, string displayName, string pctInflu,
        string fieldName, esriFieldType fieldType, List<string> fieldList, ObservableCollection<RemapRow> remapList, saWeightedOverlay host)
      {
        // Fields are set directly, so the host update in the PctInflu setter does not run on
        // creation.
        _host = host;
        _cimPath = cimPath;
        this.NotifyPropertyChanged("CIMPath");
        _dataPath = dataPath;
        this.NotifyPropertyChanged("DataPath");
        _layerName = layerName;
        this.NotifyPropertyChanged("LayerName");
        _displayName = displayName;
        this.NotifyPropertyChanged("DisplayName");
        _pctInflu = pctInflu;
        this.NotifyPropertyChanged("PctInflu");
        _fieldName = fieldName;
        this.NotifyPropertyChanged("FieldName");
        _fieldType = fieldType;
        this.NotifyPropertyChanged("FieldType");
        _fieldList = fieldList;
        this.NotifyPropertyChanged("FieldList");
        _remapList = remapList;
        this.NotifyPropertyChanged("RemapList");
      }

      /// <summary>
      /// Gets or sets the CIM path.
      /// </summary>
      /// <value>
      /// The CIM path.
      /// </value>
      public string CIMPath
      {
        get { return this._cimPath; }
        set
        {
          SetProperty<string>(ref this._cimPath, value, (Expression<Func<string>>)(() => this.CIMPath));
        }
      }

      /// <summary>
      /// Gets or sets data path.
      /// </summary>
      /// <value>
      /// The data path.
      /// </value>
      public string DataPath
      {
        get { return this._dataPath; }
        set
        {
          SetProperty<string>(ref this._dataPath, value, (Expression<Func<string>>)(() => this.DataPath));
        }
      }

      /// <summary>
      /// Gets or sets the name.
      /// </summary>
      /// <value>
      /// The name.
      /// </value>
      public string LayerName
      {
        get { return this._layerName; }
        set
        {
          SetProperty<string>(ref this._layerName, value, (Expression<Func<string>>)(() => this.LayerName));
        }
      }

      /// <summary>
      /// Gets or sets the display name.
      /// </summary>
      /// <value>
      /// The display name.
      /// </value>
      public string DisplayName
      {
        get { return this._displayName; }
        set
        {
          SetProperty<string>(ref this._displayName, value, (Expression<Func<string>>)(() => this.DisplayName));
        }
      }


      /// <summary>
      /// Gets or sets the influence.
      /// </summary>
      /// <value>
      /// The influence.
      /// </value>
      public string PctInflu
      {
        get { return this._pctInflu; }
        set
        {
          SetProperty<string>(ref this._pctInflu, value, (Expression<Func<string>>)(() => this.PctInflu));
          // Every influence edit recomputes the host's sum and value text, so _host must be set.
          _host.ComputeSumOfInfluences();
          _host.UpdateValues();
        }
      }

      /// <summary>
      /// Gets or sets the name of the field.
      /// </summary>
      /// <value>
      /// The name of the field.
      /// </value>
      public string FieldName
      {
        get { return this._fieldName; }
        set
        {
          SetProperty<string>(ref this._fieldName, value, (Expression<Func<string>>)(() => this.FieldName));
        }
      }

      /// <summary>
      /// Gets or sets the type of the field.
      /// </summary>
      /// <value>
      /// The type of the field.
      /// </value>
      public esriFieldType FieldType
      {
        get { return this._fieldType; }
        set
        {
          SetProperty<esriFieldType>(ref this._fieldType, value, (Expression<Func<esriFieldType>>)(() => this.FieldType));
        }
      }

      /// <summary>
      /// Gets or sets the field list.
      /// </summary>
      /// <value>
      /// The field list.
      /// </value>
      public List<string> FieldList
      {
        get { return this._fieldList; }
        set
        {
          SetProperty<List<string>>(ref this._fieldList, value, (Expression<Func<List<string>>>)(() => this.FieldList));
        }
      }

      public ObservableCollection<RemapRow> RemapList
      {
        get { return this._remapList; }
        set
        {
          SetProperty<ObservableCollection<RemapRow>>(ref this._remapList, value, (Expression<Func<ObservableCollection<RemapRow>>>)(() => this.RemapList));
        }
      }
    }

    /// <summary>
    /// A picker entry. LayerID is the map member ID for layers and is not positive for every other
    /// entry; path is a layer URI or a variable key.
    /// </summary>
    public class input_list_item
    {
      public string LayerName { get; set; }
      public int LayerID { get; set; }
      public string path;
      public bool IsSelected { get; set; }
      public string UniqueName { get; set; }
      /// <summary>
      /// Returns UniqueName for display.
      /// </summary>
      public string Value { get { return UniqueName; } }
    }
    #endregion // subclasses
  }
}
