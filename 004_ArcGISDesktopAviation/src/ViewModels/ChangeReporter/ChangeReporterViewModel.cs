/*
 * Represents one changed feature, identified by its object ID, as a leaf of the change reporter
 * tree. Selecting it loads that feature's field values through the charting service into a
 * filterable field list, and drives the pane's two map views to show, select, flash or zoom to it.
 * Session, source class, map ID, status and change type come from ancestor nodes where present;
 * otherwise they are queried on the queued task. The first selection starts the load, and the
 * later ValuesRetrieved change updates the maps and the selection. The status commands move the
 * node under another status branch by rebuilding its ancestor chain.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using SelectionSet = ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter.SelectionSet;
using esriFieldType = ArcGIS.Core.CIM.esriFieldType;



namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
  internal class ChangeReporterViewModel : ChangeReporterTreeItemViewModel
  {
    private ChangeReporterPaneViewModel parentPaneViewModel;
    private ChangeReporterSessionViewModel _session;
    private ChangeReporterMapIDViewModel _mapID;
    private string _mapIDString;
    private ChangeReporterChangeStatusViewModel _changeStatus;
    private ChangeReporterChangeTypeViewModel _changeType;
    private ChangeReporterSourceViewModel _source;
    private long _oid = -1; //OBJECTID Id of source feature being looked at
    /// <summary>
    /// Guards against starting a second load while one is running; together with ValuesRetrieved it
    /// decides in OnPropertyChanged whether a selection loads again.
    /// </summary>
    private bool _loadingValues;
    private bool _valuesRetrieved;
    /// <summary>
    /// Extent of the feature's geometry, set by GetCoreExtent while loading; it stays null until a
    /// geometry field with XML is seen, and ZoomIntoFeature falls back to a layer zoom while it is
    /// null.
    /// </summary>
    internal ArcGIS.Core.Geometry.Envelope _CoreEnv;
    /// <summary>
    /// Set by FindMatchingLayer only when a layer is found at the index recorded for the source
    /// class, so a failed lookup keeps any earlier value.
    /// </summary>
    private Layer LeftMapMatchingLayer;
    private Layer RightMapMatchingLayer;
    private ObservableCollection<ChangeReporterFieldViewModel> _fields;
    private ICollectionView _fieldsCollectionView;
    private Models.CR_ChangeStatus _status;
    /// <summary>
    /// Starts as None, which FlashFeature treats as not yet known and re-queries.
    /// </summary>
    private Models.CR_ChangeType _chanegType = Models.CR_ChangeType.None;

    public bool LoadingValues
    {
      get { return _loadingValues; }
      private set
      {
        SetProperty(ref _loadingValues, value, () => LoadingValues);
      }
    }

    public bool ValuesRetrieved
    {
      get => _valuesRetrieved;
      set => SetProperty(ref _valuesRetrieved, value, () => ValuesRetrieved);
    }

    /// <summary>
    /// Reads _session on every access, so GetSession must already have run before the header is
    /// bound.
    /// </summary>
    private string _baseVersionString => $"{ChangeReporterResources.BaseColumnHeader} ({_session.ParentVersion})";
    public string BaseVersionString => _baseVersionString;

    private string _comparisonVersionString => $"{ChangeReporterResources.ComparisonColumnHeader} ({_session.ChildVersion})";
    public string ComparisonVersionString => _comparisonVersionString;

    public long OID
    {
      get => _oid;

      set => SetProperty(ref _oid, value, () => OID);

    }

    public System.Collections.ObjectModel.ObservableCollection<ChangeReporterFieldViewModel> Fields
    {
      get => _fields;
      set => SetProperty(ref _fields, value, () => Fields);
    }

    public System.ComponentModel.ICollectionView FieldsCollectionView
    {
      // Created lazily over the collection held in Fields at first access; the filters set by
      // ShowAllAtrributes and ShowOnlyChanges apply to this view.
      get => _fieldsCollectionView ?? (_fieldsCollectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(Fields));
      set => SetProperty(ref _fieldsCollectionView, value, () => FieldsCollectionView);
    }

    public Models.CR_ChangeStatus Status
    {
      get => _status;
      set => SetProperty(ref _status, value, () => Status);
    }

    public Models.CR_ChangeType ChangeType
    {
      get => _chanegType;
      set => SetProperty(ref _chanegType, value, () => ChangeType);
    }

    
    /// <summary>
    /// long.Parse throws on non-numeric text. Subscribing to its own PropertyChanged lets selection
    /// drive loading.
    /// </summary>
    public ChangeReporterViewModel(Models.IChangeReporterTreeItem parent, string oid) : base(parent)
    {
      this.Type = TreeItemType.Source_OID;
      this.IsExpandable = false;
      _fields = new System.Collections.ObjectModel.ObservableCollection<ChangeReporterFieldViewModel>();
      _oid = long.Parse(oid);
      this.PropertyChanged += this.OnPropertyChanged;
    }


    public override string ToString()
    {
      return OID.ToString();
    }

    /// <summary>
    /// Session and source are synchronous ancestor lookups. Map ID, status and change type may each
    /// await a service query on the queued task, and they run one after another.
    /// </summary>
    private async void GetInfo()
    {
      GetSession();
      GetSource();
      await GetMapID();
      await GetStatus();
      await GetChangeType();       
    }


    private void GetSession()
    {
      // The pane obtained here supplies the AllAttributes flag used by GetDataGridFitlerSelection.
      _session = this.GetParent<ChangeReporterSessionViewModel>();
      parentPaneViewModel = _session.GetPaneParent();
    }

    private void GetSource()
    {
      _source = this.GetParent<ChangeReporterSourceViewModel>();
    }


    private async Task GetMapID()
    {
      var mapNode = this.GetParent<ChangeReporterMapIDViewModel>();

      // based on the tree structure the parent [subtype node] is always populated unless the user manually edits
      // the owning session node to remove the mapid specification subtype
      if (mapNode != null)
      {
        _mapID = mapNode;
        _mapIDString = _mapID.MapID;
      }
      else
      {
        try
        {
          await QueuedTask.Run(() =>
            {
              // GetQuery builds the where clause for this OID, and the service writes its answer
              // into mapid by reference.
              string mapWhereClause = GetQuery(TreeItemType.Source_OID, OID.ToString());
              string mapid = string.Empty;
              AviationModule.AviationChartingService.GetChangeProperty(WorkspaceConnectionString, "MapID", mapWhereClause, ref mapid);
              _mapIDString = mapid;
            }
          );         
        }
        catch (Exception e)
        {
          MessageBox.Show("Error getting mapid value", "error", MessageBoxButton.OK);
        }
      }
    }

    /// <summary>
    /// The status comes from the ancestor status node's text when there is one. Otherwise it is
    /// queried: an empty result defaults to ToReview, and numeric text is parsed as Int16 and cast,
    /// so "1" becomes the member with value 1. Exceptions are swallowed, which leaves Status at its
    /// previous value.
    /// </summary>
    private async Task GetStatus()
    {
      _changeStatus = this.GetParent<ChangeReporterChangeStatusViewModel>();

      var str = _changeStatus?.ChangeStatusString;
      if (string.IsNullOrWhiteSpace(str))
      {
        try
        {
          await QueuedTask.Run(() =>
            {

              string whereClause = GetQuery(TreeItemType.Source_OID, OID.ToString());
              string status = string.Empty;
              AviationModule.AviationChartingService.GetChangeProperty(WorkspaceConnectionString, "Status", whereClause, ref status);

              if ((status == null) || (string.IsNullOrEmpty(status)))
              {
                Status = Models.CR_ChangeStatus.ToReview;
              }
              else
              {
                int result = Int16.Parse(status);
                Status = (Models.CR_ChangeStatus)result;
              }
            }
          );
        }
        catch (Exception er)
        {

        }
      }
      else
      {
        // Enum.Parse accepts a member name or a numeric string and is case-sensitive.
        Status = (Models.CR_ChangeStatus)Enum.Parse(typeof(Models.CR_ChangeStatus), str);
}
    }

    /// <summary>
    /// Mirrors GetStatus, but the service result is parsed as an enum name. An empty result makes
    /// Enum.Parse throw; the catch swallows it and ChangeType keeps its prior value, initially
    /// None.
    /// </summary>
    private async Task GetChangeType()
    {
      _changeType = this.GetParent<ChangeReporterChangeTypeViewModel>();

      var str = _changeType?.ChangeTypeString;
      if (string.IsNullOrWhiteSpace(str))
      {
        try
        {
          await QueuedTask.Run(() =>
            {
              string whereClause = GetQuery(TreeItemType.Source_OID, OID.ToString());
              string type = string.Empty;
              AviationModule.AviationChartingService.GetChangeProperty(WorkspaceConnectionString, "ChangeType", whereClause, ref type);
              ChangeType = (Models.CR_ChangeType) Enum.Parse(typeof(Models.CR_ChangeType), type);
            }
          );
        }
        catch (Exception er)
        {

        }
      }
      else
      {
        ChangeType = (Models.CR_ChangeType)Enum.Parse(typeof(Models.CR_ChangeType), str);
      }
    }


    /// <summary>
    /// When FixValue yields null but the input was a string, the raw text is kept. For example,
    /// "abc" in a date field fails conversion and is returned as "abc", while DBNull becomes an
    /// empty string and geometry becomes "Shape".
    /// </summary>
    internal static string FixValueDefaultToString(esriFieldType fieldType, object val)
    {
      object fixedVal = FixValue(fieldType, val);
      if (fixedVal == null && val is string)
      {
        return val.ToString();
      }
      else
        return fixedVal == null ? string.Empty : fixedVal.ToString();
    }

    /// <summary>
    /// Converts a raw value to the CLR type that matches the field type. DBNull and failed
    /// conversions give null, geometry and blob fields give placeholder labels, and any other field
    /// type gives null. Conversions from strings use the current culture, so "3.5" in a double
    /// field parses to 3.5 only where the decimal separator is a period.
    /// </summary>
    internal static object FixValue(esriFieldType fieldType, object val)
    {
      if (val == null)
        return null;

      object returnval = null;

      #region fixlogic
      switch (fieldType)
      {
        case esriFieldType.esriFieldTypeDate:
          try
          {
            if (object.Equals(val, DBNull.Value))
              break;

            returnval = Convert.ToDateTime(val);
          }
          catch { }
          break;
        case esriFieldType.esriFieldTypeDouble:
          try
          {
            if (object.Equals(val, DBNull.Value))
              break;

            returnval = Convert.ToDouble(val);
          }
          catch { }
          break;
        case esriFieldType.esriFieldTypeInteger:
        case esriFieldType.esriFieldTypeOID:
          try
          {
            if (object.Equals(val, DBNull.Value))
              break;

            returnval = Convert.ToInt32(val);
          }
          catch { }
          break;
        case esriFieldType.esriFieldTypeSmallInteger:
          try
          {
            if (object.Equals(val, DBNull.Value))
              break;

            returnval = Convert.ToInt16(val);
          }
          catch { }
          break;
        case esriFieldType.esriFieldTypeSingle:
          try
          {
            if (object.Equals(val, DBNull.Value))
              break;

            returnval = Convert.ToSingle(val);
          }
          catch { }
          break;
        case esriFieldType.esriFieldTypeString:
          try
          {
            if (object.Equals(val, DBNull.Value))
              break;

            returnval = Convert.ToString(val);
          }
          catch { }
          break;
        case esriFieldType.esriFieldTypeGeometry:
          // Returns a label instead of the value, so the grid never shows geometry XML;
          // UpdateValues therefore reads the raw CURRENT and TARGET values again for the extent.
          return "Shape";
        case esriFieldType.esriFieldTypeBlob:
          return "Blob";
        default:
          break;
      }
      #endregion

      return returnval;
    }

    /// <summary>
    /// Returns without loading when the active pane reports that the child version does not exist.
    /// Otherwise it clears Fields and asks the service, on the queued task, for this OID's changes
    /// between the child and parent versions of the source class. Each entry is a nested property
    /// set holding FIELDTYPE, CURRENT and TARGET, which becomes one field row.
    /// </summary>
    private async void UpdateValues()
    {
      ChangeReporterPaneViewModel crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

      GetInfo();
      GetDataGridFitlerSelection(); //update filter so that we don't show the user all attrs or changes

      bool succeeded = false;
      string childVersion = _session.ChildVersion;
      string parentVersion = _session.ParentVersion;
      var sourceName = "";

      if (_source != null)
      {
        sourceName = _source.ClassName;
      }


      if (!crPVM.ChildVersionExists)
        return;

      try
      {
        LoadingValues = true;
        Fields.Clear();

        // Convert.ToInt32 throws OverflowException for object IDs above Int32.MaxValue, and the
        // catch below handles it.
        var attributes = await QueuedTask.Run<INativePropertySet>(() => AviationModule.AviationChartingService.GetChangesForVersion(WorkspaceConnectionString, childVersion, parentVersion, sourceName, Convert.ToInt32(OID), ref succeeded));
        // LoadingValues is reset and ValuesRetrieved stays false, so the next selection tries the
        // load again.
        if (!succeeded)
        {
          MessageBox.Show("Failed to retrieved attributes", "Error", MessageBoxButton.OK);
          LoadingValues = false;
          return;
        }
        var count = attributes.Count();
        for (int i = 0; i < count; ++i)
        {
          string fieldName;
          object val;
          attributes.GetKeyValue(i, out fieldName, out val);
          var values = val as INativePropertySet;

          var fieldType = (esriFieldType)values.GetValue("FIELDTYPE");

          // CURRENT fills the base (parent) column and TARGET fills the comparison (child) column.
          string parentVal = FixValueDefaultToString(fieldType, values.GetValue("CURRENT"));
          string childVal = FixValueDefaultToString(fieldType, values.GetValue("TARGET"));

          if (fieldType == esriFieldType.esriFieldTypeGeometry)
          {
            string parentGeometryXML = (string)values.GetValue("CURRENT");
            string childGeometryXML = (string)values.GetValue("TARGET");

            // The child geometry's extent is preferred and the parent's is used only when the
            // child's is blank. When a set has more than one geometry field, the last one
            // processed sets the extent.
            if (!string.IsNullOrWhiteSpace(childGeometryXML))
              await QueuedTask.Run(() => GetCoreExtent(childGeometryXML));//use this as the base extent
            else if (!string.IsNullOrWhiteSpace(parentGeometryXML))
              await QueuedTask.Run(() => GetCoreExtent(parentGeometryXML));
          }

          var fieldViewModel = new ChangeReporterFieldViewModel(fieldName, parentVal, childVal);
          Fields.Add(fieldViewModel);
        }

        // LoadingValues is cleared before ValuesRetrieved is set, so the ValuesRetrieved branch of
        // OnPropertyChanged passes its !LoadingValues check and updates the maps and the
        // selection.
        LoadingValues = false;
        ValuesRetrieved = true;
      }
      catch (Exception e)
      {
        MessageBox.Show("Issue Getting Properties for Source", "error", MessageBoxButton.OK);
        // ValuesRetrieved stays false on failure, so the next selection retries the load. Rows
        // already added are cleared when the load runs again.
        LoadingValues = false;
      }
    }

    /// <summary>
    /// Sends the stored extent to the pane's map controls; it is null if no geometry was loaded.
    /// </summary>
    public void UpdateMaps()
    {
      ChangeReporterPaneViewModel crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

      crPVM.MapControls.SetExtent(_CoreEnv);

    }

    /// <summary>
    /// Runs on the queued task. The XML is deserialized as a CIM EnvelopeN, so it must describe an
    /// envelope, and it is then converted to a core Envelope.
    /// </summary>
    private void GetCoreExtent(string extentXML)
    {
      if (!string.IsNullOrWhiteSpace(extentXML))
      {
        ArcGIS.Core.Internal.CIM.Geometry envN = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<ArcGIS.Core.Internal.CIM.EnvelopeN>(extentXML);
        _CoreEnv = ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreGeometry<ArcGIS.Core.Geometry.Envelope>(envN);
      }
    }

    /// <summary>
    /// Looks up the lowercased source class name in LayerIndexesDict and uses that one index in the
    /// flattened layer list of both maps, so both maps must list their layers in the same order. An
    /// index of -1 or one past the end leaves the field unchanged.
    /// </summary>
    private async Task FindMatchingLayer()
    {

      if (_source == null)
        GetSource();

      ChangeReporterPaneViewModel crPCM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

      var className = _source.ClassName.ToLower();
      int knownLayerIndex = -1;

      if (crPCM.MapControls.LayerIndexesDict.TryGetValue(className, out knownLayerIndex))
      {
        Map left = (crPCM.MapControls.LeftMapView as MapViewInternal).Map;
        if (left != null)
        {
          IReadOnlyList<Layer> layers = left.GetLayersAsFlattenedList();
          if (knownLayerIndex != -1 && knownLayerIndex < layers.Count())
            LeftMapMatchingLayer = layers[knownLayerIndex];
        }

        Map right = (crPCM.MapControls.RightMapView as MapViewInternal).Map;

        if (right != null)
        {
          IReadOnlyList<Layer> layers = right.GetLayersAsFlattenedList();

          if (knownLayerIndex != -1 && knownLayerIndex < layers.Count())
            RightMapMatchingLayer = layers[knownLayerIndex];
        }
      }
    }

    /// <summary>
    /// parentPaneViewModel is set by GetSession, so this must run after GetInfo has started.
    /// </summary>
    private void GetDataGridFitlerSelection()
    {
      if (parentPaneViewModel.AllAttributes)
        ShowAllAtrributes();
      else
        ShowOnlyChanges();
    }

    /// <summary>
    /// On the first selection this starts the load, which returns at its first await, so
    /// ValuesRetrieved is usually still false right after; the maps are then updated by the
    /// ValuesRetrieved branch. Later selections with values already loaded reapply the filter, the
    /// extent and the selection. Deselection is ignored.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "IsSelected":
          if (!IsSelected)
            break;

          if (!ValuesRetrieved && !LoadingValues)
            this.UpdateValues();
          

          if (ValuesRetrieved)
          {
            this.GetDataGridFitlerSelection();
            this.UpdateMaps();
            this.SelectFeature();
          }
          break;
        case "ValuesRetrieved":
          if (!LoadingValues && ValuesRetrieved)
          {
            this.UpdateMaps();
            this.SelectFeature();
          }
          break;
      
      }
    }

    private RelayCommand _toReviewCommand;

    /// <summary>
    /// Gets the ToReviewCommand command.
    /// </summary>
    public ICommand ToReviewCommand
    {
      get
      {
        return _toReviewCommand
               ?? (_toReviewCommand = new RelayCommand(() => OnToReview(), true));
      }
    }

    private async void OnToReview()
    {
      await UpdateStatus(Models.CR_ChangeStatus.ToReview);
    }

    /// <summary>
    /// Sets Status and, if the node sits under a status branch, moves it there. For example, with
    /// ToReview &gt; Airport &gt; 42 and Reviewed, the stack receives 42, a detached copy of
    /// Airport, and a new Reviewed node. These are popped from the status node's parent downward,
    /// which yields Reviewed &gt; Airport &gt; 42. Each level reuses an existing node or creates
    /// one.
    /// </summary>
    private async Task UpdateStatus(Models.CR_ChangeStatus newStatus)
    {

      Status = newStatus;

      if (this.HasParent<ChangeReporterChangeStatusViewModel>())
      {
        var node = this.Parent;
        var orphan = new Stack<ChangeReporterTreeItemViewModel>();
        orphan.Push((ChangeReporterTreeItemViewModel)this);
        // The node still holds its Parent reference after removal, so the upward walk starts from
        // there.
        node.Children.Remove(this);

        while (!(node is ChangeReporterChangeStatusViewModel))
        {
          // Copies are built with a null parent from the node's type and text only, because
          // AddNodeIfNotExists matches and recreates nodes by those two values.
          var x = ChangeReporterTreeItemCreator.FactoryMethod(null, node.Type, node.ToString());
          orphan.Push(x);
          node = node.Parent;

        }

        string txt = Enum.GetName(typeof(Models.CR_ChangeStatus), newStatus);
        var s = ChangeReporterTreeItemCreator.FactoryMethod(null, TreeItemType.Status, txt);
        orphan.Push(s);

        var targetNode = this.GetParent<ChangeReporterChangeStatusViewModel>().Parent;

        while (orphan.Count() > 0)
        {
          var pop = orphan.Pop();

          targetNode = AddNodeIfNotExists(targetNode as ChangeReporterTreeItemViewModel, pop);
        }
      }
    }

    /// <summary>
    /// Matches a child by type and ToString text, reusing an existing one or creating one through
    /// the parent's CreateAppropriateChild and copying IsSelected. Either way it is expanded so the
    /// moved item is visible, and the returned node becomes the parent for the next level. The
    /// final level is a new instance, not the node passed in.
    /// </summary>
    private ChangeReporterTreeItemViewModel AddNodeIfNotExists(ChangeReporterTreeItemViewModel parentNode, ChangeReporterTreeItemViewModel childNode)
    {
      ChangeReporterTreeItemViewModel tempNode = parentNode.GetChild(childNode.Type, childNode.ToString());

      if (tempNode == null)
      {
        tempNode = parentNode.CreateAppropriateChild(childNode.ToString(), childNode.Type);
        tempNode.IsSelected = childNode.IsSelected;
        parentNode.AddChild(tempNode);
      }

      tempNode.IsExpanded = true;
      return tempNode;
    }

    private RelayCommand _reviewedCommand;

    /// <summary>
    /// Gets the ReviewedCommand command.
    /// </summary>
    public ICommand ReviewedCommand
    {
      get
      {
        return _reviewedCommand
               ?? (_reviewedCommand = new RelayCommand(() => OnReviewed(), true));
      }
    }

    private async void OnReviewed()
    {
      await UpdateStatus(Models.CR_ChangeStatus.Reviewed);
    }

    private RelayCommand _verifiedCommand;

    /// <summary>
    /// Gets the VerifiedCommand command.
    /// </summary>
    public ICommand VerifiedCommand
    {
      get
      {
        return _verifiedCommand
               ?? (_verifiedCommand = new RelayCommand(() => OnVerified(), true));
      }
    }

    private async void OnVerified()
    {
      await UpdateStatus(Models.CR_ChangeStatus.Verified);
    }

    private RelayCommand _selectFeatureInActiveMapCommand;

    public ICommand SelectFeatureInActiveMapCommand => _selectFeatureInActiveMapCommand ?? (_selectFeatureInActiveMapCommand = new RelayCommand(() => SelectFeatureInActiveMap(), () => true, true, true));

    /// <summary>
    /// Selects the OID in the active map for every data source member whose name after the last dot
    /// matches the source class case-insensitively, so "db.owner.Runway" matches "runway".
    /// </summary>
    private async void SelectFeatureInActiveMap()
    {
      ChangeReporterPaneViewModel crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

      SelectionSet activeMapSet = new SelectionSet(MapView.Active.Map, true);

      foreach (MapMember mapMember in crPVM._DataSource.GetMapMembers())
      {
        if (mapMember.Name.Split(".".ToCharArray()).Last().Equals(_source.ClassName, StringComparison.InvariantCultureIgnoreCase))
        {
          activeMapSet.Add(mapMember, OID);
        }
      }

      await activeMapSet.Set(false);
    }

    private RelayCommand _zoomIntoFeatureActiveMapCommand;

    public ICommand ZoomIntoFeatureActiveMapCommand => _zoomIntoFeatureActiveMapCommand ?? (_zoomIntoFeatureActiveMapCommand = new RelayCommand(() => ZoomIntoFeatureActiveMap(), () => true, true, true));

    private void ZoomIntoFeatureActiveMap()
    {
      var groupLayers = (FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel).MapLayers;

      MapViewInternal mapView = MapViewInternal.FromMapView(AviationModule.ActiveMapView);
      // The explicit long-to-int cast is unchecked by default, so larger IDs are truncated.
      int oid = (int)OID;
      int[] oids = new int[] { oid };

      LayerToZoomTo(groupLayers, mapView, oids);

    }

    /// <summary>
    /// Walks group layers depth first. Within one level it zooms on the first matching layer and
    /// stops that level, but the outer loop goes on after a recursive call, so matches in separate
    /// groups can each be zoomed. A null map ends the current level.
    /// </summary>
    private void LayerToZoomTo(HashSet<Layer> mapLayers, MapViewInternal map, int[] oids)
    {
      foreach (var layer in mapLayers)
      {
        if (layer is GroupLayer)
          LayerToZoomTo(GroupLayerLayers(layer as GroupLayer), map, oids);
        else if (string.Equals(this._source.ClassName, layer.Name.Split(".".ToCharArray()).Last(), StringComparison.InvariantCultureIgnoreCase))
        {
          if (map == null)
            return;

          map.ZoomToFeature(layer, oids);
          break;
        }
      }
    }

    private HashSet<Layer> GroupLayerLayers(GroupLayer group)
    {
      var layerSet = new HashSet<Layer>();
      foreach (var i in group.Layers)
        layerSet.Add(i);

      return layerSet;
    }

    private RelayCommand _flashFeatureCommand;

    public ICommand FlashFeatureCommand => _flashFeatureCommand ?? (_flashFeatureCommand = new RelayCommand(() => FlashFeature(), () => true, true, true));

    /// <summary>
    /// Needs matching layers in both maps and uses their internal IDs. The change type is queried
    /// if still None. Insert flashes only the left map, Delete only the right, and any other type
    /// flashes both.
    /// </summary>
    private async void FlashFeature()
    {
      ChangeReporterPaneViewModel crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

      await FindMatchingLayer();

      if (LeftMapMatchingLayer == null || RightMapMatchingLayer == null)
        return;

      MapControlView leftMapView = crPVM.MapControls.LeftMapView;
      MapControlView rightMapView = crPVM.MapControls.RightMapView;

      int leftID = (LeftMapMatchingLayer as IInternalMapMember).ID;
      int rightID = (RightMapMatchingLayer as IInternalMapMember).ID;

      if (ChangeType == Models.CR_ChangeType.None)
        await this.GetChangeType();

      switch (ChangeType)
      {
        case Models.CR_ChangeType.Insert:
          (leftMapView as MapViewInternal).FlashFeature(leftID, OID);
          break;
        case Models.CR_ChangeType.Delete:
          (rightMapView as MapViewInternal).FlashFeature(rightID, OID);
          break;
        default:
          (leftMapView as MapViewInternal).FlashFeature(leftID, OID);
          (rightMapView as MapViewInternal).FlashFeature(rightID, OID);
          break;
      }
    }

    private RelayCommand _zoomIntoFeatureCommand;

    public ICommand ZoomIntoFeatureCommand => _zoomIntoFeatureCommand ?? (_zoomIntoFeatureCommand = new RelayCommand(() => ZoomIntoFeature(), () => true, true, true));

    /// <summary>
    /// Prefers the stored extent through UpdateMaps. Without it, it zooms the left map to the
    /// feature on the layer at the known index, and returns silently if the class is not in the
    /// dictionary or the index is out of range.
    /// </summary>
    private void ZoomIntoFeature()
    {
      if (_source == null)
        GetSource();

      if (_CoreEnv != null)
      {
        UpdateMaps();
        return;
      }

      ChangeReporterPaneViewModel crPCM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

      int knownLayerIndex = -1;
      if (!crPCM.MapControls.LayerIndexesDict.TryGetValue(_source.ClassName.ToLower(), out knownLayerIndex))
        return;

      if (knownLayerIndex < 0)
        return;

      // Checks the index against the layer count, as FindMatchingLayer does.
      IReadOnlyList<Layer> leftLayers = (crPCM.MapControls.LeftMapView as MapViewInternal).Map.GetLayersAsFlattenedList();
      if (knownLayerIndex >= leftLayers.Count)
        return;
      Layer left = leftLayers[knownLayerIndex];

      (crPCM.MapControls.LeftMapView as MapViewInternal).ZoomToFeature(left, new int[] { (int)OID });
    }

    private RelayCommand _selectFeatureCommand;

    public ICommand SelectFeatureCommand => _selectFeatureCommand ?? (_selectFeatureCommand = new RelayCommand(() => SelectFeature(), () => true, true, true));

    /// <summary>
    /// Selects the OID in the matching layer of each map, left then right, and does nothing unless
    /// both layers were found.
    /// </summary>
    private async void SelectFeature()
    {
      ChangeReporterPaneViewModel crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

      Map leftMap = (crPVM.MapControls.LeftMapView as MapViewInternal).Map;
      Map rightMap = (crPVM.MapControls.RightMapView as MapViewInternal).Map;

      await FindMatchingLayer();

      if (LeftMapMatchingLayer == null || RightMapMatchingLayer == null)
        return;

      SelectionSet leftSet = new SelectionSet(leftMap, true);
      SelectionSet rightSet = new SelectionSet(rightMap, true);

      MapMember leftLayer = LeftMapMatchingLayer as MapMember;
      MapMember rightLayer = RightMapMatchingLayer as MapMember;

      leftSet.Add(leftLayer, OID);
      rightSet.Add(rightLayer, OID);

      await leftSet.Set(false);

      await rightSet.Set(false);
    }

    internal void ShowAllAtrributes()
    {
      FieldsCollectionView.Filter = ShowAllFieldsFilterHandler;
    }

    /// <summary>
    /// Accepts every row.
    /// </summary>
    private bool ShowAllFieldsFilterHandler(object obj)
    {
      return true;
    }

    internal void ShowOnlyChanges()
    {
      FieldsCollectionView.Filter = ShowOnlyChangesFilterHandler;
    }

    /// <summary>
    /// Hides rows whose Equivalent is true; the cast assumes every item in the view is a field view
    /// model.
    /// </summary>
    private bool ShowOnlyChangesFilterHandler(object obj)
    {
      var item = obj as ChangeReporterFieldViewModel;

      return !item.Equivalent;
    }
  }
}
