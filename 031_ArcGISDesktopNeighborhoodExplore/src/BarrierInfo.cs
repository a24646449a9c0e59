/*
 * A view model for one barrier source, either a map layer or a dataset path, which also holds a
 * list of candidate barriers and the one currently chosen. ReferenceName gives a candidate's
 * identity: the layer URI for layer barriers, otherwise the path. Candidates come from browsing
 * for a polygon or line feature class, or are replaced or merged from outside through
 * AddListBarriers and UpdateListBarriers. Every change to the candidate list takes _lock, which is
 * also registered with WPF collection synchronization for bindings. The last browsed folders live
 * in static fields that all instances share, and GetDeepCopy and HasSameSelectedBarrier copy and
 * compare barrier choices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System.Windows.Data;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Resources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.NeighborhoodExplorer.LocalResources;
using ArcGIS.Desktop.Framework.Events;
using System.Text.Json;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  class BarrierInfo : PropertyChangedBase
  {
    #region fields
    private BarrierInfo _selectedBarrier;
    private Layer _layer;
    private string _pathInfo;
    #endregion
    #region public properties
    public ICommand OnAddBarrierFromFeatureClass { get; private set; }
    public ICommand OnRemoveBarrier { get; private set; }
    #endregion
    /// <summary>
    /// Builds a layer-backed barrier; PathInfo stays null, so IsLayer is true and ReferenceName
    /// returns the layer URI.
    /// </summary>
    public BarrierInfo(Layer layer)
    {
      // Field initializers run before this body, so the collection and lock already exist; WPF
      // bindings then synchronize on the same lock the methods below take.
      BindingOperations.EnableCollectionSynchronization(_listPossibleBarriers, _lock);
      // Both commands can always execute; the remove command asks the current neighborhood layer
      // to drop this instance.
      this.OnAddBarrierFromFeatureClass = new RelayCommand(() => AddDatasetBarrier(), () => { return true; });
      this.OnRemoveBarrier = new RelayCommand(() => RemoveBarrier(), () => { return true; });
      this.Layer = layer;
    }
    /// <summary>
    /// Builds a path-backed barrier; Layer stays null, so IsLayer is false and ReferenceName
    /// returns the path.
    /// </summary>
    public BarrierInfo(string pathinfo)
    {
      BindingOperations.EnableCollectionSynchronization(_listPossibleBarriers, _lock);
      this.OnAddBarrierFromFeatureClass = new RelayCommand(() => AddDatasetBarrier(), () => { return true; });
      this.OnRemoveBarrier = new RelayCommand(() => RemoveBarrier(), () => { return true; });
      this.PathInfo = pathinfo;
    }
    private object _lock = new object();
    private ObservableCollection<BarrierInfo> _listPossibleBarriers = new ObservableCollection<BarrierInfo>();
    /// <summary>
    /// Opens a single-selection dialog filtered to polygon and line feature classes, starting at a
    /// remembered folder. On confirmation it builds the full path and either selects a path
    /// candidate with that exact path or appends a new candidate and selects it.
    /// </summary>
    public void SearchFeatureClass()
    {
      // Get the browse dialogue.  
      var vm = NEUtilities.createBrowserDialog(new List<BrowseProjectFilter> { BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_featureClasses_polygon"),
        BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_featureClasses_line")
        },false);
      // Configure it  
      vm.IsMultipleSelect = false;
      vm.IsSaveMode = false;
      vm.Title = NeighborhoodResources.SelectFCBarrier;
      RestoreLocation(vm);
      var result = BrowseDialog.ShowDialog(vm);

      // A dismissed dialog (null) and a cancelled one (false) both return before the location is
      // remembered.
      if (!result.HasValue)
        return;
      if(!result.Value) { return; }
      SaveLocation(vm);
      var parent = vm.SelectedParent;
      if (parent is null) return;
      // Example: parent path C:\data\geo.gdb and selected text Roads give C:\data\geo.gdb\Roads.
      var selectedItemFolder = Path.Combine(parent.Path, vm.SelectedText);
      var nBarr = new BarrierInfo(selectedItemFolder);
      lock (_lock)
      {
        foreach (var elem in ListPossibleBarriers)
        {
          // Only path-based candidates are compared, so a layer candidate never blocks adding a
          // dataset.
          if (!elem.IsLayer && elem.PathInfo == selectedItemFolder)
          {
            SelectedBarrier = elem;
            return;
          }
        }
        ListPossibleBarriers.Add(nBarr);
        SelectedBarrier = nBarr;
      }
    }


    /// <summary>
    /// Uses the folder remembered for the dialog's mode, falling back to the input folder, then the
    /// output folder, then the project's home folder. Example: in open mode with no previous input
    /// folder but a previous output folder D:\out, the dialog starts at D:\out; with nothing found,
    /// the dialog is left as it was.
    /// </summary>
    protected static void RestoreLocation(BrowseEnvironment vm)
    {
      string loc = vm.IsSaveMode ? _prev_output_location : _prev_input_location;
      if (loc == string.Empty)
      {
        //try other recent value, if one exists
        if (_prev_input_location != string.Empty)
        {
          loc = _prev_input_location;
        }
        else if (_prev_output_location != string.Empty)
        {
          loc = _prev_output_location;
        }
        else //fall back to the project's home folder, if a project is open
        {
          if (Project.Current != null)
            loc = Project.Current.HomeFolderPath;
        }

        if (loc == string.Empty)
          return;
      }
      // setting location using these 2 means that it shouldn't need to be set on the vm
      vm.AlwaysUseInitialLocation = true;
      vm.InitialLocation = loc;
    }

    /// <summary>
    /// Remembers the selected parent's path in the slot for the dialog's mode. A null path keeps
    /// the previous value, and nothing changes when no parent is selected.
    /// </summary>
    protected static void SaveLocation(BrowseEnvironment browseEnv)
    {
      Item selectedParent = browseEnv.SelectedParent;
      if (selectedParent != null)
      {
        string location = selectedParent.Path;
        if (browseEnv.IsSaveMode)
          _prev_output_location = location ?? _prev_output_location;
        else
          _prev_input_location = location ?? _prev_input_location;
      }
    }
    public void AddDatasetBarrier()
    {
      this.SearchFeatureClass();
    }

    /// <summary>
    /// With nothing selected, replaces the candidates with barrs. Otherwise it adds only items
    /// whose ReferenceName differs from the selection's and is not already listed. Example: list
    /// {A}, selected A, barrs {A, B, B} gives {A, B}, because the second B is already present when
    /// it is checked.
    /// </summary>
    public void UpdateListBarriers(List<BarrierInfo> barrs)
    {
      lock (_lock)
      {
        if (SelectedBarrier == null)
        {
          _listPossibleBarriers.Clear();
          foreach (var b in barrs)
          {
            _listPossibleBarriers.Add(b);
          }
          this.NotifyPropertyChanged(() => ListPossibleBarriers);
          return;
        }

        foreach (var item in barrs)
        {
          if (SelectedBarrier != null && SelectedBarrier.ReferenceName != item.ReferenceName && !_listPossibleBarriers.Any(x => x.ReferenceName == item.ReferenceName))
            _listPossibleBarriers.Add(item);
        }
        this.NotifyPropertyChanged(() => ListPossibleBarriers);
      }

    }

    /// <summary>
    /// Does nothing unless a dock panel, a current neighborhood layer and its barrier list all
    /// exist.
    /// </summary>
    public void RemoveBarrier()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      if(mainDP?.CurrentLayerWithNeighborhoodInfo?.Barriers != null)
      {
        mainDP.CurrentLayerWithNeighborhoodInfo.RemoveBarrier(this);
      }
    }

    /// <summary>
    /// Unlike UpdateListBarriers, this always clears and refills, whatever is selected;
    /// SelectedBarrier is kept even if it is no longer in the list.
    /// </summary>
    public void AddListBarriers(List<BarrierInfo> barrs)
    {
      lock (_lock)
      {
        ListPossibleBarriers.Clear();
        foreach (var b in barrs)
        {
          ListPossibleBarriers.Add(b);
        }
        return;
      }
    }

    #region public properties  

    public ObservableCollection<BarrierInfo> ListPossibleBarriers
    {
      get { return _listPossibleBarriers; }
      set
      {
        SetProperty(ref _listPossibleBarriers, value, () => ListPossibleBarriers);
      }
    }

    public BarrierInfo SelectedBarrier
    {
      get { return _selectedBarrier; }
      set
      {
        this.SetProperty(ref _selectedBarrier, value, () => SelectedBarrier);
      }
    }
    public Layer Layer
    {
      get { return _layer; }
      set
      {
        SetProperty(ref _layer, value, () => Layer);
      }
    }
    public string PathInfo
    {
      get { return _pathInfo; }
      set
      {
        SetProperty(ref _pathInfo, value, () => PathInfo);
      }
    }
    /// <summary>
    /// A layer in a group gives group name, "/" and layer name, e.g. Transport/Roads; a path gives
    /// its last segment, e.g. Roads; with neither set, the result is empty.
    /// </summary>
    public string Name
    {
      get
      {
        if (Layer != null)
        {
          if (Layer.Parent is GroupLayer gl)
          {
            return gl.Name + "/" + Layer.Name;
          }
          else
            return Layer.Name;
        }
        else if (this.PathInfo != null)
        {
          return Path.GetFileName(PathInfo);
        }
        return "";
      }
    }

    /// <summary>
    /// Matches Name for layers but returns the full path for datasets; the setter changes PathInfo
    /// only for path-based barriers and ignores layers.
    /// </summary>
    public string LongName 
    { 
      get
      {
        if (Layer != null)
        {
          if (Layer.Parent is GroupLayer gl)
          {
            return gl.Name + "/" + Layer.Name;
          }
          else
            return Layer.Name;
        }
        else if (this.PathInfo != null)
        {
          return PathInfo;
        }
        return "";
      }
      set
      {
        if (IsLayer) { return; }
        this.SetProperty(ref _pathInfo, value, () => PathInfo);
      }
    }

    /// <summary>
    /// The identity key used by UpdateListBarriers to skip duplicates; it is null only when neither
    /// a layer nor a path is set.
    /// </summary>
    public string ReferenceName
    {
      get
      {
        if (Layer == null && PathInfo == null) 
          return null;
        if (Layer != null) return Layer.URI;
        else return PathInfo;
      }
    }
    public bool IsLayer
    {
      get
      {
        if (Layer is null)
          return false;
        return true;
      }
    }
    #endregion

    #region override functions
    public override string ToString()
    {
      return this.Name;
    }

    #endregion
    /// <summary>
    /// Static, so every BarrierInfo shares the remembered input and output folders.
    /// </summary>
    private static string _prev_input_location = string.Empty;
    private static string _prev_output_location = string.Empty;

    /// <summary>
    /// Returns false without an active map or a selection. A layer selection counts only if a
    /// feature layer with the same URI is in the map's flattened layer list. A path counts if it is
    /// a file or its parent folder exists: C:\data\geo.gdb\Roads, which is not a file, passes when
    /// C:\data\geo.gdb exists.
    /// </summary>
    public bool CanBeRestored()
    {
      if(MapView.Active?.Map == null || SelectedBarrier == null) { return false; }
      if (SelectedBarrier.IsLayer)
      {
        var barrList = MapView.Active.Map.GetLayersAsFlattenedList();
        lock (_lock)
        {
          foreach (var elem in barrList)
          {
            if(elem is FeatureLayer ly2 && ly2.URI == SelectedBarrier.Layer.URI)
            {
              return true;
            }
          }
        }
        return false;
      }
      else
      {
        if(System.IO.File.Exists(SelectedBarrier.PathInfo))
          return true;
        else
          return System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(SelectedBarrier.PathInfo));

      }
    }

    /// <summary>
    /// Creates a new instance over the same Layer object or path and copies every candidate
    /// recursively. The selection is then mapped by index to the copy's own candidate; a selection
    /// not in the list is copied on its own.
    /// </summary>
    public BarrierInfo GetDeepCopy()
    {
      BarrierInfo sbarr;
      if (this.IsLayer) 
      { 
        sbarr = new BarrierInfo(this.Layer); 
      } 
      else 
      { 
        sbarr = new BarrierInfo(this.PathInfo); 
      }
      sbarr.ListPossibleBarriers = new ObservableCollection<BarrierInfo>(this.ListPossibleBarriers?.Select(x => x.GetDeepCopy()));
      if(this.SelectedBarrier != null)
      {
        var index_selectedBarr = this.ListPossibleBarriers.IndexOf(this.SelectedBarrier);
        sbarr.SelectedBarrier = index_selectedBarr >= 0 ? sbarr.ListPossibleBarriers.ElementAt(index_selectedBarr) : this.SelectedBarrier.GetDeepCopy();
      }
      return sbarr;
    }

    /// <summary>
    /// other must be non-null. The result is true when both are the same kind with the same URI or
    /// path and either both have no selection or both selections have equal LongName. The XOR
    /// rejects the case where exactly one side has a selection.
    /// </summary>
    public bool HasSameSelectedBarrier(BarrierInfo other)
    {
      if (IsLayer != other.IsLayer || (SelectedBarrier == null ^ other.SelectedBarrier == null))
        return false;
      var isnull = SelectedBarrier == null && other.SelectedBarrier == null;
      if (IsLayer)
      {
        if(Layer.URI != other.Layer.URI)
          return false;
        return isnull || SelectedBarrier.LongName == other.SelectedBarrier.LongName;
      }
      else
      {
        if (PathInfo != other.PathInfo)
          return false;
        return isnull || SelectedBarrier.LongName == other.SelectedBarrier.LongName;
      }
    }
  }
}
