/*
 * Backs the symbology options pane of a network dataset layer. It lets the user pick which travel
 * mode drives the layer's restriction-status drawing, taken from the network dataset, from another
 * layer, from a custom definition or from none. InitializeAsync finds the layer's data source
 * connection, caches its schema properties and calls InternalResetSchemaDataAsync. That method
 * builds the candidate lists, works out the active selection and pairs the travel mode stored in
 * the layer with its current source. UpdateStatus turns that pair into warning or error text.
 * Property setters and the repair methods write a new choice back through the layer's symbology
 * content provider, with ViewModelInitialized acting as the switch that allows or blocks those
 * write-backs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using System.Windows;
using ArcGIS.Desktop.Editing.Templates;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology
{
  /// <summary>
  /// Keeps two sides of the active travel mode: the definition stored on the layer and the
  /// definition currently offered by its source. The pair of the two decides the status messages
  /// and whether a repair is possible.
  /// </summary>
  internal sealed class NetworkDatasetLayerSymbologyOptionsViewModel : SymbolizerViewModelBase, ISymbologyUpdateColorCallback
  {
    #region Constructors
    public NetworkDatasetLayerSymbologyOptionsViewModel(NetworkDatasetLayer selectedLayer)
      : base(selectedLayer, RendererTarget.PerLayer)
    {
      // Starts not disposed, so that Dispose can pass through to the base once initialization has
      // finished.
      Disposed = false;
      // The command's enable test is CanEnableRefreshQueryTravelModes, without the one-second
      // throttle. The throttle is checked only when the command runs, so a button bound to it
      // stays enabled during the throttle window.
      this.RefreshQueryTravelModesCmd = new RelayCommand(() => this.RefreshQueryTravelModes(), () => this.CanEnableRefreshQueryTravelModes(), true);
    }
    ~NetworkDatasetLayerSymbologyOptionsViewModel() => this.Dispose(true);
    #endregion Constructors

    #region Private properties
    private NDDataSourceConnectionModel _ndDataSourceConnection;
    /// <summary>
    /// The connection found during initialization. It is null until then, and
    /// InternalResetSchemaDataAsync does nothing while it is null.
    /// </summary>
    internal NDDataSourceConnectionModel NDDataSourceConnection
    {
      set => this.SetProperty(ref this._ndDataSourceConnection, value, () => this.NDDataSourceConnection);
      get => this._ndDataSourceConnection;
    }

    /// <summary>
    /// Set by the refresh command so that UpdateNDDataSourceConnectionAsync queries the schema
    /// again even when the connection has not changed. It is cleared as soon as that query starts.
    /// </summary>
    private bool ForceRequerySchema { get; set; }
    /// <summary>
    /// Cached schema properties: the standard travel modes, the implicit travel mode and the
    /// default travel mode name. They are replaced only when UpdateNDDataSourceConnectionAsync
    /// decides the connection was modified.
    /// </summary>
    private NDXSchemaProperties NDXSchemaProperties { get; set; }

    #endregion Private properties

    #region Public properties

    public ICommand RefreshQueryTravelModesCmd { get; private set; }

    private NDTravelModeContextSourceType _activeTravelModeSourceType;
    public NDTravelModeContextSourceType ActiveTravelModeSourceType
    {
      get => this._activeTravelModeSourceType;
      // A source type is accepted only if a travel mode exists for it. For example, Custom is
      // rejected while CustomSourceTravelMode is null, and the previous value stays. A real change
      // is written to the layer only after initialization.
      set
      {
        if (this.ActiveTravelModeFromSourceType(value) == null)
          return;
        if (this.SetProperty(ref this._activeTravelModeSourceType, value, () => this.ActiveTravelModeSourceType) && this.ViewModelInitialized)
          this.UpdateCIMTravelModeInternal();
      }
    }

    private TravelModeQueryContextViewModel _activeTravelModeFromNetworkDataset;
    public TravelModeQueryContextViewModel ActiveTravelModeFromNetworkDataset
    {
      set
      {
        // Writes to the layer only when the value really changed, initialization has finished and
        // the network dataset is the current source type. Changing the selection in a list that is
        // not the current source only stores it.
        if (this.SetProperty(ref this._activeTravelModeFromNetworkDataset, value, () => this.ActiveTravelModeFromNetworkDataset) && this.ViewModelInitialized && this.ActiveTravelModeSourceType == NDTravelModeContextSourceType.NetworkDataset)
          this.UpdateCIMTravelModeInternal();
      }
      get => this._activeTravelModeFromNetworkDataset;
    }

    private TravelModeQueryContextViewModel _activeTravelModeFromLayer;
    public TravelModeQueryContextViewModel ActiveTravelModeFromLayer
    {
      set
      {
        // Same rule as the network dataset selection: this takes effect only while Layer is the
        // current source type.
        if (this.SetProperty(ref this._activeTravelModeFromLayer, value, () => this.ActiveTravelModeFromLayer) && this.ViewModelInitialized && this.ActiveTravelModeSourceType == NDTravelModeContextSourceType.Layer)
          this.UpdateCIMTravelModeInternal();
      }
      get => this._activeTravelModeFromLayer;
    }


    private TravelModeQueryContextDataAssociatedPair _activeAssociatedTravelModeDataPair;
    internal TravelModeQueryContextDataAssociatedPair ActiveAssociatedTravelModeDataPair
    {
      set
      {
        // Skips identical pairs, so re-assigning an equivalent pair neither raises a change
        // notification nor recomputes the status.
        if (value.IsIdentical(this._activeAssociatedTravelModeDataPair))
          return;

        this.SetProperty(ref this._activeAssociatedTravelModeDataPair, value, () => this.ActiveAssociatedTravelModeDataPair);
        this.UpdateStatus();
      }
      get => this._activeAssociatedTravelModeDataPair;
    }
    /// <summary>
    /// Resolves to whichever of the four candidate properties matches ActiveTravelModeSourceType.
    /// It can be null, for example before the lists are built.
    /// </summary>
    internal TravelModeQueryContextViewModel ActiveTravelMode
    {
      get => ActiveTravelModeFromSourceType(this.ActiveTravelModeSourceType);
    }

    /// <summary>
    /// Maps a source type to its current candidate. Any value outside the four named cases falls
    /// back to the None travel mode.
    /// </summary>
    internal TravelModeQueryContextViewModel ActiveTravelModeFromSourceType(NDTravelModeContextSourceType ndtmSourceType)
    {
      TravelModeQueryContextViewModel avTrav = null;
      switch (ndtmSourceType)
      {
        case NDTravelModeContextSourceType.NetworkDataset:
          avTrav = this.ActiveTravelModeFromNetworkDataset;
          break;
        case NDTravelModeContextSourceType.Layer:
          avTrav = this.ActiveTravelModeFromLayer;
          break;
        case NDTravelModeContextSourceType.Custom:
          avTrav = this.CustomSourceTravelMode;
          break;
        case NDTravelModeContextSourceType.None:
          avTrav = this.NoneSourceTravelMode;
          break;
        default:
          avTrav = this.NoneSourceTravelMode;
          break;
      }

      return avTrav;
    }

    private bool _showMessageLabel = false;
    public bool ShowMessageLabel
    {
      set => this.SetProperty(ref this._showMessageLabel, value, () => this.ShowMessageLabel);
      get => this._showMessageLabel;
    }
    private string _messageLabel = string.Empty;
    public string MessageLabel
    {
      set => this.SetProperty(ref this._messageLabel, value, () => this.MessageLabel);
      get => this._messageLabel;
    }
    private Severity _messageSeverity = Severity.None;
    public Severity MessageSeverity
    {
      set => this.SetProperty(ref this._messageSeverity, value, () => this.MessageSeverity);
      get => this._messageSeverity;
    }
    private MessageType _messageType = MessageType.Info;
    public MessageType MessageType
    {
      set => this.SetProperty(ref this._messageType, value, () => this.MessageType);
      get => this._messageType;
    }

    private bool _showAttributesDetailsMessageLabel = false;
    public bool ShowAttributesDetailsMessageLabel
    {
      set => this.SetProperty(ref this._showAttributesDetailsMessageLabel, value, () => this.ShowAttributesDetailsMessageLabel);
      get => this._showAttributesDetailsMessageLabel;
    }
    private string _attributesDetailsMessageLabel = string.Empty;
    public string AttributesDetailsMessageLabel
    {
      set => this.SetProperty(ref this._attributesDetailsMessageLabel, value, () => this.AttributesDetailsMessageLabel);
      get => this._attributesDetailsMessageLabel;
    }
    private ThreadSafeObservableCollection<TravelModeQueryContextViewModel> _networkDatasetSourcedTravelModes;
    public ThreadSafeObservableCollection<TravelModeQueryContextViewModel> NetworkDatasetSourcedTravelModes
    {
      set => this.SetProperty(ref this._networkDatasetSourcedTravelModes, value, () => this.NetworkDatasetSourcedTravelModes);
      get => this._networkDatasetSourcedTravelModes;
    }
    private ThreadSafeObservableCollection<TravelModeQueryContextViewModel> _layerSourcedTravelModes;
    public ThreadSafeObservableCollection<TravelModeQueryContextViewModel> LayerSourcedTravelModes
    {
      set => this.SetProperty(ref this._layerSourcedTravelModes, value, () => this.LayerSourcedTravelModes);
      get => this._layerSourcedTravelModes;
    }
    private TravelModeQueryContextViewModel _customSourceTravelMode;
    public TravelModeQueryContextViewModel CustomSourceTravelMode
    {
      set => this.SetProperty(ref this._customSourceTravelMode, value, () => this.CustomSourceTravelMode);
      get => this._customSourceTravelMode;
    }
    private TravelModeQueryContextViewModel _noneSourceTravelMode;
    public TravelModeQueryContextViewModel NoneSourceTravelMode
    {
      set => this.SetProperty(ref this._noneSourceTravelMode, value, () => this.NoneSourceTravelMode);
      get => this._noneSourceTravelMode;
    }

    /// <summary>
    /// Mirrors the layer's setting for whether restriction-status renderers are classified by
    /// preference level. InternalResetSchemaDataAsync copies it from the layer on each reset.
    /// </summary>
    private bool _areRestrictionStatusRenderersClassifiedByPreferenceLevel = false;
    public bool AreRestrictionStatusRenderersClassifiedByPreferenceLevel
    {
      set
      {
        // Forwards a user change to the content provider only after initialization. Assignments
        // made while loading, before ViewModelInitialized is true, only update the field.
        if (this.SetProperty(ref this._areRestrictionStatusRenderersClassifiedByPreferenceLevel, value, () => this.AreRestrictionStatusRenderersClassifiedByPreferenceLevel) && this.ViewModelInitialized)
        {
          var layerContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(this.SelectedLayer);
          layerContentProvider?.UpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevelAsync(value);
        }
      }
      get => this._areRestrictionStatusRenderersClassifiedByPreferenceLevel;
    }
    #endregion Public properties

    #region Public functions
    /// <summary>
    /// Passes disposal to the base only for a view model that finished initializing and is not
    /// already disposed. A view model whose initialization returned early or failed never reaches
    /// the base Dispose.
    /// </summary>
    public override void Dispose(bool garbageCollector)
    {
      if (!(this.Disposed || !this.ViewModelInitialized))
      {
        base.Dispose(garbageCollector);
      }
    }

    /// <summary>
    /// Runs at most once; a later call returns at once after ViewModelInitialized is set. Each
    /// early return leaves ViewModelInitialized false but still clears the loading message in the
    /// finally block. An exception sets the dock pane error state instead of propagating.
    /// </summary>
    public override async Task InitializeAsync(string identifier = null)
    {
      try
      {
        if (this.ViewModelInitialized)
          return;

        // Clears any earlier connection and schema. UpdateNDDataSourceConnectionAsync then sees a
        // change from nothing and queries the schema again.
        this.NDDataSourceConnection = null;
        this.NDXSchemaProperties = default;

        await base.InitializeAsync(null); // Any base init
        if (!(this.SelectedLayer is NetworkDatasetLayer selNDLayer))
          return;

        var layerContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selNDLayer);
        if (layerContentProvider == null)
          return;

        var project = ArcGIS.Desktop.Core.Project.Current;
        var map = selNDLayer.Map;

        // A missing project or map becomes -1 in the lookup. Only a negative layer ID stops
        // initialization here.
        int projectID = project?.GetID() ?? -1;
        int mapID = ((IInternalMap)map)?.ID ?? -1;
        int ndslayerID = ((IInternalMapMember)selNDLayer).ID;
        if (ndslayerID < 0)
          return;

        // The lookup covers this layer plus every network analyst layer in the map. Layers whose
        // internal ID is negative are filtered out.
        var layerIDs = new List<int>(1) { ndslayerID };

        var layers = map?.GetNetworkAnalystLayers();
        if (layers != null && layers.Any())
        {
          layerIDs.AddRange(layers.Select(lyr => ((IInternalMapMember)lyr)?.ID ?? -1).Where(id => id >= 0));
        }

        var signature = NAStructFactory.NDDataSourceConnectionDataFactory();
        var matchType = NDDataSourceMatchType.None;
        var resultsNDDscds = await NetworkAnalysisTransportationModule.GetNDDataSourceConnectionDatasAsync(
          projectID, mapID, -1, layerIDs.ToArray(), false, matchType, signature, Progressor.None);
        var dscds = resultsNDDscds.NDSCDs;
        if (dscds == null || !dscds.Any())
          return;

        // Several connections may come back. The first one whose associated layers include this
        // layer is used, and initialization stops if none is defined.
        var specificDscd = dscds.Where(dscd => dscd.AssociatedLayerIDs.Contains(ndslayerID)).FirstOrDefault();
        if (!NDDataSourceConnectionsManager.IsDefined(specificDscd))
          return;

        var ndscm = new NDDataSourceConnectionModel(projectID, mapID, specificDscd);
        // Store the connection and schema before resetting the schema data.
        // InternalResetSchemaDataAsync reads both, and returns without doing anything while the
        // connection is null.
        await this.UpdateNDDataSourceConnectionAsync(project, map, ndscm);
        await this.InternalResetSchemaDataAsync(project, map, false, false, NDTravelModeContextSourceType.NetworkDataset);

        await base.InitColorPalette(this);

        this.UpdateStatus();

        // Raised explicitly because the connection was assigned earlier; this tells listeners
        // again now that the lists and status are ready.
        this.NotifyPropertyChanged(() => this.NDDataSourceConnection);
        // Set last, so that the property assignments made during loading do not write travel mode
        // changes back to the layer.
        this.ViewModelInitialized = true; // Indicate that the view model has been initialized
      }
      catch (Exception ex)
      {
        // Log error
        System.Diagnostics.Trace.WriteLine("--- NetworkDatasetLayerNoActiveSymbolizerViewModel::InitializeAsync ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        this.DockPaneErrorState = true;
        this.DockPaneErrorInfo = LocalResources.NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        this.ShowLoadingMessage = false;
      }

    }
    #endregion Public functions

    #region ISymbologyUpdateColorCallback members
    /// <summary>
    /// The colour callbacks are accepted but do nothing in this view model.
    /// </summary>
    void ISymbologyUpdateColorCallback.ResetSelectedColor(object sender, RoutedEventArgs e) { }
    void ISymbologyUpdateColorCallback.SelectedColorChanged(object sender, RoutedEventArgs e) { }
    void ISymbologyUpdateColorCallback.SetSelectedColor(object sender, RoutedEventArgs e) { }

    #endregion ISymbologyUpdateColorCallback members

    /// <summary>
    /// Builds the two message lines from ActiveAssociatedTravelModeDataPair. If the stored and
    /// source data are identical, no status text is produced. If the stored source is missing and
    /// was network-dataset sourced, an unnamed (implicit) mode gives a warning and a named mode
    /// gives an error. A missing layer source gives a warning, and a matched but changed definition
    /// gives an out-of-date warning. Other missing source types produce no text.
    /// </summary>
    internal void UpdateStatus()
    {
      string statusStr = String.Empty;
      var statusTypeTemp = MessageType.Info;
      TravelModeQueryContextDataAssociatedPair avd = this.ActiveAssociatedTravelModeDataPair;
      if (!avd.AreIdentical)
      {
        string queryStr = string.Empty;
        if (avd.IsSourceNotFound)
        {
          if (avd.CIMData.ContextSourceType == NDTravelModeContextSourceType.NetworkDataset)
          {
            if (string.IsNullOrEmpty(avd.CIMData.TravelModeName))
            {
              statusTypeTemp = MessageType.Warning;
              statusStr = LocalResources.NetworkDatasetLayerRendererRes.SymbologyOptions_TravelMode_ImplicitUsedButHasAnyNamedTravelModes_NetworkSourced_Warning;
            }
            else
            {
              statusTypeTemp = MessageType.Error;
              statusStr = LocalResources.NetworkDatasetLayerRendererRes.SymbologyOptions_TravelMode_NotFound_NetworkSourced_Error;
              // The missing travel mode name is appended later. For a stored mode named "Driving
              // Time" the label becomes the error text followed by " [Driving Time]".
              queryStr = avd.CIMData.TravelModeName;
            }
          }
          else
          {
            if (avd.CIMData.ContextSourceType == NDTravelModeContextSourceType.Layer)
            {
              statusTypeTemp = MessageType.Warning;
              statusStr = LocalResources.NetworkDatasetLayerRendererRes.SymbologyOptions_TravelMode_NotFound_LayerSourced_Warning;
              queryStr = avd.CIMData.ContextName;
            }
          }
        }
        else if (avd.AreMatch && !avd.AreIdentical)
        {
          statusTypeTemp = MessageType.Warning;
          statusStr = LocalResources.NetworkDatasetLayerRendererRes.SymbologyOptions_TravelMode_OutOfDate_Warning;
        }

        // The suffix is added only when both parts are non-blank. The implicit-mode warning, which
        // has no query text, is shown alone.
        if (!string.IsNullOrWhiteSpace(statusStr) && !string.IsNullOrWhiteSpace(queryStr))
        {
          statusStr = statusStr + " [" + queryStr + "]";
        }
      }

      string messageStr = string.Empty;
      // The second line is suppressed when the first is an error. Otherwise it shows an
      // informational note when the stored definition supports attributes but carries no
      // restrictions.
      if ((statusTypeTemp != MessageType.Error))
      {
        if (avd.CIMData.SchemaSupportFlag.HasFlag(TravelModeQueryContextData.TravelModeSchemaSupportFlag.Attributes))
        {
          if (!avd.CIMData.HasRestrictions)
          {
            messageStr = LocalResources.NetworkDatasetLayerRendererRes.SymbologyOptions_TravelMode_NoRestrictions_Info;
          }
        }
      }

      // Each label is shown exactly when its text is non-blank. MessageSeverity is not touched
      // here.
      this.ShowMessageLabel = !string.IsNullOrWhiteSpace(statusStr);
      this.MessageLabel = statusStr;
      this.MessageType = statusTypeTemp;
      this.ShowAttributesDetailsMessageLabel = !string.IsNullOrWhiteSpace(messageStr);
      this.AttributesDetailsMessageLabel = messageStr;
    }

    /// <summary>
    /// Rebuilds every candidate list and the active selection from the current schema and the
    /// travel mode context stored on the layer. It returns without changes when the layer is not a
    /// network dataset layer, has no content provider, or has no connection yet.
    /// </summary>
    internal async Task InternalResetSchemaDataAsync(Project project, Map map, bool updateSymbologyPropsIfRefrenceModifiedSource = false, bool resetSymbologyPropsIfReferenceMissingSource = false, NDTravelModeContextSourceType hintResetSourceType = NDTravelModeContextSourceType.NetworkDataset)
    {
      if (!(this.SelectedLayer is NetworkDatasetLayer selNDLayer))
        return;

      var layerContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selNDLayer);
      if (layerContentProvider == null)
        return;

      if (this.NDDataSourceConnection == null)
        return;

      IInternalNetworkDatasetLayer internalSelectedNetworkDatasetLayer = selNDLayer;
      // The layer's symbology options are initialized on demand, so the stored travel mode context
      // and the classification flag are read from prepared state.
      if (!internalSelectedNetworkDatasetLayer.AreSymbologyOptionsInitialized)
        await internalSelectedNetworkDatasetLayer.InitializeSymbologyOptions();

      CIMNetworkTravelModeDefinitionContext tmActiveCtxt = internalSelectedNetworkDatasetLayer.SymbologyTravelModeContext;
      // The stored context is also kept as serialized XML, or an empty string when there is none,
      // and goes into the active context data.
      string tmActiveCtxtXml = tmActiveCtxt != null ? XmlUtil.SerializeCartoXObject(tmActiveCtxt) : string.Empty;

      this.AreRestrictionStatusRenderersClassifiedByPreferenceLevel = internalSelectedNetworkDatasetLayer.AreRestrictionStatusRenderersClassifiedByPreferenceLevel;

      NDXCIMBasedTravelMode[] standardCIMBasedTravelModes = this.NDXSchemaProperties.CIMBasedTravelModes;
      CIMNetworkTravelModeDefinition implicitCIMNetworkTravelMode = this.NDXSchemaProperties.ImplicitCIMTravelMode;
      NDXCIMBasedTravelMode? implicitNDXTravelModeNullable = implicitCIMNetworkTravelMode != null ?
          NAStructFactory.NDXCIMBasedTravelModeFactory(NDTravelModeRefType.Implicit, null, implicitCIMNetworkTravelMode, null) : null;

      // When the schema lists no standard travel modes, the query falls back to the implicit
      // travel mode alone, or to an empty array if there is none.
      NDXCIMBasedTravelMode[] queryCIMBasedTravelModes = standardCIMBasedTravelModes;
      if (queryCIMBasedTravelModes == null || !queryCIMBasedTravelModes.Any())
      {
        queryCIMBasedTravelModes = implicitNDXTravelModeNullable.HasValue ? new NDXCIMBasedTravelMode[] { implicitNDXTravelModeNullable.Value } : Array.Empty<NDXCIMBasedTravelMode>();
      }

      var result = await NetworkQueryUtils.InternalQuerySchemaDataAsync(project, map, this.NDDataSourceConnection,
           queryCIMBasedTravelModes, this.NDXSchemaProperties.DefaultTravelModeName);

      var tmqxtdSetData = result.Item1;
      TravelModeQueryContextData tmqctxtDataFromNone = tmqxtdSetData.TravelModeDataFromNone;
      TravelModeQueryContextDataAssociatedPair associatedPair = default;
      NDXCIMBasedTravelMode? activeNDXTravelMode = null;
      Layer activeSourceLayer = null;
      if (tmActiveCtxt != null)
      {
        if (tmActiveCtxt.SourceType == NetworkTravelModeSourceType.NetworkDataset)
        {
          // An empty stored name refers to the implicit travel mode. Any other name is matched
          // against the standard modes' keys, ignoring case, and an unmatched name leaves
          // activeNDXTravelMode null.
          if (tmActiveCtxt.Name.IsEquivalent(string.Empty, StringComparison.OrdinalIgnoreCase, true))
          {
            activeNDXTravelMode = implicitNDXTravelModeNullable;
          }
          else
          {
            int idxActive = Array.FindIndex(standardCIMBasedTravelModes ?? Array.Empty<NDXCIMBasedTravelMode>(), (ndxcimtm) =>
            {
              return tmActiveCtxt.Name.IsEquivalent(ndxcimtm.Key, StringComparison.OrdinalIgnoreCase, true);
            });
            if (idxActive >= 0)
              activeNDXTravelMode = standardCIMBasedTravelModes[idxActive];
          }
        }

        // For a layer-sourced context, the source layer is looked up by its URI. A blank URI or
        // missing map leaves it null.
        if (tmActiveCtxt.SourceType == NetworkTravelModeSourceType.Layer && !string.IsNullOrWhiteSpace(tmActiveCtxt.SourceLayerURI))
          activeSourceLayer = map?.FindLayer(tmActiveCtxt.SourceLayerURI, true);
      }

      var tmqctxtDataFromActive = new TravelModeQueryContextData(tmActiveCtxt, tmActiveCtxtXml, activeNDXTravelMode, activeSourceLayer);

      int idxRelevantNetworkDataset = -1;
      int idxRelevantLayer = -1;
      // For network dataset and layer sources, the stored definition either takes the place of its
      // matching candidate or, if nothing matches, is inserted at index 0 and paired with the None
      // data. For example, a stored "Walking" against candidates [Driving, Trucking] gives
      // [Walking, Driving, Trucking] with index 0 selected. Either way the list shows what the
      // layer actually holds.
      switch (tmqctxtDataFromActive.ContextSourceType)
      {
        case NDTravelModeContextSourceType.NetworkDataset:
          TravelModeQueryContextData[] netDsCandidates = tmqxtdSetData.TravelModeDatasFromNetworkDataset;
          List<TravelModeQueryContextData> netDsCandidatesList = netDsCandidates.ToList();
          idxRelevantNetworkDataset = netDsCandidates.SafeFindIndex((candidate) =>
          {
            return TravelModeQueryContextData.AreMatch(tmqctxtDataFromActive, candidate);
          });
          if (idxRelevantNetworkDataset >= 0)
          {
            // Found: the pair holds the stored data and the current source candidate, so
            // UpdateStatus can compare them. The list entry becomes the stored version.
            associatedPair = new TravelModeQueryContextDataAssociatedPair(tmqctxtDataFromActive, netDsCandidates[idxRelevantNetworkDataset]);
            netDsCandidatesList[idxRelevantNetworkDataset] = tmqctxtDataFromActive;
          }
          else
          {
            associatedPair = new TravelModeQueryContextDataAssociatedPair(tmqctxtDataFromActive, tmqctxtDataFromNone);
            idxRelevantNetworkDataset = 0;
            netDsCandidatesList.Insert(idxRelevantNetworkDataset, tmqctxtDataFromActive);
          }
          tmqxtdSetData.TravelModeDatasFromNetworkDataset = netDsCandidatesList.ToArray();
          break;

        case NDTravelModeContextSourceType.Layer:
          TravelModeQueryContextData[] layerCandidates = tmqxtdSetData.TravelModeDatasFromLayer;
          List<TravelModeQueryContextData> layerCandidatesList = layerCandidates.ToList();
          idxRelevantLayer = layerCandidates.SafeFindIndex((candidate) =>
          {
            return TravelModeQueryContextData.AreMatch(tmqctxtDataFromActive, candidate);
          });
          if (idxRelevantLayer >= 0)
          {
            associatedPair = new TravelModeQueryContextDataAssociatedPair(tmqctxtDataFromActive, layerCandidates[idxRelevantLayer]);
            layerCandidatesList[idxRelevantLayer] = tmqctxtDataFromActive;
          }
          else
          {
            associatedPair = new TravelModeQueryContextDataAssociatedPair(tmqctxtDataFromActive, tmqctxtDataFromNone);
            idxRelevantLayer = 0;
            layerCandidatesList.Insert(idxRelevantLayer, tmqctxtDataFromActive);
          }
          tmqxtdSetData.TravelModeDatasFromLayer = layerCandidatesList.ToArray();
          break;

        // A custom context has no candidate list. It is paired with the None data and becomes the
        // single custom entry.
        case NDTravelModeContextSourceType.Custom:
          associatedPair = new TravelModeQueryContextDataAssociatedPair(tmqctxtDataFromActive, tmqctxtDataFromNone);
          tmqxtdSetData.TravelModeDataFromCustom = tmqctxtDataFromActive;
          break;

        // For None, the pair holds only the None data, and the stored context replaces the queried
        // None entry.
        case NDTravelModeContextSourceType.None:
          associatedPair = new TravelModeQueryContextDataAssociatedPair(tmqctxtDataFromNone);
          tmqxtdSetData.TravelModeDataFromNone = tmqctxtDataFromActive;
          break;

        default:
          break;
      }

      // When nothing was matched or inserted for a source, the first entry of a non-empty list is
      // selected. An empty list keeps -1, and the selection becomes null.
      if (idxRelevantNetworkDataset < 0)
      {
        if (tmqxtdSetData.TravelModeDatasFromNetworkDataset?.Any() == true)
        {
          idxRelevantNetworkDataset = 0;
        }
      }

      if (idxRelevantLayer < 0)
      {
        if (tmqxtdSetData.TravelModeDatasFromLayer?.Any() == true)
        {
          idxRelevantLayer = 0;
        }
      }

      var networkDatasetSourcedTravelModes = tmqxtdSetData.TravelModeDatasFromNetworkDataset.Select((data) => new TravelModeQueryContextViewModel(data)).ToArray();
      var layerSourcedTravelModes = tmqxtdSetData.TravelModeDatasFromLayer.Select((data) => new TravelModeQueryContextViewModel(data)).ToArray();

      TravelModeQueryContextViewModel customSourceTravelMode = null;
      if (associatedPair.CIMData.ContextSourceType == NDTravelModeContextSourceType.Custom)
      {
        customSourceTravelMode = new TravelModeQueryContextViewModel(tmqxtdSetData.TravelModeDataFromCustom);
      }

      TravelModeQueryContextViewModel noneSourceTravelMode = new TravelModeQueryContextViewModel(tmqxtdSetData.TravelModeDataFromNone);

      // The collections are assigned before their selected items, and the source type after both.
      // The source type setter rejects a type whose travel mode is still null, so this order
      // matters. While ViewModelInitialized is false these assignments only raise notifications.
      // The pair is set last, which triggers UpdateStatus unless the pair is unchanged.
      this.NoneSourceTravelMode = noneSourceTravelMode;
      this.CustomSourceTravelMode = customSourceTravelMode;
      this.NetworkDatasetSourcedTravelModes = new ThreadSafeObservableCollection<TravelModeQueryContextViewModel>(networkDatasetSourcedTravelModes);
      this.ActiveTravelModeFromNetworkDataset = idxRelevantNetworkDataset >= 0 ? networkDatasetSourcedTravelModes[idxRelevantNetworkDataset] : networkDatasetSourcedTravelModes?.FirstOrDefault();
      this.LayerSourcedTravelModes = new ThreadSafeObservableCollection<TravelModeQueryContextViewModel>(layerSourcedTravelModes);
      this.ActiveTravelModeFromLayer = idxRelevantLayer >= 0 ? layerSourcedTravelModes[idxRelevantLayer] : layerSourcedTravelModes?.FirstOrDefault();
      this.ActiveTravelModeSourceType = tmqctxtDataFromActive.ContextSourceType;

      this.ActiveAssociatedTravelModeDataPair = associatedPair;
    }

    /// <summary>
    /// Treats the connection as modified when only one side has data, when both have data that are
    /// not equivalent, or when a requery is forced. Only then does it store the new connection,
    /// clear the force flag and query the schema again. Two empty sides count as unmodified unless
    /// forced.
    /// </summary>
    private async Task UpdateNDDataSourceConnectionAsync(Project project, Map map, NDDataSourceConnectionModel dscm)
    {
      var thisNDSCD = this.NDDataSourceConnection?.Data;
      var otherNDSCD = dscm?.Data;
      bool isModified = false;
      if (thisNDSCD.HasValue != otherNDSCD.HasValue)
        isModified = true;
      else if (thisNDSCD.HasValue && otherNDSCD.HasValue)
      {
        isModified = !NDDataSourceConnectionsManager.AreEquivalent(thisNDSCD.Value, otherNDSCD.Value);
      }
      isModified |= this.ForceRequerySchema;

      if (isModified)
      {
        this.NDDataSourceConnection = dscm;

        this.ForceRequerySchema = false;

        this.NDXSchemaProperties = await this.QuerySchemaPropertiesAsync();
      }
    }
    /// <summary>
    /// Returns Undefined-type schema properties unless the connection has data, is not service
    /// based, and is a geodatabase or enterprise source. In that case it queries the properties
    /// through the connection's first associated layer, or -1 when the connection lists none.
    /// </summary>
    private async Task<NDXSchemaProperties> QuerySchemaPropertiesAsync()
    {
      var result = NAStructFactory.NDXSchemaPropertiesFactory(NDDataSourceType.Undefined);
      var ndsc = this.NDDataSourceConnection;
      if (ndsc?.HasData == true && !ndsc.UsesService)
      {
        if (ndsc.CategoryType == NDDataSourceType.Geodatabase || ndsc.CategoryType == NDDataSourceType.Enterprise)
        {
          var signature = ndsc.Data;
          var projectID = ndsc.ProjectID;
          var mapID = ndsc.MapID;
          var ndslayerID = signature.AssociatedLayerIDs.Any() ? signature.AssociatedLayerIDs.First() : -1;
          result = await NetworkAnalysisTransportationModule.GetNDSourceConnectionDataPropertiesAsync(projectID, mapID, ndslayerID, signature, Progressor.None);
        }
      }

      return result;
    }

    #region Actions
    /// <summary>
    /// Replaces a stored travel mode whose source is missing with tmRepairCtxtData. It does
    /// nothing, and returns false, without an active mode or content provider, when the pair is not
    /// source-not-found, or when the replacement is identical. Only network dataset and None
    /// replacements are handled; for a network dataset, the replacement must match an entry in the
    /// list.
    /// </summary>
    private bool RepairTravelModeSourceNotFoundInternal(TravelModeQueryContextData tmRepairCtxtData)
    {
      if (this.ActiveTravelMode == null)
        return false;

      var layerContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(this.SelectedLayer);
      if (layerContentProvider == null)
        return false;

      if (!this.ActiveAssociatedTravelModeDataPair.IsSourceNotFound)
        return false;

      TravelModeQueryContextData tmqtd = this.ActiveTravelMode.ContextData;
      if (TravelModeQueryContextData.AreIdentical(tmqtd, tmRepairCtxtData))
        return false;

      // ViewModelInitialized is lowered while the selection changes, so the property setters do
      // not call UpdateCIMTravelModeInternal in the middle of the repair. It is restored
      // afterwards, only if it was set before.
      bool suspendedSelf = this.ViewModelInitialized;
      if (suspendedSelf)
        this.ViewModelInitialized = false;

      bool changed = false;
      switch (tmRepairCtxtData.ContextSourceType)
      {
        case NDTravelModeContextSourceType.NetworkDataset:
          var lookupRepairTravelModesNetDs = this.NetworkDatasetSourcedTravelModes.Select((tm) => tm.ContextData).ToArray();
          int replaceActive = TravelModeQueryContextData.FindMatch(tmRepairCtxtData, lookupRepairTravelModesNetDs);
          if (replaceActive >= 0)
          {
            changed = true;
            this.ActiveTravelModeFromNetworkDataset = this.NetworkDatasetSourcedTravelModes[replaceActive];
            this.ActiveTravelModeSourceType = NDTravelModeContextSourceType.NetworkDataset;
          }
          break;

        case NDTravelModeContextSourceType.None:
          changed = true;
          this.ActiveTravelModeSourceType = NDTravelModeContextSourceType.None;
          break;

        default:
          break;
      }

      if (changed)
      {
        // After a switch, the entry for the old stored definition is removed from its source list,
        // because it no longer refers to anything.
        int removeOOD = -1;
        TravelModeQueryContextData[] lookupTravelModes = null;
        if (tmqtd.ContextSourceType == NDTravelModeContextSourceType.NetworkDataset)
        {
          lookupTravelModes = this.NetworkDatasetSourcedTravelModes.Select((tm) => tm.ContextData).ToArray();
          removeOOD = TravelModeQueryContextData.FindMatch(tmqtd, lookupTravelModes);
          if (removeOOD >= 0)
          {
            this.NetworkDatasetSourcedTravelModes.RemoveEx(removeOOD);
          }
        }
        else if (tmqtd.ContextSourceType == NDTravelModeContextSourceType.Layer)
        {
          lookupTravelModes = this.LayerSourcedTravelModes.Select((tm) => tm.ContextData).ToArray();
          removeOOD = TravelModeQueryContextData.FindMatch(tmqtd, lookupTravelModes);
          if (removeOOD >= 0)
          {
            this.LayerSourcedTravelModes.RemoveEx(removeOOD);
          }
        }
      }

      if (suspendedSelf)
        this.ViewModelInitialized = true;

      if (changed)
      {
        // The pair is rebuilt from the new active data alone. The status is recomputed and the new
        // context XML and label are sent to the layer through the content provider.
        var tmqtdActive = this.ActiveTravelMode.ContextData;
        this.ActiveAssociatedTravelModeDataPair = new TravelModeQueryContextDataAssociatedPair(tmqtdActive);
        this.UpdateStatus();
        layerContentProvider.UpdateTravelModeContextAsync(tmqtdActive.CIMTravelModeContextXML, tmqtdActive.Label);
      }
      return changed;
    }
    /// <summary>
    /// Refreshes a layer-sourced travel mode whose source still exists but whose definition has
    /// changed. The stale list entry is replaced by a view model of the pair's current source data,
    /// which is then selected. Other source types, missing sources and identical pairs leave it
    /// unchanged and return false.
    /// </summary>
    private bool RepairOutOfDateTravelModeInternal()
    {
      if (this.ActiveTravelMode == null)
        return false;

      var layerContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(this.SelectedLayer);
      if (layerContentProvider == null)
        return false;

      // A repair is refused when the source is missing, because there is no current definition to
      // copy, or when the pair is already identical.
      if (this.ActiveAssociatedTravelModeDataPair.IsSourceNotFound || this.ActiveAssociatedTravelModeDataPair.AreIdentical)
        return false;

      bool suspendedSelf = this.ViewModelInitialized;
      if (suspendedSelf)
        this.ViewModelInitialized = false;

      bool changed = false;
      TravelModeQueryContextData tmqtd = this.ActiveAssociatedTravelModeDataPair.CIMData;
      switch (tmqtd.ContextSourceType)
      {
        case NDTravelModeContextSourceType.Layer:
          var lookupTravelModesLayer = this.LayerSourcedTravelModes.Select((tm) => tm.ContextData).ToArray();
          int replaceOOD = TravelModeQueryContextData.FindMatch(tmqtd, lookupTravelModesLayer);
          if (replaceOOD >= 0)
          {
            changed = true;
            this.LayerSourcedTravelModes.SetItemEx(replaceOOD, new TravelModeQueryContextViewModel(this.ActiveAssociatedTravelModeDataPair.SourceData));
            this.ActiveTravelModeFromLayer = this.LayerSourcedTravelModes[replaceOOD];
            this.ActiveTravelModeSourceType = NDTravelModeContextSourceType.Layer;
          }
          break;

        default:
          break;
      }


      if (suspendedSelf)
        this.ViewModelInitialized = true;

      if (changed)
      {
        var tmqtdActive = this.ActiveTravelMode.ContextData;
        this.ActiveAssociatedTravelModeDataPair = new TravelModeQueryContextDataAssociatedPair(tmqtdActive);
        this.UpdateStatus();
        layerContentProvider.UpdateTravelModeContextAsync(tmqtdActive.CIMTravelModeContextXML, tmqtdActive.Label);
      }
      return changed;
    }
    /// <summary>
    /// Called by the selection setters once initialization has finished. It writes the newly chosen
    /// travel mode to the layer unless it is identical to the stored definition. Before switching
    /// away from a missing source, the stale stored entry is removed from its list. Before
    /// switching away from an out-of-date layer-sourced entry, that entry is refreshed to its
    /// current source data.
    /// </summary>
    private void UpdateCIMTravelModeInternal()
    {
      if (this.ActiveTravelMode == null)
        return;

      var tmqtd = this.ActiveTravelMode.ContextData;

      var layerContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(this.SelectedLayer);
      if (layerContentProvider == null)
        return;

      if (TravelModeQueryContextData.AreIdentical(tmqtd, this.ActiveAssociatedTravelModeDataPair.CIMData))
        return;

      // List clean-up is needed only when the old pair was broken (source missing) or out of date.
      // A pair that is in sync goes straight to the write-back.
      bool conditionForChange = this.ActiveAssociatedTravelModeDataPair.IsSourceNotFound || !this.ActiveAssociatedTravelModeDataPair.AreIdentical;

      bool suspendedSelf = this.ViewModelInitialized;
      if(conditionForChange)
      { 
        if(suspendedSelf)
          this.ViewModelInitialized = false;
      
        TravelModeQueryContextData tmqctxtCachedCIMData = this.ActiveAssociatedTravelModeDataPair.CIMData;
        switch (tmqctxtCachedCIMData.ContextSourceType)
        {
          case NDTravelModeContextSourceType.NetworkDataset:
            var lookupTravelModesNetDs = this.NetworkDatasetSourcedTravelModes.Select((tm) => tm.ContextData).ToArray();
            int removeOOD = TravelModeQueryContextData.FindMatch(tmqctxtCachedCIMData, lookupTravelModesNetDs);
            if (removeOOD >= 0)
            {
              // For a network dataset source, only a missing entry is removed. An out-of-date
              // network dataset entry stays in the list unchanged.
              if (this.ActiveAssociatedTravelModeDataPair.IsSourceNotFound)
              {
                this.NetworkDatasetSourcedTravelModes.RemoveEx(removeOOD);
              }
            }
            break;

          case NDTravelModeContextSourceType.Layer:
            var lookupTravelModesLayer = this.LayerSourcedTravelModes.Select((tm) => tm.ContextData).ToArray();
            removeOOD = TravelModeQueryContextData.FindMatch(tmqctxtCachedCIMData, lookupTravelModesLayer);
            if (removeOOD >= 0)
            {
              if (this.ActiveAssociatedTravelModeDataPair.IsSourceNotFound)
              {
                this.LayerSourcedTravelModes.RemoveEx(removeOOD);
              }
              else if (!this.ActiveAssociatedTravelModeDataPair.AreIdentical)
              {
                this.LayerSourcedTravelModes.SetItemEx(removeOOD, new TravelModeQueryContextViewModel(this.ActiveAssociatedTravelModeDataPair.SourceData));
              }
            }
            break;

          default:
            break;
        }

        if (suspendedSelf)
          this.ViewModelInitialized = true;
      }

      // The new choice becomes the stored state. The pair is rebuilt from it alone, the status
      // recomputed, and the context XML and label sent to the layer.
      this.ActiveAssociatedTravelModeDataPair = new TravelModeQueryContextDataAssociatedPair(tmqtd);
      this.UpdateStatus();
      layerContentProvider.UpdateTravelModeContextAsync(tmqtd.CIMTravelModeContextXML, tmqtd.Label);
    }

    /// <summary>
    /// Reloads the travel mode lists and then repairs the result when possible. A missing source is
    /// replaced with the schema's default travel mode when that name is found in the network
    /// dataset list. An out-of-date layer-sourced mode is refreshed to its current definition. With
    /// no default name, or one that is not listed, a missing source stays flagged.
    /// </summary>
    internal async Task RefreshQueryTravelModesAsync()
    {
      if (!(this.SelectedLayer is NetworkDatasetLayer selNDLayer))
        return;

      var layerContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selNDLayer);
      if (layerContentProvider == null)
        return;

      var project = ArcGIS.Desktop.Core.Project.Current;
      var map = selNDLayer.Map;

      // The same connection is passed in, so it compares as equivalent. Only the force flag set by
      // the command causes the schema to be queried again.
      if (this.ForceRequerySchema)
        await this.UpdateNDDataSourceConnectionAsync(project, map, this.NDDataSourceConnection);

      await this.InternalResetSchemaDataAsync(project, map, false, false, NDTravelModeContextSourceType.NetworkDataset);

      // Called explicitly because the pair setter skips UpdateStatus when the rebuilt pair is
      // identical to the previous one.
      this.UpdateStatus();

      // Repair if needed
      bool sourceNotFound = this.ActiveAssociatedTravelModeDataPair.IsSourceNotFound;
      bool outOfDate = !sourceNotFound && !this.ActiveAssociatedTravelModeDataPair.AreIdentical;
      if (sourceNotFound)
      {
        TravelModeQueryContextData noneTemplate = this.NoneSourceTravelMode.ContextData;
        var lookupTravelModesNetDs = this.NetworkDatasetSourcedTravelModes.Select((tm) => tm.ContextData).ToArray();
        string txtDefaultTravelModeName = this.NDXSchemaProperties.DefaultTravelModeName;
        if (!string.IsNullOrEmpty(txtDefaultTravelModeName))
        {
          // The default travel mode is matched by name over the network dataset list from index 0.
          // The first match becomes the replacement for the missing source.
          int idx = TravelModeQueryContextData.FindMatch(txtDefaultTravelModeName, lookupTravelModesNetDs, startIndex: 0);
          if (idx >= 0)
          {
            noneTemplate = lookupTravelModesNetDs[idx];
            this.RepairTravelModeSourceNotFoundInternal(noneTemplate);
          }
        }
      }
      else if (outOfDate && this.ActiveTravelModeSourceType == NDTravelModeContextSourceType.Layer)
      {
        this.RepairOutOfDateTravelModeInternal();
      }
    }

    /// <summary>
    /// Enables the command only after initialization, with a connection and an active travel mode.
    /// </summary>
    private bool CanEnableRefreshQueryTravelModes()
    {
      return this.ViewModelInitialized && this.NDDataSourceConnection != null && this.ActiveTravelMode != null;
    }

    /// <summary>
    /// Adds the throttle to the enable test, so a run is refused within one second of the previous
    /// one.
    /// </summary>
    private bool CanExecuteRefreshQueryTravelModes()
    {
      if (!this.CanEnableRefreshQueryTravelModes())
        return false;

      return this.CanExecuteAnyRefreshQuery();
    }

    private void RefreshQueryTravelModes()
    {
      if (this.CanExecuteRefreshQueryTravelModes())
      {
        // The flag is set before the refresh starts, so RefreshQueryTravelModesAsync queries the
        // schema again.
        this.ForceRequerySchema = true;
        this.RefreshQueryTravelModesInternal();
      }
    }

    private object _anyRefreshQueryLock = new object();
    /// <summary>
    /// The lock covers only the timestamp update and the call to Util.NonAwaitCall, so two triggers
    /// do not interleave those two steps.
    /// </summary>
    private void RefreshQueryTravelModesInternal()
    {
      lock (this._anyRefreshQueryLock)
      {
        TimeStampForAnyRefreshQuery = GetNowTimeStamp();

        Util.NonAwaitCall(() => this.RefreshQueryTravelModesAsync(), "RefreshQueryTravelModesInternal");
      }
    }
    /// <summary>
    /// Time of the last accepted refresh, in milliseconds since DateTime.MinValue. Zero means no
    /// refresh has run yet.
    /// </summary>
    private double TimeStampForAnyRefreshQuery { get; set; } = 0d;

    private double GetNowTimeStamp()
    {
      return (DateTime.UtcNow - DateTime.MinValue).TotalMilliseconds;
    }
    /// <summary>
    /// Allows a refresh when none has run yet or more than 1000 ms have passed. With a refresh at
    /// T, a second request at T+400 ms is refused and one at T+1200 ms is accepted.
    /// </summary>
    private bool CanExecuteAnyRefreshQuery()
    {
      bool result = false;
      double cacheTS = this.TimeStampForAnyRefreshQuery;
      if (cacheTS == 0d || ((GetNowTimeStamp() - cacheTS) > 1000))
        result = true;

      return result;
    }
    #endregion Actions
  }
}
