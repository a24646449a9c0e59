/*
 * Provides a map property page where the user picks an aviation data source and then a map ID from
 * the AOIs stored in that source. Initialization reads the stored map ID and workspace from the
 * map definition's custom properties and preselects the matching data source. Setting SelectedDB
 * loads that source's AOI records asynchronously into a dictionary keyed by map ID. FilterNodes
 * turns the records into a tree by splitting each ID on colons and then updates the validation
 * flags. Choosing a leaf sets MapID, and CommitAsync writes the ID, its workspace and the AOI
 * details back to the map.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Linq;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Core.CIM;
using adecontracts = ServiceContracts;
using CommonControls = ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Aviation;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Text.Json;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  /// <summary>
  /// Map property page for selecting the area of interest (map ID) of the map.
  /// </summary>
  ///
  class ManageAOIVM : MapPropertyPage
  {
    #region Private Variables
    private RelayCommand _selectedAOIItemChangedCmd;
    private Map map;
    private CIMMap mapDef;

    private string _selectedMapID = null;
    private string _selectedDBLocation = "";
    private string _selectedDB;
    /// <summary>
    /// Holds the AOI records of the current data source, keyed by map ID; LoadAOIInformation
    /// refills it, and FilterNodes, CommitAsync and LaunchAOIDetailsWindow read it.
    /// </summary>
    private Dictionary<string, adecontracts.MapAOIInfo> listmapAOIInfos = new Dictionary<string, adecontracts.MapAOIInfo>();
    private ThreadSafeObservableCollection<AOITreeViewItemViewModel> _children;
    private CommonControls.ObservableDictionary<string, string> _AOIFeatureClassDictionary;
    private RelayCommand _searchCmd;
    private bool _MapIDFound = true;
    private bool _HasInvalidMapID;
    private bool _MapIDFoundAndNotNull = true;
    private bool _showMapIDError = true;
    private KeyValuePair<string, string> _selectedItem;
    private string _filterText = null;
    /// <summary>
    /// This flag is true only while LoadAOIInformation calls FilterNodes, so the tree is rebuilt
    /// even when the search text has not changed.
    /// </summary>
    private bool _reload = false;
    #endregion

    #region Constructor

    public ManageAOIVM()
    {
      Disposed = false;
      // All three commands can always execute. The search command passes its parameter to
      // FilterNodes, and the selection command passes the chosen tree node to SelectedAOIModified.
      _launchAOIDetailsCmd = new RelayCommand(() => LaunchAOIDetailsWindow(), () => { return true; });
      _searchCmd = new RelayCommand((param) => FilterNodes(param), () => { return true; });
      _children = new ThreadSafeObservableCollection<AOITreeViewItemViewModel>();
      _selectedAOIItemChangedCmd = new RelayCommand((param) => SelectedAOIModified(param), () => { return true; });
      _AOIFeatureClassDictionary = new CommonControls.ObservableDictionary<string, string>();
    }

    ~ManageAOIVM()
    {
      Dispose(true);
    }

    protected bool Disposed { get; set; }

    /// <summary>
    /// Dispose of the view model.
    /// </summary>
    /// <param name="garbageCollector"> true to destroy unmanaged resources</param>
    public void Dispose(bool garbageCollector)
    {
      if (Disposed)
        return;
      if (_children != null)
      {
        foreach (AOITreeViewItemViewModel child in _children)
          child?.Dispose(garbageCollector);
      }

      // When the call comes from the finalizer (garbageCollector true), the commands are left
      // alone; only an explicit Dispose(false) disconnects the launch and search commands and
      // drops them.
      if (!garbageCollector)
      {
        _launchAOIDetailsCmd?.Disconnect();
        _searchCmd?.Disconnect();

        _launchAOIDetailsCmd = null;
        _searchCmd = null;
      }

      Disposed = true;
    }

    internal void SelectedAOIModified(object sender)
    {
      // Only leaf nodes, which FilterNodes creates as AOIMapIDTreeViewItemViewModel, change the
      // map ID; choosing an inner node does nothing. Choosing a leaf clears the error state and
      // marks the page valid.
      if (sender is AOIMapIDTreeViewItemViewModel)
      {
        MapID = (sender as AOITreeViewItemViewModel).MapID;
        MapIDFound = true;
        MapIDFoundAndNotNull = true;
        ShowMapIDError = false;
        IsValid = true;
      }
    }
    #endregion


    #region Initialization

    /// <summary>
    /// This callback happens after the property manager is set after initialization 
    /// </summary>
    /// <returns></returns>
    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        IsEnabled = false;
        IsInitialized = false;

        // Only the first map held by the properties manager is read and edited.
        map = MapPropertiesManager.Maps[0];
        mapDef = MapPropertiesManager.GetMapDefinitionToModify(map);
        if (mapDef?.CustomProperties != null)
        {
          // Keys are matched case-insensitively by lowercasing both sides, and a missing key gives
          // null. Assigning MapID goes through its setter, so a stored ID also sets IsModified.
          MapID = mapDef.CustomProperties?.FirstOrDefault(i => i.Key.ToLower() == "esri_aviation_mapID".ToLower())?.Value;
          _selectedDBLocation = mapDef.CustomProperties?.FirstOrDefault(i => i.Key.ToLower() == "esri_aviation_mapID_workspace".ToLower())?.Value;
        }

        // Each data source path is used as both key and value in AOIs.
        var avpaths = ((IInternalAviationModule)AviationModule.This).GetAviationDataSourcePaths();
        foreach (string path in avpaths)
        {
          AOIs.Add(path, path);
        }

        if (AOIs.Count > 0)
        {
          // The data source recorded as the map's workspace is preferred; if none matches, the
          // first one is used. Setting SelectedDB starts LoadAOIInformation, and setting
          // SelectedItem records the workspace location.
          if (AOIs.Count(o => string.Equals(o.Key, _selectedDBLocation, StringComparison.InvariantCultureIgnoreCase)) > 0)
          {
            SelectedItem = AOIs.First(o => string.Equals(o.Key, _selectedDBLocation, StringComparison.InvariantCultureIgnoreCase));
            SelectedDB = _selectedItem.Value;
          }
          else
          {
            SelectedDB = AOIs.First().Value;
            SelectedItem = AOIs.First();
          }
          // The setters notify only when a value changes, so these calls refresh the bindings even
          // when the selection was already set.
          NotifyPropertyChanged(nameof(SelectedDB));
          NotifyPropertyChanged(nameof(SelectedItem));
        }

        IsInitialized = true;
        IsEnabled = true;
      }
      catch (Exception ex)
      {
        // A failure leaves the page disabled with IsInitialized still false, and the message goes
        // only to the trace output.
        IsEnabled = false;
        Trace.WriteLine("--- CustomFullExtentViewModel : InitializeAsync begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- CustomFullExtentViewModel  : InitializeAsync end ---");
        return;
      }
    }

    #endregion Initialization

    public ThreadSafeObservableCollection<AOITreeViewItemViewModel> Children
    {
      get { return _children; }
    }

    public CommonControls.ObservableDictionary<string, string> AOIs
    {
      get { return _AOIFeatureClassDictionary; }
    }

    /// <summary>
    /// Get the fully resolved workspace path from the CIMWorkspaceConnection
    /// </summary>
    /// <param name="connection">The CIMWorkspaceConnection</param>
    /// <returns>
    /// The serialized CIMWorkspaceConnection; for raster workspaces prefixed with "CIMWKSP=".
    /// </returns>
    internal static Task<string> GetWorkspacePathFromWorkspaceConnectionAsync(CIMWorkspaceConnection connection)
    {
      // A null connection gives an already completed task holding null.
      if (connection == null)
        return Task.FromResult<string>(null);

      // Raster Dataset and sdeconnection files both require the fully persisted ArcGIS.Core.CIM.CIMWorkspaceConnection as input for the connection string
      if (connection.WorkspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.Raster)
      {
        return ArcGIS.Desktop.Internal.Models.Utilities.Util.SerializeCIMObjectAsync(connection).ContinueWith<string>(wkspConnXmlTask =>
        {
          return $"CIMWKSP={wkspConnXmlTask.Result}"; // Need this prefix
        });
      }

      // Other workspace factories are serialized on the QueuedTask thread, and a COMException
      // there is turned into a general Exception with a fixed message.
      return QueuedTask.Run(() =>
      {
        try
        {
          return CartoXSerializer.SerializeObject(connection);
        }
        catch (COMException)
        {
          throw new Exception("Unable to get the workspace path");
        }
      });
    }

    protected override async Task CommitAsync()
    {
      //guard clause if no map ID is selected
      if (_selectedMapID == null)
        return;

      Map map = MapPropertiesManager.Maps[0];
      CIMMap mapDef = MapPropertiesManager.GetMapDefinitionToModify(map);
      // The existing custom properties are copied first, so keys that do not belong to the page
      // survive; AddCustomProperty then overwrites or appends each aviation key.
      List<CIMStringMap> dirmods = new List<CIMStringMap>();

      if (mapDef.CustomProperties != null)
        dirmods.AddRange(mapDef.CustomProperties);

      AddCustomProperty(dirmods, "esri_aviation_mapID", _selectedMapID);
      AddCustomProperty(dirmods, "esri_aviation_mapID_workspace", _selectedDBLocation);
      // Rotation, scale, tag and the extent flag are written only when the selected ID is among
      // the loaded records. The numbers are formatted with the current culture, and the flag is
      // stored as "True" or "False". The record also receives the workspace location before it is
      // passed to UpdatedMapIDs.
      if (listmapAOIInfos != null && listmapAOIInfos.TryGetValue(_selectedMapID, out adecontracts.MapAOIInfo mapAOIInfo))
      {
        AddCustomProperty(dirmods, "esri_aviation_mapID_rotation", mapAOIInfo.Rotation.ToString());
        AddCustomProperty(dirmods, "esri_aviation_mapID_referenceScale", mapAOIInfo.Scale.ToString());
        AddCustomProperty(dirmods, "esri_aviation_mapID_tag", mapAOIInfo.Tag);
        AddCustomProperty(dirmods, "esri_aviation_mapID_useExtent", mapAOIInfo.UseGeographicExtent ? bool.TrueString : bool.FalseString);
        mapAOIInfo.Location = _selectedDBLocation;
        AviationModule.UpdatedMapIDs(mapAOIInfo);
      }
      mapDef.CustomProperties = dirmods.ToArray();
      MapPropertiesManager.MapDefinitionModified = true;
      MapPropertiesManager.MapUpdateHint = MapUpdateHint.ShortcutPageComplete;
    }

    /// <summary>
    /// Keys are compared exactly and case-sensitively, and only the first match is updated.
    /// Example: an existing "esri_aviation_mapID" entry is changed in place, while a key that is
    /// not present is appended at the end of the list.
    /// </summary>
    private void AddCustomProperty(List<CIMStringMap> props, string searchPropertyName, string sPropertyValue)
    {
      bool isAdded = false;
      foreach (CIMStringMap entry in props)
      {
        if (entry.Key == searchPropertyName)
        {
          entry.Value = sPropertyValue;
          isAdded = true;
          break;
        }
      }

      //NOT FOUND - adding the property
      if (!isAdded)
        props.Add(new CIMStringMap { Key = searchPropertyName, Value = sPropertyValue });
    }

    #region Public Properties

    public string MapID
    {
      get { return _selectedMapID; }
      set
      {
        // IsModified is set only when the ID actually changes, and this includes the assignment
        // made during initialization.
        if (SetProperty(ref _selectedMapID, value, () => MapID))
          IsModified = true;
      }
    }

    public bool MapIDFound
    {
      get { return _MapIDFound; }
      set
      {
        SetProperty(ref _MapIDFound, value, () => MapIDFound);
      }
    }


    public bool HasInvalidMapID
    {
      get { return _HasInvalidMapID; }
      set
      {
        SetProperty(ref _HasInvalidMapID, value, () => HasInvalidMapID);
      }
    }

    public bool MapIDFoundAndNotNull
    {
      get { return _MapIDFoundAndNotNull; }
      set
      {
        SetProperty(ref _MapIDFoundAndNotNull, value, () => MapIDFoundAndNotNull);
      }
    }

    public bool ShowMapIDError
    {
      get { return _showMapIDError; }
      set
      {
        SetProperty(ref _showMapIDError, value, () => ShowMapIDError);
      }
    }

    public string SelectedDB
    {
      get { return _selectedDB; }
      set
      {
        // Each change of data source reloads the AOI records and rebuilds the tree; assigning the
        // same value again does nothing.
        if (SetProperty(ref _selectedDB, value, () => SelectedDB))
        {
          LoadAOIInformation();
        }
      }
    }

    public KeyValuePair<string, string> SelectedItem
    {
      get { return _selectedItem; }
      set
      {
        if (SetProperty(ref _selectedItem, value, () => SelectedItem))
        {
          // The key of the chosen pair becomes the workspace location that CommitAsync stores.
          _selectedDBLocation = _selectedItem.Key;
        }
      }
    }

    private async void LoadAOIInformation()
    {
      // The method is async void, so callers do not wait for it. The data source being loaded is
      // captured here so the result can be checked for staleness after the await.
      string loadingDB = _selectedDB;
      HasInvalidMapID = false;
      if (listmapAOIInfos == null)
        listmapAOIInfos = new Dictionary<string, adecontracts.MapAOIInfo>();
      else
        listmapAOIInfos.Clear();

      INativePropertySet propertySetOfAOIInfos = null;
      try
      {
        var dsmember = ((IInternalAviationModule)AviationModule.This).GetAviationDataSourceMember(_selectedDB);
        // If the data source has no member or no map member, the method returns early, leaving the
        // dictionary empty and the tree as it was.
        if (dsmember == null)
          return;
        var member = dsmember.GetMapMembers().FirstOrDefault();
        if (member == null)
          return;
        propertySetOfAOIInfos = await QueuedTask.Run(() =>
        {
          return AviationModule.AviationChartingService.GetAOIs(
                      Utils.CurrentProjectId,
                      Utils.ActiveMap?.URI,
                      member.URI);

        });
      }
      catch (Exception ex)
      {
        // A failed service call is only traced; the method then goes on with a null result, so the
        // tree is rebuilt empty.
        Trace.WriteLine("--- ManageAOIVM : LoadAOIInformation begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- ManageAOIVM : LoadAOIInformation end ---");
      }

      // A newer selection started its own load while this one was waiting.
      if (!string.Equals(loadingDB, _selectedDB))
        return;

      if (propertySetOfAOIInfos != null)
      {
        // Entries are read by index. An entry without a map ID, or one that throws while being
        // read or converted, sets HasInvalidMapID and is not stored.
        int count = propertySetOfAOIInfos.Count();
        for (int i = 0; i < count; i++)
        {
          var outpath = "";
          object props = null;
          try
          {
            propertySetOfAOIInfos.GetKeyValue(i, out outpath, out props);
            adecontracts.MapAOIInfo mapAOIInfo = new adecontracts.MapAOIInfo();
            mapAOIInfo.MapID = Utils.GetValueFromPropertySet(props, "mapid");
            if (string.IsNullOrWhiteSpace(mapAOIInfo.MapID))
            {
              HasInvalidMapID = true;
              continue;
            }
            var refscale = Utils.GetValueFromPropertySet(props, "referencescale");
            var rotation = Utils.GetValueFromPropertySet(props, "rotation");
            mapAOIInfo.Scale = Convert.ToDouble(refscale);
            mapAOIInfo.Rotation = Convert.ToDouble(rotation);
            // The extent flag is true only when the stored text parses to 1; for example "0" gives
            // false, and text that is not a number throws and is caught below.
            mapAOIInfo.UseGeographicExtent = short.Parse(Utils.GetValueFromPropertySet(props, "usegeographicextent")) == 1;
            mapAOIInfo.Tag = Utils.GetValueFromPropertySet(props, "tag");
            // When two entries have the same map ID, the one read last is kept.
            listmapAOIInfos[mapAOIInfo.MapID] = mapAOIInfo;
          }
          catch (Exception ex)
          {
            HasInvalidMapID = true;
          }
        }
      }

      // MapIDFound starts true only when no map ID is set; FilterNodes sets it to true when it
      // meets a record that matches the current ID.
      MapIDFound = string.IsNullOrEmpty(MapID);
      // The reload rebuilds the tree with an empty filter, which also clears any search text.
      _reload = true;
      FilterNodes("");
      _reload = false;
    }

    public string FilterText
    {
      get { return _filterText; }
      set
      {
        SetProperty(ref _filterText, value, () => FilterText);
      }
    }

    private void FilterNodes(object param)
    {
      string searchText = param as string;
      // Outside a reload, repeating the current search text (compared case-insensitively) returns
      // without rebuilding the tree.
      if (!_reload && string.Compare(searchText, FilterText, true) == 0)
      {
        return;
      }

      FilterText = searchText;

      Children.ClearEx();

      Dictionary<string, AOITreeViewItemViewModel> nodeList = new Dictionary<string, AOITreeViewItemViewModel>();

      string lowerComparisonString = null;
      // With a null or empty filter every record is shown; otherwise a record is shown when its
      // map ID or its tag contains the text, ignoring case.
      if (!string.IsNullOrEmpty(_filterText))
      {
        lowerComparisonString = _filterText.ToLower();
      }
      foreach (var kvp in listmapAOIInfos)
      {
        if (string.IsNullOrEmpty(lowerComparisonString) ||  
            (kvp.Key.ToLower().Contains(lowerComparisonString) || kvp.Value.Tag.ToLower().Contains(lowerComparisonString)))
        {

          var id = kvp.Key;
          AOITreeViewItemViewModel itemVM = null;
          var sofarid = (string)null;
          // Example: the ID "A:B:C" splits into A, B and C, giving the path keys "A", "A::B" and
          // "A::B::C". Nodes for "A" and "A::B" are shared with other IDs that start the same way,
          // and only C becomes a leaf. Empty parts are dropped, so "A::B" splits into A and B.
          var ids = id.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
          // The match with the current map ID ignores case. A match sets MapIDFound and expands
          // the inner nodes that are newly created for this ID.
          bool selected = !string.IsNullOrEmpty(_selectedMapID) && id.ToUpper() == _selectedMapID.ToUpper();
          if (selected)
            MapIDFound = true;
          for (int i = 0; i < ids.Length; i++)
          {
            var n = ids[i];
            sofarid = sofarid + "::" + n;
            if (itemVM == null)
              sofarid = n; // no parent no "::"

            AOITreeViewItemViewModel nodeVM;
            if (!nodeList.TryGetValue(sofarid, out nodeVM))
            {

              // Every node stores a full ID; an inner node keeps the ID of the first record that
              // created it.
              if (i == ids.Length - 1)
                nodeVM = new AOIMapIDTreeViewItemViewModel(itemVM, n, id);
              else
              {
                nodeVM = new AOITreeViewItemViewModel(itemVM, n, id);
                if (selected)
                  nodeVM.IsExpanded = selected;
              }
              nodeList.Add(sofarid, nodeVM);
              if (itemVM != null)
                itemVM.Children.AddEx(nodeVM, true);
              else
                Children.AddEx(nodeVM, true);
            }
            itemVM = nodeVM;
          }
        }
      }

      // Example: if the stored MapID "A:B" was not found during the reload, MapIDFoundAndNotNull
      // is false, ShowMapIDError is true and IsValid is false. With no MapID the error is hidden
      // and the page is valid.
      MapIDFoundAndNotNull = !string.IsNullOrEmpty(MapID) && MapIDFound;
      ShowMapIDError = !string.IsNullOrEmpty(MapID) && !MapIDFoundAndNotNull;
      IsValid = !ShowMapIDError;

      // expand tree to the selected index
      if (!string.IsNullOrEmpty(_selectedMapID))
      {
        // The same path keys are rebuilt for the current ID, and each existing node is expanded.
        // The walk stops at the first missing key, so an ID hidden by the filter expands only the
        // part of its path that is shown.
        var ids = _selectedMapID.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        var sofarid = (string)null;
        AOITreeViewItemViewModel itemVM = null;
        for (int i = 0; i < ids.Length; i++)
        {
          var n = ids[i];
          sofarid = sofarid + "::" + n;
          if (itemVM == null)
            sofarid = n; // no parent no "::"

          AOITreeViewItemViewModel nodeVM;
          if (!nodeList.TryGetValue(sofarid, out nodeVM))
            break;
          nodeVM.IsExpanded = true;
          itemVM = nodeVM;
        }
      }
      nodeList.Clear();
    }
    #endregion

    #region Command Bindings
    private RelayCommand _launchAOIDetailsCmd;
    public ICommand LaunchAOIDetailsCmd
    {
      get { return _launchAOIDetailsCmd; }
    }
    public ICommand SearchCmd
    {
      get { return _searchCmd; }
    }
    #endregion

    #region Command Methods
    internal async void LaunchAOIDetailsWindow()
    {
      var cstreevm = new CommonControls.CoordinateSystemDetailsViewModel();
      // The details dialog opens only for a selected ID found in the loaded records; in every
      // other case the method does nothing.
      if (_selectedMapID != null && listmapAOIInfos != null && listmapAOIInfos.TryGetValue(_selectedMapID, out adecontracts.MapAOIInfo mapAOIInfo))
      {
        var vm = new AOIInformationViewModel();
        await vm.InitializeAsync(mapAOIInfo.MapID, mapAOIInfo.Scale, mapAOIInfo.Rotation, mapAOIInfo.Tag, mapAOIInfo.UseGeographicExtent);
        Internal.Framework.DialogManager.ShowDialog(vm);
      }
    }
    #endregion

    #region Event Handlers
    internal void CSTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
    }
    #endregion

    #region ICommands
    public ICommand SelectedAOIChanged
    {
      get { return _selectedAOIItemChangedCmd; }
    }
    #endregion

    #region base members
    internal async Task InitializeAsync(MapPropertiesManager mpm)
    {
      // The manager must be set first, because InitializeAsync reads MapPropertiesManager.Maps.
      MapPropertiesManager = mpm;
      await this.InitializeAsync();
    }

    #endregion base members
  }
}
