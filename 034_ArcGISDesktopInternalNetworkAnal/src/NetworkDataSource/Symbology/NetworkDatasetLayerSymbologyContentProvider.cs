/*
 * Drives the symbology dock pane for a network dataset layer. For each renderer target (edges,
 * user junctions, system junctions, turns, traffic, dirty areas) it tracks whether that target
 * draws, which renderer type it draws with now and which type to use when it is next switched on,
 * and it hosts the symbolizer view model shown in the pane. InitializeSymbologyContent reads the
 * layer's capabilities and renderers, fills this per-target state and picks the page to show.
 * ActivateSymbolizerPage swaps the page when the target changes. The draw-flag and type-name
 * setters send changes to UpdateRendererTypeForTargetIndexAsync, which writes them to the layer
 * and reloads the page, while the page navigator keeps the stack used by the back button.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology {
  /// <summary>
  /// Dock pane contents provider for one network dataset layer. The bound state lives in paired
  /// fields per target: a draw flag kept in step with _drawRendererTargetEnums, an active type name
  /// and a next type name. Property setters keep these pairs consistent and push each change to the
  /// layer.
  /// </summary>
  internal sealed class NetworkDatasetLayerSymbologyContentProvider :
    ViewModelBase,
    IDockPaneContentsProvider {
    #region private fields
    /// <summary>
    /// Layer whose symbology is shown. The constructor sets it, and CheckOwner,
    /// InitializeCandidateRendererTypeNames and InitializeSymbologyContent overwrite it.
    /// OnLegendClassChanged compares incoming events against it by reference, so a reload only
    /// happens for this exact layer object.
    /// </summary>
    private Layer _selectedLayer = null;
    private DataTemplate _contentPropertiesView = null;
    /// <summary>
    /// While true, ActivateSymbolizerPage returns at once without building a page. The finally
    /// blocks of both initialize methods reset it to false, and so does ShowSymbolPicker.
    /// </summary>
    private bool _loading = false;
    /// <summary>
    /// Non-null while the legend subscription is live. Dispose checks it so the handler is
    /// unsubscribed only once.
    /// </summary>
    private SubscriptionToken _legendClassChangedToken = null;
    /// <summary>
    /// Holds the stack of symbolizer pages for this layer. It backs the back button through
    /// GetParentPage, and ActivateSymbolizerPage and InitializeSymbologyContent push pages onto it.
    /// </summary>
    private LayerSymbologyPageNavigator _pageNavigator = null;

    // SymbolizerViewModelBase
    private SymbolizerViewModelBase _activeSymbolizer = null;
    /// <summary>
    /// The symbology options page, held apart from the active symbolizer. In options mode both
    /// fields refer to the same instance. Assigning through the OptionsSymbolizer property disposes
    /// the previous instance.
    /// </summary>
    private NetworkDatasetLayerSymbologyOptionsViewModel _optionsSymbolizer = null;

    // when the layer is first selected the content provider initializes everything to the edges symbology options page

    // target renderer
    private NDSRendererTarget _activeRendererTargetEnum = NDSRendererTarget.Edges;

    // edges, intersections, turns, traffic states
    private bool _isDrawEdgesActive = false;
    private bool _isDrawUserJunctionsActive = false;
    private bool _isDrawSystemJunctionsActive = false;
    private bool _isDrawTurnsActive = false;
    private bool _isDrawTrafficActive = false;
    private bool _isDrawDirtyAreasActive = false;
    /// <summary>
    /// Targets that currently draw. The IsDraw* setters use the return values of Add and Remove to
    /// detect a real change, and the image keys read this set rather than the flags.
    /// InitializeSymbologyContent rebuilds it from the layer's renderer Visible flags.
    /// </summary>
    private HashSet<NDSRendererTarget> _drawRendererTargetEnums = new HashSet<NDSRendererTarget>();

    // renderer type names
    // all candidate renderer type names
    private ObservableCollection<string> _edgesRendererTypeNames = new ObservableCollection<string>();
    /// <summary>
    /// Active names are the renderer type drawn right now and are empty when the target is off.
    /// Next names remember the chosen type even while the target is off. Next names are copied into
    /// active when drawing is switched on, and they are also what QueryNextRendererTypeNames hands
    /// to InitializeRenderers.
    /// </summary>
    private string _activeEdgesRendererTypeName = null;
    private string _nextEdgesRendererTypeName = null;
    private ObservableCollection<string> _userJunctionsRendererTypeNames = new ObservableCollection<string>();
    private string _activeUserJunctionsRendererTypeName = null;
    private string _nextUserJunctionsRendererTypeName = null;
    private ObservableCollection<string> _systemJunctionsRendererTypeNames = new ObservableCollection<string>();
    private string _activeSystemJunctionsRendererTypeName = null;
    private string _nextSystemJunctionsRendererTypeName = null;
    private ObservableCollection<string> _turnsRendererTypeNames = new ObservableCollection<string>();
    private string _activeTurnsRendererTypeName = null;
    private string _nextTurnsRendererTypeName = null;
    private ObservableCollection<string> _trafficRendererTypeNames = new ObservableCollection<string>();
    private string _activeTrafficRendererTypeName = null;
    private string _nextTrafficRendererTypeName = null;
    private ObservableCollection<string> _dirtyAreasRendererTypeNames = new ObservableCollection<string>();
    private string _activeDirtyAreasRendererTypeName = null;
    private string _nextDirtyAreasRendererTypeName = null;
    /// <summary>
    /// Becomes true only after the context layer was found to be a network dataset layer and the
    /// candidate lists were filled. From then on InitializeCandidateRendererTypeNames does nothing,
    /// so the lists are filled once per provider.
    /// </summary>
    private bool _areRendererTypeNamesInitialized = false;

    /// <summary>
    /// Caption of the active symbolizer. Changing it through the Name property also rewrites
    /// _captionOverride.
    /// </summary>
    private string _name = string.Empty;
    private string _captionOverride = string.Empty;
    // indicates if this provider is the active content provider
    private bool _isActiveContentProvider = false;
    #endregion

    #region constructor
    /// <summary>
    /// Builds the provider for one layer. It subscribes to legend changes first and creates the
    /// page navigator for the layer, then loads the view only to pull its data template. No
    /// symbology is read here: Initialize or InitializeSymbologyContent does that later.
    /// </summary>
    public NetworkDatasetLayerSymbologyContentProvider(Layer layer) {
      this.Disposed = false;

      // page navigator maps the layer to a map of renderer target to a stack of symbolizer view models
      IsActiveContentProvider = false;
      _selectedLayer = layer;
      // The handler ignores events for other layers and for an inactive provider, so one
      // subscription per instance is enough.
      _legendClassChangedToken = LegendClassChangedEvents.Subscribe(OnLegendClassChanged, false);
      _pageNavigator = new LayerSymbologyPageNavigator(layer);
      // content xaml
      var view = System.Windows.Application.LoadComponent(new Uri("/ArcGIS.Desktop.NetworkAnalysis.Transportation;component/Views/NetworkDataSource/Symbology/NetworkDatasetLayerSymbologyView.xaml", UriKind.Relative)) as System.Windows.Controls.UserControl;
      // FindResource throws when the key is missing. If the resource exists but is not a
      // DataTemplate, the as-cast leaves ContentPropertiesView null.
      _contentPropertiesView = ((FrameworkElement)view).FindResource("NetworkDatasetLayerSymbologyContentProviderTemplate") as DataTemplate;
    }

    /// <summary>
    /// Calls the same cleanup as Dispose(). The Disposed flag turns it into a no-op when Dispose()
    /// has already run.
    /// </summary>
    ~NetworkDatasetLayerSymbologyContentProvider() {
      Dispose(true);
    }

    private bool Disposed { get; set; }

    /// <summary>
    /// Unsubscribes from legend events and then releases both symbolizer view models. The
    /// garbageCollector argument does not change the steps taken. The Disposed flag makes repeated
    /// calls return immediately.
    /// </summary>
    private void Dispose(bool garbageCollector) {
      if (this.Disposed) {
        return;
      }

      if (_legendClassChangedToken != null) {
        LegendClassChangedEvents.Unsubscribe(OnLegendClassChanged);
        _legendClassChangedToken = null;
      }

      SymbolizerViewModelBase symbolizerViewModel = null;
      symbolizerViewModel = ActiveSymbolizer;
      if (symbolizerViewModel != null) {
        // Clearing ActiveSymbolizer before disposing it goes through the property setter, so Name
        // resets to empty and CaptionOverride to null while the old view model is still intact.
        ActiveSymbolizer = null;
        symbolizerViewModel.Dispose(false);
      }

      symbolizerViewModel = OptionsSymbolizer;
      if (symbolizerViewModel != null) {
        // Sets the field through SetProperty rather than the OptionsSymbolizer setter, because
        // that setter would dispose the instance itself. Disposal then happens once, on the
        // captured reference in the next line.
        this.SetProperty(ref _optionsSymbolizer, null, () => OptionsSymbolizer);
        symbolizerViewModel.Dispose(false);
      }

      this.Disposed = true;
    }
    #endregion

    #region Properties
    // whether the symbology pane is loading contents
    public bool Loading {
      get { return _loading; }
      set {
        // SetProperty raises the change only when the value differs, so a repeated assignment of
        // false does not notify bound controls again.
        this.SetProperty(ref _loading, value, () => Loading);
      }
    }
        
    // only shown for edges, intersections and turns renderer types
    public string Name {
      get { return _name; }
      set {
        // The caption is rebuilt only when Name really changes. An empty or null Name clears the
        // caption to null. Any other value is put into the hyphen format resource, for example
        // Name "Simple" gives that format with "Simple" inserted.
        if (this.SetProperty(ref _name, value, () => Name)) {
          if (string.IsNullOrEmpty(Name)) {
            CaptionOverride = null;
          }
          else {
            CaptionOverride = string.Format(NetworkDatasetLayerRendererRes.SymbologyHyphenFormat1Arg, Name);
          }
        }
      }
    }

    /// <summary>
    /// Integer view of the active target, for index-based bindings. The setter casts without a
    /// range check, so an out-of-range index becomes an undefined enum value and reaches
    /// ActivateSymbolizerPage as-is.
    /// </summary>
    public int ActiveRendererTargetIndex {
      get {
        return (int)_activeRendererTargetEnum;
      }
      set {
        this.ActiveRendererTargetEnum = (NDSRendererTarget)value;
      }
    }

    public NDSRendererTarget ActiveRendererTargetEnum {
      get {
        return _activeRendererTargetEnum;
      }
      // Returns early on an unchanged value, so reselecting the current target does not rebuild
      // its page. Every Is*ActiveRendererTargetEnum property and the target name are computed from
      // the field, which is why all of them are notified here.
      set {
        if (value == _activeRendererTargetEnum)
          return;

        _activeRendererTargetEnum = value;

        this.NotifyPropertyChanged(() => ActiveRendererTargetIndex);
        this.NotifyPropertyChanged(() => IsEdgesActiveRendererTargetEnum);
        this.NotifyPropertyChanged(() => IsUserJunctionsActiveRendererTargetEnum);
        this.NotifyPropertyChanged(() => IsSystemJunctionsActiveRendererTargetEnum);
        this.NotifyPropertyChanged(() => IsTurnsActiveRendererTargetEnum);
        this.NotifyPropertyChanged(() => IsTrafficActiveRendererTargetEnum);
        this.NotifyPropertyChanged(() => IsDirtyAreasActiveRendererTargetEnum);
        this.NotifyPropertyChanged(() => IsSymbologyOptionsActiveEnum);
        this.NotifyPropertyChanged(() => ActiveRendererTargetName);
        // activate the symbolizer page of type of _activeRendererTargetEnum
        ActivateSymbolizerPage(_activeRendererTargetEnum);
      }
    }

    public string ActiveRendererTargetName {
      get {
        // Text for the active target comes from the description converter. Nothing is stored, so
        // it is correct as soon as _activeRendererTargetEnum changes.
        return NetworkDatasetLayerRendererTargetToDescriptionConverter.ToDescription(_activeRendererTargetEnum);
      }
    }

    /// <summary>
    /// Values come back in the enum's numeric order. Several methods use (int)target as an index
    /// into the renderer array, which relies on that numeric value matching the renderer's
    /// position.
    /// </summary>
    internal static NDSRendererTarget[] RendererTargetEnumValues {
      get { return System.Enum.GetValues<NDSRendererTarget>(); }
    }
    /// <summary>
    /// Builds one entry per enum value in enum order, turning a missing next name into an empty
    /// string. If every entry is empty it returns null instead of an array of blanks. For example,
    /// only edges set to CIMNetworkDatasetSimpleRenderer gives that name in the first slot and
    /// empty strings after it.
    /// </summary>
    internal string[] QueryNextRendererTypeNames() {
      List<string> queryTypeNames = new List<string>();
      foreach (NDSRendererTarget rendererTarget in RendererTargetEnumValues) {
        queryTypeNames.Add(QueryNextRendererTypeName(rendererTarget));
      }

      bool isAnySet = queryTypeNames.Any(n => !string.IsNullOrEmpty(n));
      if (isAnySet)
        return queryTypeNames.ToArray();

      return null;
    }

    #region edges
    /// <summary>
    /// Plain auto property that raises no change notification. InitializeSymbologyContent sets all
    /// six Supports* properties and then notifies them explicitly.
    /// </summary>
    public bool SupportsEdgesRendererTarget { get; set; }

    public bool IsEdgesActiveRendererTargetEnum {
      get {
        return _activeRendererTargetEnum == NDSRendererTarget.Edges;
      }
    }

    /// <summary>
    /// The backing flag is written on every call, but notifications and the layer update happen
    /// only when set membership changes. Turning on copies the next name into active; turning off
    /// sets active to empty. For example, off to on with next CIMRestrictionStatusRenderer adds
    /// Edges to the set and sends that name to the layer.
    /// </summary>
    public bool IsDrawEdgesActive {
      get {
        return _isDrawEdgesActive;
      }
      set {
        this._isDrawEdgesActive = value;
        bool isChanged = false;
        if (value) {
          if (this._drawRendererTargetEnums.Add(NDSRendererTarget.Edges)) {
            isChanged = true;
            this._activeEdgesRendererTypeName = _nextEdgesRendererTypeName;
          }
        }
        else if (this._drawRendererTargetEnums.Remove(NDSRendererTarget.Edges)) {
          isChanged = true;
          // Empty rather than null: UpdateRendererTypeForTargetIndexAsync treats a blank name as
          // "do not show", so the layer renderer is hidden.
          this._activeEdgesRendererTypeName = string.Empty;
        }

        if (isChanged) {
          this.NotifyPropertyChanged(() => IsDrawEdgesActive);
          this.NotifyPropertyChanged(() => EdgesImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveEdgesRendererTypeName);
          // Not awaited. The update runs in the background and traces its own failures, so this
          // setter always returns normally.
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.Edges, _activeEdgesRendererTypeName);
        }
      }
    }

    /// <summary>
    /// The collection instance stays the same. InitializeCandidateRendererTypeNames clears and
    /// refills it in place, and bound controls see the items change through ObservableCollection.
    /// </summary>
    public ObservableCollection<string> EdgesRendererTypeNames {
      get {
        return _edgesRendererTypeNames;
      }
      private set {
        _edgesRendererTypeNames = value;
        this.NotifyPropertyChanged(() => EdgesRendererTypeNames);
      }
    }

    /// <summary>
    /// Stores the type to use for edges and applies it at once. If the target is off, drawing is
    /// switched on. If it is already on, the active name is set, which pushes the new type to the
    /// layer.
    /// </summary>
    public string NextEdgesRendererTypeName {
      get {
        return _nextEdgesRendererTypeName;
      }
      set {
        if (value != _nextEdgesRendererTypeName) {
          string queryRendererTypeName = value;
          if (string.IsNullOrEmpty(queryRendererTypeName)) {
            // A null or empty choice falls back to the first candidate. If the candidate lists are
            // not filled yet, this is an empty string too.
            queryRendererTypeName = QueryDefaultRendererTypeName(NDSRendererTarget.Edges);
          }

          // A value that only resolves back to the current next name changes nothing and raises no
          // notification. For example, setting empty when the first candidate is already the next
          // name does nothing.
          if (queryRendererTypeName != _nextEdgesRendererTypeName) {
            this._nextEdgesRendererTypeName = queryRendererTypeName;
            // Order matters here: the next name must be stored before drawing is switched on,
            // because the IsDrawEdgesActive setter copies _nextEdgesRendererTypeName into the
            // active name.
            if (!this.IsDrawEdgesActive) {
              // notifying ActiveEdgesRendererTypeName is implicit
              this.IsDrawEdgesActive = true;
            }
            else {
              this.ActiveEdgesRendererTypeName = queryRendererTypeName;
            }
            this.NotifyPropertyChanged(() => NextEdgesRendererTypeName);
          }
        }
      }
    }

    /// <summary>
    /// Change-only setter. The layer update it starts writes only when the target is in the draw
    /// set, so setting a name on a hidden target leaves the layer renderer hidden.
    /// </summary>
    public string ActiveEdgesRendererTypeName {
      get {
        return _activeEdgesRendererTypeName;
      }
      set {
        if (value != _activeEdgesRendererTypeName) {
          _activeEdgesRendererTypeName = value;
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.Edges, value);
          this.NotifyPropertyChanged(() => ActiveEdgesRendererTypeName);
        }
      }
    }

    /// <summary>
    /// Chooses the checked icon from draw-set membership, so it follows the set even when the flag
    /// field was written directly.
    /// </summary>
    public string EdgesImageResourceKey {
      get {
        if (this._drawRendererTargetEnums.Contains(NDSRendererTarget.Edges))
          return "NetworkAnalystNDSRenderer_Edge_check24";

        return "NetworkAnalystNDSRenderer_Edge24";
      }
    }
    #endregion

    #region user junctions
    public bool SupportsUserJunctionsRendererTarget { get; set; }

    public bool IsUserJunctionsActiveRendererTargetEnum {
      get {
        return _activeRendererTargetEnum == NDSRendererTarget.UserJunctions;
      }
    }

    /// <summary>
    /// Same change rules as IsDrawEdgesActive, applied to user junctions: notifications and the
    /// layer update happen only when the draw set actually gains or loses UserJunctions.
    /// </summary>
    public bool IsDrawUserJunctionsActive {
      get {
        return _isDrawUserJunctionsActive;
      }
      set {
        this._isDrawUserJunctionsActive = value;
        bool isChanged = false;
        if (value) {
          if (this._drawRendererTargetEnums.Add(NDSRendererTarget.UserJunctions)) {
            isChanged = true;
            this._activeUserJunctionsRendererTypeName = _nextUserJunctionsRendererTypeName;
          }
        }
        else if (this._drawRendererTargetEnums.Remove(NDSRendererTarget.UserJunctions)) {
          isChanged = true;
          this._activeUserJunctionsRendererTypeName = string.Empty;
        }

        if (isChanged) {
          this.NotifyPropertyChanged(() => IsDrawUserJunctionsActive);
          this.NotifyPropertyChanged(() => UserJunctionsImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveUserJunctionsRendererTypeName);
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.UserJunctions, _activeUserJunctionsRendererTypeName);
        }
      }
    }

    public ObservableCollection<string> UserJunctionsRendererTypeNames {
      get {
        return _userJunctionsRendererTypeNames;
      }
      private set {
        this._userJunctionsRendererTypeNames = value;
        this.NotifyPropertyChanged(() => UserJunctionsRendererTypeNames);
      }
    }

    /// <summary>
    /// Empty input resolves to the first user-junction candidate. After a reset that is
    /// CIMNetworkDatasetSimpleRenderer, because that name is added to the list first.
    /// </summary>
    public string NextUserJunctionsRendererTypeName {
      get {
        return _nextUserJunctionsRendererTypeName;
      }
      set {
        if (value != _nextUserJunctionsRendererTypeName) {
          string queryRendererTypeName = value;
          if (string.IsNullOrEmpty(queryRendererTypeName)) {
            queryRendererTypeName = QueryDefaultRendererTypeName(NDSRendererTarget.UserJunctions);
          }

          if (queryRendererTypeName != _nextUserJunctionsRendererTypeName) {
            this._nextUserJunctionsRendererTypeName = queryRendererTypeName;
            if (!this.IsDrawUserJunctionsActive) {
              // notifying ActiveUserJunctionsRendererTypeName is implicit
              this.IsDrawUserJunctionsActive = true;
            }
            else {
              this.ActiveUserJunctionsRendererTypeName = queryRendererTypeName;
            }
            this.NotifyPropertyChanged(() => NextUserJunctionsRendererTypeName);
          }
        }
      }
    }

    /// <summary>
    /// Pushes the new type for user junctions to the layer. The layer is unchanged when
    /// UserJunctions is not in the draw set.
    /// </summary>
    public string ActiveUserJunctionsRendererTypeName {
      get {
        return _activeUserJunctionsRendererTypeName;
      }
      set {
        if (value != _activeUserJunctionsRendererTypeName) {
          _activeUserJunctionsRendererTypeName = value;
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.UserJunctions, value);
          this.NotifyPropertyChanged(() => ActiveUserJunctionsRendererTypeName);
        }
      }
    }

    public string UserJunctionsImageResourceKey {
      get {
        if (this._drawRendererTargetEnums.Contains(NDSRendererTarget.UserJunctions))
          return "NetworkAnalystNDSRenderer_UserJunction_check24";

        return "NetworkAnalystNDSRenderer_UserJunction24";
      }
    }
    #endregion

    #region system junctions
    public bool SupportsSystemJunctionsRendererTarget { get; set; }

    public bool IsSystemJunctionsActiveRendererTargetEnum {
      get {
        return _activeRendererTargetEnum == NDSRendererTarget.SystemJunctions;
      }
    }

    /// <summary>
    /// System-junction draw toggle. Switching on uses the remembered next name, which may still be
    /// empty if the candidate lists were never filled.
    /// </summary>
    public bool IsDrawSystemJunctionsActive {
      get {
        return _isDrawSystemJunctionsActive;
      }
      set {
        this._isDrawSystemJunctionsActive = value;
        bool isChanged = false;
        if (value) {
          if (this._drawRendererTargetEnums.Add(NDSRendererTarget.SystemJunctions)) {
            isChanged = true;
            this._activeSystemJunctionsRendererTypeName = _nextSystemJunctionsRendererTypeName;
          }
        }
        else if (this._drawRendererTargetEnums.Remove(NDSRendererTarget.SystemJunctions)) {
          isChanged = true;
          this._activeSystemJunctionsRendererTypeName = string.Empty;
        }

        if (isChanged) {
          this.NotifyPropertyChanged(() => IsDrawSystemJunctionsActive);
          this.NotifyPropertyChanged(() => SystemJunctionsImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveSystemJunctionsRendererTypeName);
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.SystemJunctions, _activeSystemJunctionsRendererTypeName);
        }
      }
    }

    public ObservableCollection<string> SystemJunctionsRendererTypeNames {
      get {
        return _systemJunctionsRendererTypeNames;
      }
      private set {
        this._systemJunctionsRendererTypeNames = value;
        this.NotifyPropertyChanged(() => SystemJunctionsRendererTypeNames);
      }
    }

    /// <summary>
    /// Stores the system-junction type before possibly turning drawing on, so the draw setter picks
    /// the new name up.
    /// </summary>
    public string NextSystemJunctionsRendererTypeName {
      get {
        return _nextSystemJunctionsRendererTypeName;
      }
      set {
        if (value != _nextSystemJunctionsRendererTypeName) {
          string queryRendererTypeName = value;
          if (string.IsNullOrEmpty(queryRendererTypeName)) {
            queryRendererTypeName = QueryDefaultRendererTypeName(NDSRendererTarget.SystemJunctions);
          }

          if (queryRendererTypeName != _nextSystemJunctionsRendererTypeName) {
            this._nextSystemJunctionsRendererTypeName = queryRendererTypeName;
            if (!this.IsDrawSystemJunctionsActive) {
              // notifying ActiveSystemJunctionsRendererTypeName is implicit
              this.IsDrawSystemJunctionsActive = true;
            }
            else {
              this.ActiveSystemJunctionsRendererTypeName = queryRendererTypeName;
            }
            this.NotifyPropertyChanged(() => NextSystemJunctionsRendererTypeName);
          }
        }
      }
    }

    public string ActiveSystemJunctionsRendererTypeName {
      get {
        return _activeSystemJunctionsRendererTypeName;
      }
      set {
        if (value != _activeSystemJunctionsRendererTypeName) {
          _activeSystemJunctionsRendererTypeName = value;
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.SystemJunctions, value);
          this.NotifyPropertyChanged(() => ActiveSystemJunctionsRendererTypeName);
        }
      }
    }

    public string SystemJunctionsImageResourceKey {
      get {
        if (this._drawRendererTargetEnums.Contains(NDSRendererTarget.SystemJunctions))
          return "NetworkAnalystNDSRenderer_SystemJunction_check24";

        return "NetworkAnalystNDSRenderer_SystemJunction24";
      }
    }
    #endregion

    #region turns
    public bool SupportsTurnsRendererTarget { get; set; }

    public bool IsTurnsActiveRendererTargetEnum {
      get {
        return _activeRendererTargetEnum == NDSRendererTarget.Turns;
      }
    }

    /// <summary>
    /// Turn draw toggle. The backing flag is written even when the set does not change, but only a
    /// set change starts a layer update.
    /// </summary>
    public bool IsDrawTurnsActive {
      get {
        return _isDrawTurnsActive;
      }
      set {
        this._isDrawTurnsActive = value;
        bool isChanged = false;
        if (value) {
          if (this._drawRendererTargetEnums.Add(NDSRendererTarget.Turns)) {
            isChanged = true;
            this._activeTurnsRendererTypeName = _nextTurnsRendererTypeName;
          }
        }
        else if (this._drawRendererTargetEnums.Remove(NDSRendererTarget.Turns)) {
          isChanged = true;
          this._activeTurnsRendererTypeName = string.Empty;
        }

        if (isChanged) {
          this.NotifyPropertyChanged(() => IsDrawTurnsActive);
          this.NotifyPropertyChanged(() => TurnsImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveTurnsRendererTypeName);
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.Turns, _activeTurnsRendererTypeName);
        }
      }
    }

    public ObservableCollection<string> TurnsRendererTypeNames {
      get {
        return _turnsRendererTypeNames;
      }
      private set {
        this._turnsRendererTypeNames = value;
        this.NotifyPropertyChanged(() => TurnsRendererTypeNames);
      }
    }


    /// <summary>
    /// Next turn renderer type. A blank value resolves to the first turn candidate, which is
    /// CIMNetworkDatasetSimpleRenderer once the lists are filled.
    /// </summary>
    public string NextTurnsRendererTypeName {
      get {
        return _nextTurnsRendererTypeName;
      }
      set {
        if (value != _nextTurnsRendererTypeName) {
          string queryRendererTypeName = value;
          if (string.IsNullOrEmpty(queryRendererTypeName)) {
            queryRendererTypeName = QueryDefaultRendererTypeName(NDSRendererTarget.Turns);
          }

          if (queryRendererTypeName != _nextTurnsRendererTypeName) {
            this._nextTurnsRendererTypeName = queryRendererTypeName;
            if (!this.IsDrawTurnsActive) {
              // notifying ActiveTurnsRendererTypeName is implicit
              this.IsDrawTurnsActive = true;
            }
            else {
              this.ActiveTurnsRendererTypeName = queryRendererTypeName;
            }
            this.NotifyPropertyChanged(() => NextTurnsRendererTypeName);
          }
        }
      }
    }

    public string ActiveTurnsRendererTypeName {
      get {
        return _activeTurnsRendererTypeName;
      }
      set {
        if (value != _activeTurnsRendererTypeName) {
          _activeTurnsRendererTypeName = value;
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.Turns, value);
          this.NotifyPropertyChanged(() => ActiveTurnsRendererTypeName);
        }
      }
    }

    public string TurnsImageResourceKey {
      get {
        if (this._drawRendererTargetEnums.Contains(NDSRendererTarget.Turns))
          return "NetworkAnalystNDSRenderer_Turn_check24";

        return "NetworkAnalystNDSRenderer_Turn24";
      }
    }
    #endregion

    #region traffic
    public bool SupportsTrafficRendererTarget { get; set; }

    public bool IsTrafficActiveRendererTargetEnum {
      get {
        return _activeRendererTargetEnum == NDSRendererTarget.Traffic;
      }
    }

    /// <summary>
    /// Traffic draw toggle. The traffic candidate list holds only CIMNetworkDatasetTrafficRenderer,
    /// so switching on with a defaulted next name selects that type.
    /// </summary>
    public bool IsDrawTrafficActive {
      get {
        return _isDrawTrafficActive;
      }
      set {
        this._isDrawTrafficActive = value;
        bool isChanged = false;
        if (value) {
          if (this._drawRendererTargetEnums.Add(NDSRendererTarget.Traffic)) {
            isChanged = true;
            this._activeTrafficRendererTypeName = _nextTrafficRendererTypeName;
          }
        }
        else if (this._drawRendererTargetEnums.Remove(NDSRendererTarget.Traffic)) {
          isChanged = true;
          this._activeTrafficRendererTypeName = string.Empty;
        }

        if (isChanged) {
          this.NotifyPropertyChanged(() => IsDrawTrafficActive);
          this.NotifyPropertyChanged(() => TrafficImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveTrafficRendererTypeName);
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.Traffic, _activeTrafficRendererTypeName);
        }
      }
    }

    public ObservableCollection<string> TrafficRendererTypeNames {
      get {
        return _trafficRendererTypeNames;
      }
      private set {
        this._trafficRendererTypeNames = value;
        this.NotifyPropertyChanged(() => TrafficRendererTypeNames);
      }
    }


    /// <summary>
    /// Next traffic renderer type. With a single candidate, a blank value always resolves to the
    /// traffic renderer once the lists are filled.
    /// </summary>
    public string NextTrafficRendererTypeName {
      get {
        return _nextTrafficRendererTypeName;
      }
      set {
        if (value != _nextTrafficRendererTypeName) {
          string queryRendererTypeName = value;
          if (string.IsNullOrEmpty(queryRendererTypeName)) {
            queryRendererTypeName = QueryDefaultRendererTypeName(NDSRendererTarget.Traffic);
          }

          if (queryRendererTypeName != _nextTrafficRendererTypeName) {
            this._nextTrafficRendererTypeName = queryRendererTypeName;
            if (!this.IsDrawTrafficActive) {
              // notifying ActiveTrafficRendererTypeName is implicit
              this.IsDrawTrafficActive = true;
            }
            else {
              this.ActiveTrafficRendererTypeName = queryRendererTypeName;
            }
            this.NotifyPropertyChanged(() => NextTrafficRendererTypeName);
          }
        }
      }
    }

    public string ActiveTrafficRendererTypeName {
      get {
        return _activeTrafficRendererTypeName;
      }
      set {
        if (value != _activeTrafficRendererTypeName) {
          _activeTrafficRendererTypeName = value;
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.Traffic, value);
          this.NotifyPropertyChanged(() => ActiveTrafficRendererTypeName);
        }
      }
    }

    public string TrafficImageResourceKey {
      get {
        if (this._drawRendererTargetEnums.Contains(NDSRendererTarget.Traffic))
          return "NetworkAnalystNDSRenderer_Traffic_check24";

        return "NetworkAnalystNDSRenderer_Traffic24";
      }
    }
    #endregion

    #region dirty areas
    public bool SupportsDirtyAreasRendererTarget { get; set; }

    public bool IsDirtyAreasActiveRendererTargetEnum {
      get {
        return _activeRendererTargetEnum == NDSRendererTarget.DirtyAreas;
      }
    }

    /// <summary>
    /// Dirty-area draw toggle. It follows the same set-driven change test as the other targets.
    /// </summary>
    public bool IsDrawDirtyAreasActive {
      get {
        return _isDrawDirtyAreasActive;
      }
      set {
        this._isDrawDirtyAreasActive = value;
        bool isChanged = false;
        if (value) {
          if (this._drawRendererTargetEnums.Add(NDSRendererTarget.DirtyAreas)) {
            isChanged = true;
            this._activeDirtyAreasRendererTypeName = _nextDirtyAreasRendererTypeName;
          }
        }
        else if (this._drawRendererTargetEnums.Remove(NDSRendererTarget.DirtyAreas)) {
          isChanged = true;
          this._activeDirtyAreasRendererTypeName = string.Empty;
        }

        if (isChanged) {
          this.NotifyPropertyChanged(() => IsDrawDirtyAreasActive);
          this.NotifyPropertyChanged(() => DirtyAreasImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveDirtyAreasRendererTypeName);
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.DirtyAreas, _activeDirtyAreasRendererTypeName);
        }
      }
    }

    public ObservableCollection<string> DirtyAreasRendererTypeNames {
      get {
        return _dirtyAreasRendererTypeNames;
      }
      private set {
        this._dirtyAreasRendererTypeNames = value;
        this.NotifyPropertyChanged(() => DirtyAreasRendererTypeNames);
      }
    }

    /// <summary>
    /// Next dirty-area renderer type. Its only candidate is CIMNetworkDatasetSimpleRenderer, so a
    /// blank value resolves to it once the lists are filled.
    /// </summary>
    public string NextDirtyAreasRendererTypeName {
      get {
        return _nextDirtyAreasRendererTypeName;
      }
      set {
        if (value != _nextDirtyAreasRendererTypeName) {
          string queryRendererTypeName = value;
          if (string.IsNullOrEmpty(queryRendererTypeName)) {
            queryRendererTypeName = QueryDefaultRendererTypeName(NDSRendererTarget.DirtyAreas);
          }

          if (queryRendererTypeName != _nextDirtyAreasRendererTypeName) {
            this._nextDirtyAreasRendererTypeName = queryRendererTypeName;
            if (!this.IsDrawDirtyAreasActive) {
              // notifying ActiveDirtyAreasRendererTypeName is implicit
              this.IsDrawDirtyAreasActive = true;
            }
            else {
              this.ActiveDirtyAreasRendererTypeName = queryRendererTypeName;
            }
            this.NotifyPropertyChanged(() => NextDirtyAreasRendererTypeName);
          }
        }
      }
    }

    public string ActiveDirtyAreasRendererTypeName {
      get {
        return _activeDirtyAreasRendererTypeName;
      }
      set {
        if (value != _activeDirtyAreasRendererTypeName) {
          _activeDirtyAreasRendererTypeName = value;
          UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget.DirtyAreas, value);
          this.NotifyPropertyChanged(() => ActiveDirtyAreasRendererTypeName);
        }
      }
    }

    public string DirtyAreasImageResourceKey {
      get {
        if (this._drawRendererTargetEnums.Contains(NDSRendererTarget.DirtyAreas))
          return "NetworkAnalystNDSRenderer_DirtyArea_check24";

        return "NetworkAnalystNDSRenderer_DirtyArea24";
      }
    }
    #endregion

    #region symbology options
    public bool IsSymbologyOptionsActiveEnum {
      get {
        // True when the active target holds the options pseudo value rather than a real renderer
        // target. This property switches InitializeOptionsContent and ActivateSymbolizerPage into
        // options mode.
        return NetworkDatasetLayerUtils.IsSymbologyOptionsEnum(_activeRendererTargetEnum);
      }
    }

    public string SymbologyOptionsImageResourceKey {
      get {
        return "AdvancedSymbologyOptions24";
      }
    }
    #endregion

    /// <summary>
    /// Page currently shown in the pane. Assigning a different view model refreshes Name from it,
    /// and through Name the pane caption.
    /// </summary>
    public SymbolizerViewModelBase ActiveSymbolizer {
      get {
        return _activeSymbolizer;
      }
      set {
        if (this.SetProperty(ref _activeSymbolizer, value, () => ActiveSymbolizer)) {
          // A symbol picker reapplies its session settings every time it becomes the active page,
          // not only when it is created.
          if (_activeSymbolizer is SymbolPickerViewModel) {
            (_activeSymbolizer as SymbolPickerViewModel).ApplySessionSettings();
          }

          // the name of the edges, intersections and turns renderer type is shown only on: 
          //    edges, intersections and turns
          if (_activeSymbolizer != null) {
            // Name comes from the new symbolizer. A null symbolizer clears the caption.
            Name = _activeSymbolizer.Name;
          }
          else {
            Name = string.Empty;
          }

          this.NotifyPropertyChanged(() => Name);
          this.NotifyPropertyChanged(() => ActiveSymbolizer);
        }
      }
    }

    /// <summary>
    /// Every assignment disposes whatever options view model was held before, so callers hand over
    /// ownership and must not keep using a replaced instance.
    /// </summary>
    public NetworkDatasetLayerSymbologyOptionsViewModel OptionsSymbolizer {
      get {
        return _optionsSymbolizer;
      }
      set {
        _optionsSymbolizer?.Dispose(false);
        this.SetProperty(ref _optionsSymbolizer, value, () => OptionsSymbolizer);
      }
    }
    #endregion

    #region public static methods
    /// <summary>
    /// Returns the live provider only when the symbology pane exists, is enabled, hosts this
    /// provider type, and shows the given layer. Any failed check gives null. CheckOwner also
    /// refreshes _selectedLayer as a side effect.
    /// </summary>
    public static NetworkDatasetLayerSymbologyContentProvider QueryContentProvider(Layer layer) {
      // symbology pane exists
      SymbologyDockPaneContentProvider symbologyDockPane = NetworkLayersSymbologyUtils.GetSymbologyDockPaneContentProvider();
      if (symbologyDockPane == null || !symbologyDockPane.Enabled)
        return null;

      // symbology pane content provider is null or not one of us
      NetworkDatasetLayerSymbologyContentProvider contentProvider = symbologyDockPane.ContentsProvider as NetworkDatasetLayerSymbologyContentProvider;
      if (contentProvider == null)
        return null;

      if (!contentProvider.CheckOwner(layer))
        return null;

      return contentProvider;
    }

    /// <summary>
    /// Runs the operation through the pane's operation manager. Without a pane or manager it
    /// returns a completed task and the operation is never executed.
    /// </summary>
    public static Task DoOperation(Operation operation) {
      // symbology pane exists
      SymbologyDockPaneContentProvider symbologyDockPane = NetworkLayersSymbologyUtils.GetSymbologyDockPaneContentProvider();
      if (symbologyDockPane == null)
        return Task.FromResult(0);
      if (symbologyDockPane.OperationManager == null)
        return Task.FromResult(0);
      return symbologyDockPane.OperationManager.DoAsync(operation);
    }

    /// <summary>
    /// Re-reads the context symbology layer into _selectedLayer before comparing, so the field
    /// changes even when the result is false. Layers are matched by URI, so two layer objects with
    /// the same URI count as the same owner.
    /// </summary>
    public bool CheckOwner(Layer layer) {
      _selectedLayer = NetworkLayersSymbologyUtils.QueryContextSymbologyLayer();
      if (_selectedLayer == null || layer == null || _selectedLayer.URI != layer.URI)
        return false;

      return true;
    }

    // symbology pane back button
    public SymbolizerViewModelBase GetPreviousPageViewModel() {
      try {
        if (_selectedLayer == null || _pageNavigator == null)
          return null;

        SymbolizerViewModelBase symbolizer = _pageNavigator.GetActivePage(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM);
        if (symbolizer == null)
          return null;

        return _pageNavigator.GetParentPage(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM, symbolizer);
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::GetPreviousPageViewModel : ---");
        Trace.WriteLine(exc.Message);
      }
      return null;
    }

    /// <summary>
    /// Moves the pane back one page. Internal throws only route missing state to the trace. On
    /// failure the navigator and ActiveSymbolizer are left as they were.
    /// </summary>
    public async Task ShowPreviousPage() {
      try {
        if (_selectedLayer == null || _pageNavigator == null)
          throw new Exception("no selected layer");

        SymbolizerViewModelBase symbolizer = _pageNavigator.GetActivePage(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM) ?? throw new Exception("symbolizer is null");
        SymbolizerViewModelBase parentSymbolizer = _pageNavigator.GetParentPage(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM, symbolizer) ?? throw new Exception("symbolizer parent is null");

        // The navigator is updated before ActiveSymbolizer, so the stack and the pane agree before
        // the page initializes. A parent that was never initialized is initialized lazily here.
        _pageNavigator.SetActivePage(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM, parentSymbolizer, false);
        ActiveSymbolizer = parentSymbolizer;
        if (!ActiveSymbolizer.ViewModelInitialized) {
          await ActiveSymbolizer.InitializeAsync(null);
        }
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::ShowPreviousPage ---");
        Trace.WriteLine(exc.Message);
      }
    }

    /// <summary>
    /// Reuses the symbol picker already on the navigator stack, or creates one bound to the network
    /// dataset layer and pushes it. The picker receives the symbol inputs through InitAsync before
    /// its general initialization runs.
    /// </summary>
    public async Task ShowSymbolPickerPage(ISymbolApply symbolApply, ArcGIS.Desktop.Mapping.StyleItemType itemType, MapViewingMode viewingMode, List<string> symbolsXml) {
      try {
        if (_selectedLayer == null || _pageNavigator == null) return;

        NetworkDatasetLayer selectedNetworkDatasetLayer = _selectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null) return;

        SymbolizerViewModelBase symbolizer = _pageNavigator.GetPageOfType<SymbolPickerViewModel>(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM, _selectedLayer);
        if (symbolizer == null) {
          symbolizer = new SymbolPickerViewModel(true, null, null, ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM, null, null);
          (symbolizer as SymbolPickerViewModel).HostedBySymbologyDockPane = true;
          symbolizer.SelectedLayer = selectedNetworkDatasetLayer;
          _pageNavigator.AddPage(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM, symbolizer);
        }
        else {
          _pageNavigator.SetActivePage(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM, symbolizer, true);
        }
        ActiveSymbolizer = symbolizer;
        await (symbolizer as SymbolPickerViewModel).InitAsync(symbolApply, viewingMode, symbolsXml, false);
        await ActiveSymbolizer.InitializeAsync(null);
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::ShowSymbolPickerPage ---");
        Trace.WriteLine(exc.Message);
      }
    }

    /// <summary>
    /// Always prepares the layer's symbology options, but builds the options page only while the
    /// options pseudo value is the active target. Loading is cleared in finally, so early returns
    /// and failures also end the loading state.
    /// </summary>
    public async Task InitializeOptionsContent(NetworkDatasetLayer selectedNetworkDatasetLayer) {
      try {
        if (selectedNetworkDatasetLayer == null)
          return;

        await ((IInternalNetworkDatasetLayer)selectedNetworkDatasetLayer).InitializeSymbologyOptions();
        if (!NetworkDatasetLayerUtils.IsSymbologyOptionsEnum(ActiveRendererTargetEnum))
          return;

        // Assigning OptionsSymbolizer disposes any earlier options page before this one becomes
        // active.
        OptionsSymbolizer = new NetworkDatasetLayerSymbologyOptionsViewModel(selectedNetworkDatasetLayer);
        ActiveSymbolizer = OptionsSymbolizer;

        if (ActiveSymbolizer != null && !ActiveSymbolizer.ViewModelInitialized) {
          await ActiveSymbolizer.InitializeAsync(null);
        }
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::InitializeOptionsContent ---");
        Trace.WriteLine(exc.Message);
      }
      finally {
        Loading = false;
      }
    }

    /// <summary>
    /// Full reload for a layer. It publishes supported targets, fills the candidate and per-target
    /// type names, initializes renderers and the legend, rebuilds the draw set, then picks and
    /// initializes the page to show. Any failure is traced, and Loading is cleared in finally.
    /// </summary>
    public async Task InitializeSymbologyContent(NetworkDatasetLayer selectedNetworkDatasetLayer) {
      try {
        if (selectedNetworkDatasetLayer == null) return;

        IInternalNetworkDatasetLayer internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer;
        // propagate capabilities to properties notifying changes to the view model
        NDLayerCapabilityFlag capabilites = internalSelectedNetworkDatasetLayer.Capabilities;
        SupportsEdgesRendererTarget = NetworkDatasetLayerUtils.QueryIsSupported(capabilites, NDSRendererTarget.Edges);
        SupportsUserJunctionsRendererTarget = NetworkDatasetLayerUtils.QueryIsSupported(capabilites, NDSRendererTarget.UserJunctions);
        SupportsSystemJunctionsRendererTarget = NetworkDatasetLayerUtils.QueryIsSupported(capabilites, NDSRendererTarget.SystemJunctions);
        SupportsTurnsRendererTarget = NetworkDatasetLayerUtils.QueryIsSupported(capabilites, NDSRendererTarget.Turns);
        SupportsTrafficRendererTarget = NetworkDatasetLayerUtils.QueryIsSupported(capabilites, NDSRendererTarget.Traffic);
        SupportsDirtyAreasRendererTarget = NetworkDatasetLayerUtils.QueryIsSupported(capabilites, NDSRendererTarget.DirtyAreas);

        // The Supports* properties are auto properties, so bindings learn of the new values only
        // through these explicit notifications.
        this.NotifyPropertyChanged(() => SupportsEdgesRendererTarget);
        this.NotifyPropertyChanged(() => SupportsUserJunctionsRendererTarget);
        this.NotifyPropertyChanged(() => SupportsSystemJunctionsRendererTarget);
        this.NotifyPropertyChanged(() => SupportsTurnsRendererTarget);
        this.NotifyPropertyChanged(() => SupportsTrafficRendererTarget);
        this.NotifyPropertyChanged(() => SupportsDirtyAreasRendererTarget);
        // plugin datastore renderer infos may not be available yet
        InitializeCandidateRendererTypeNames();

        // -1 means no restored target. The loop below then fills it with the first supported
        // target.
        int iRestoreActiveRendererTargetEnum = -1;
        // Reference comparison. InitializeCandidateRendererTypeNames may have just set
        // _selectedLayer to the context layer, so reloading that same object keeps the previous
        // target if it is still supported and clears the page stack.
        if (_selectedLayer == selectedNetworkDatasetLayer) {
          // restore any previous active renderer target if it is supported
          NDSRendererTarget restoreActiveRendererTargetEnum = ActiveRendererTargetEnum;
          iRestoreActiveRendererTargetEnum = (int)restoreActiveRendererTargetEnum;
          if (!NetworkDatasetLayerUtils.QueryIsSupported(capabilites, restoreActiveRendererTargetEnum))
            iRestoreActiveRendererTargetEnum = -1;
          // page navigator maps the layer to a map of renderer target to a stack of symbolizer view models
          _pageNavigator.ClearPages(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM);
        }

        // Passes the remembered next names, or null when none are set, so the layer can seed any
        // renderers it creates.
        await internalSelectedNetworkDatasetLayer.InitializeRenderers(QueryNextRendererTypeNames());
        // Indexed by (int)target, and an element can be null, which is why the loops use
        // null-conditional access on Visible.
        CIMNetworkDatasetRenderer[] ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        // LoadLegend runs inside QueuedTask.Run, and the legend is loaded only when it is still
        // Unloaded.
        if (selectedNetworkDatasetLayer.LegendStatus == LegendStatus.Unloaded) {
          // Loads the legend only while it is still unloaded.
          await QueuedTask.Run(() => selectedNetworkDatasetLayer.LoadLegend());
        }

        NDSRendererTarget[] ndRendererTargetArray = RendererTargetEnumValues;

        // The draw set is rebuilt purely from the renderers' Visible flags. Type names are
        // recomputed per target in the same pass.
        _drawRendererTargetEnums.Clear();
        foreach (NDSRendererTarget rendererTarget in ndRendererTargetArray) {
          CIMNetworkDatasetRenderer rendererCIM = ndRendererArray[(int)rendererTarget];
          // decode active renderer type of each target
          if (rendererCIM?.Visible == true) {
            _drawRendererTargetEnums.Add(rendererTarget);
          }
          InitializeRendererTypeNamesOfTarget(rendererTarget, rendererCIM);
        }

        // Second pass, after the set is complete. It writes the flag fields directly, so no
        // renderer update is sent back to the layer while its own state is being read.
        foreach (NDSRendererTarget rendererTarget in ndRendererTargetArray) {
          InitializeRendererTargetFlag(rendererTarget);
        }

        // find any "visible" renderer target otherwise stick with edges
        string[] rendererTypeNameArray = new string[ndRendererTargetArray.Length];
        SymbolizerViewModelBase[] allSymbolizerArray = new SymbolizerViewModelBase[ndRendererTargetArray.Length];

        int iActiveRendererTargetEnum = iRestoreActiveRendererTargetEnum;
        // Builds a symbolizer for every target: visible ones with their actual renderer type,
        // hidden ones with an empty type. A visible target that yields no symbolizer aborts the
        // reload into the catch, leaving the current page in place.
        foreach (NDSRendererTarget rendererTarget in ndRendererTargetArray) {
          SymbolizerViewModelBase selectedSymbolizerViewModel = null;
          int rendererTargetIndex = (int)rendererTarget;
          CIMNetworkDatasetRenderer rendererCIM = ndRendererArray[rendererTargetIndex];

          string rendererTypeName = string.Empty;
          if (rendererCIM?.Visible == true) {
            rendererTypeName = NetworkDatasetLayerUtils.GetRendererType(rendererCIM, true);
            selectedSymbolizerViewModel = NetworkDatasetLayerUtils.CreateSymbolizerViewModel(rendererTarget, rendererTypeName, selectedNetworkDatasetLayer);
            if (selectedSymbolizerViewModel == null)
              throw new Exception("symbolizer is null");
          }
          else {
            selectedSymbolizerViewModel = NetworkDatasetLayerUtils.CreateSymbolizerViewModel(rendererTarget, string.Empty, selectedNetworkDatasetLayer);
          }

          // Without a restored target, the first supported target in enum order becomes active.
          // For example, if edges are unsupported and user junctions are supported, the
          // UserJunctions index is chosen. If nothing is supported, the index stays -1.
          if (iActiveRendererTargetEnum < 0 && NetworkDatasetLayerUtils.QueryIsSupported(capabilites, rendererTarget)) {
            iActiveRendererTargetEnum = rendererTargetIndex;
          }

          rendererTypeNameArray[rendererTargetIndex] = rendererTypeName;
          allSymbolizerArray[rendererTargetIndex] = selectedSymbolizerViewModel;
        }

        // Later calls, such as OnLegendClassChanged and ActivateSymbolizerPage, now refer to the
        // layer just loaded.
        _selectedLayer = selectedNetworkDatasetLayer;
        // Evaluated before OptionsSymbolizer is replaced, because afterwards the reference
        // comparison could no longer match.
        bool isOptionsMode = ActiveSymbolizer != null && ActiveSymbolizer == OptionsSymbolizer;
        // An existing options page is replaced with one bound to the layer just loaded. In options
        // mode the target is also switched to the options pseudo value, so the options page stays selected.
        if (OptionsSymbolizer != null) {
          // invalidate any previous symbology options symbolizer
          if (isOptionsMode)
            iActiveRendererTargetEnum = (int)NetworkDatasetLayerUtils.SymbologyOptionsPseudoEnum;
          // The setter disposes the old options page. In options mode ActiveSymbolizer still
          // points at that old instance until the next assignment replaces it.
          OptionsSymbolizer = new NetworkDatasetLayerSymbologyOptionsViewModel(selectedNetworkDatasetLayer);
        }

        ActiveSymbolizer = isOptionsMode ? OptionsSymbolizer : allSymbolizerArray[iActiveRendererTargetEnum];
        if (ActiveSymbolizer != null && !ActiveSymbolizer.ViewModelInitialized) {
          await ActiveSymbolizer.InitializeAsync(null);
          // Options pages are never pushed onto the navigator, so the back button walks only
          // renderer symbolizer pages.
          if (!isOptionsMode)
            _pageNavigator.AddPage(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM, ActiveSymbolizer);
        }

        // The setter calls ActivateSymbolizerPage only when the target changes, and the next line
        // calls it again. Both calls return at once while Loading is still true, since the finally
        // block has not run yet.
        ActiveRendererTargetEnum = (NDSRendererTarget)iActiveRendererTargetEnum;
        ActivateSymbolizerPage(ActiveRendererTargetEnum);
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::InitializeSymbologyContent ---");
        Trace.WriteLine(exc.Message);
      }
      finally {
        Loading = false;
      }
    }

    /// <summary>
    /// Syncs one target's flag field with the draw set without going through the IsDraw* setter, so
    /// nothing is written back to the layer. Values outside the six targets, such as the options
    /// pseudo value, are ignored.
    /// </summary>
    internal void InitializeRendererTargetFlag(NDSRendererTarget ndsRendererTarget) {
      bool isActive = _drawRendererTargetEnums.Contains(ndsRendererTarget);
      switch (ndsRendererTarget) {
        default:
          return;

        case NDSRendererTarget.Edges:
          _isDrawEdgesActive = isActive;
          this.NotifyPropertyChanged(() => IsDrawEdgesActive);
          this.NotifyPropertyChanged(() => EdgesImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveEdgesRendererTypeName);
          return;

        case NDSRendererTarget.UserJunctions:
          _isDrawUserJunctionsActive = isActive;
          this.NotifyPropertyChanged(() => IsDrawUserJunctionsActive);
          this.NotifyPropertyChanged(() => UserJunctionsImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveUserJunctionsRendererTypeName);
          return;

        case NDSRendererTarget.SystemJunctions:
          _isDrawSystemJunctionsActive = isActive;
          this.NotifyPropertyChanged(() => IsDrawSystemJunctionsActive);
          this.NotifyPropertyChanged(() => SystemJunctionsImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveSystemJunctionsRendererTypeName);
          return;

        case NDSRendererTarget.Turns:
          _isDrawTurnsActive = isActive;
          this.NotifyPropertyChanged(() => IsDrawTurnsActive);
          this.NotifyPropertyChanged(() => TurnsImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveTurnsRendererTypeName);
          return;

        case NDSRendererTarget.Traffic:
          _isDrawTrafficActive = isActive;
          this.NotifyPropertyChanged(() => IsDrawTrafficActive);
          this.NotifyPropertyChanged(() => TrafficImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveTrafficRendererTypeName);
          return;

        case NDSRendererTarget.DirtyAreas:
          _isDrawDirtyAreasActive = isActive;
          this.NotifyPropertyChanged(() => IsDrawDirtyAreasActive);
          this.NotifyPropertyChanged(() => DirtyAreasImageResourceKey);
          this.NotifyPropertyChanged(() => ActiveDirtyAreasRendererTypeName);
          return;
      }
    }

    /// <summary>
    /// Derives both names from the layer renderer. The active name is set only when the renderer is
    /// visible and its type is known. The next name keeps a known type even when hidden, otherwise
    /// it takes the default candidate. For example, a hidden restriction-status renderer gives
    /// active empty and next CIMRestrictionStatusRenderer.
    /// </summary>
    internal void InitializeRendererTypeNamesOfTarget(NDSRendererTarget ndsRendererTarget, CIMNetworkDatasetRenderer ndRenderer) {
      bool isRendererVisible = ndRenderer?.Visible ?? false;
      string rendererTypeName = NetworkDatasetLayerUtils.GetRendererType(ndRenderer, false);
      bool hasValidRendererType = !string.IsNullOrEmpty(rendererTypeName);
      // A null renderer counts as not visible, so its target gets an empty active name.
      string _activeRendererTypeName = hasValidRendererType && isRendererVisible ? rendererTypeName : string.Empty;
      // if the renderer type is undefined use the default type name as a NEW type name starting point
      string _nextRendererTypeName = hasValidRendererType ? rendererTypeName : QueryDefaultRendererTypeName(ndsRendererTarget);

      switch (ndsRendererTarget) {
        default:
          return;

        case NDSRendererTarget.Edges:
          this._activeEdgesRendererTypeName = _activeRendererTypeName;
          this._nextEdgesRendererTypeName = _nextRendererTypeName;
          // notify to show the queried next renderer type name
          this.NotifyPropertyChanged(() => NextEdgesRendererTypeName);
          return;

        case NDSRendererTarget.UserJunctions:
          this._activeUserJunctionsRendererTypeName = _activeRendererTypeName;
          this._nextUserJunctionsRendererTypeName = _nextRendererTypeName;
          // notify to show the queried next renderer type name
          this.NotifyPropertyChanged(() => NextUserJunctionsRendererTypeName);
          return;

        case NDSRendererTarget.SystemJunctions:
          this._activeSystemJunctionsRendererTypeName = _activeRendererTypeName;
          this._nextSystemJunctionsRendererTypeName = _nextRendererTypeName;
          // notify to show the queried next renderer type name
          this.NotifyPropertyChanged(() => NextSystemJunctionsRendererTypeName);
          return;

        case NDSRendererTarget.Turns:
          this._activeTurnsRendererTypeName = _activeRendererTypeName;
          this._nextTurnsRendererTypeName = _nextRendererTypeName;
          // notify to show the queried next renderer type name
          this.NotifyPropertyChanged(() => NextTurnsRendererTypeName);
          return;

        case NDSRendererTarget.Traffic:
          this._activeTrafficRendererTypeName = _activeRendererTypeName;
          this._nextTrafficRendererTypeName = _nextRendererTypeName;
          // notify to show the queried next renderer type name
          this.NotifyPropertyChanged(() => NextTrafficRendererTypeName);
          return;

        case NDSRendererTarget.DirtyAreas:
          this._activeDirtyAreasRendererTypeName = _activeRendererTypeName;
          this._nextDirtyAreasRendererTypeName = _nextRendererTypeName;
          // notify to show the queried renderer type name
          this.NotifyPropertyChanged(() => NextDirtyAreasRendererTypeName);
          return;
      }
    }

    /// <summary>
    /// Builds and shows the page for a target: the options page in options mode, a symbolizer of
    /// the layer's current renderer type when the target draws, or a typeless one when it does not.
    /// It is async void, so callers cannot await it, and it does nothing while Loading is true.
    /// </summary>
    internal async void ActivateSymbolizerPage(NDSRendererTarget rendererTarget) {
      if (this.Loading)
        return;

      // Written directly without notifications, so callers that need bound properties updated go
      // through ActiveRendererTargetEnum instead.
      _activeRendererTargetEnum = rendererTarget;

      NetworkDatasetLayer selectedNetworkDatasetLayer = _selectedLayer as NetworkDatasetLayer;
      IInternalNetworkDatasetLayer internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer;

      // The cast gives null for a layer that is not a NetworkDatasetLayer. Any failure below is
      // only traced.
      try {
      if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized) {
        // Renderers are initialized on demand with the remembered next names before they are read.
        await internalSelectedNetworkDatasetLayer.InitializeRenderers(QueryNextRendererTypeNames());
      }

      CIMNetworkDatasetRenderer[] ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
      bool isOptionsMode = IsSymbologyOptionsActiveEnum;
      // True only if the active target's own draw flag is set. The flags of other targets do not
      // matter.
      bool isDrawActive = (_activeRendererTargetEnum == NDSRendererTarget.Edges && IsDrawEdgesActive)
                          || (_activeRendererTargetEnum == NDSRendererTarget.UserJunctions && IsDrawUserJunctionsActive)
                          || (_activeRendererTargetEnum == NDSRendererTarget.SystemJunctions && IsDrawSystemJunctionsActive)
                          || (_activeRendererTargetEnum == NDSRendererTarget.Turns && IsDrawTurnsActive)
                          || (_activeRendererTargetEnum == NDSRendererTarget.Traffic && IsDrawTrafficActive)
                          || (_activeRendererTargetEnum == NDSRendererTarget.DirtyAreas && IsDrawDirtyAreasActive);

      if (isOptionsMode) {
        // A fresh options page is created on each activation, and the setter disposes the previous
        // one.
        OptionsSymbolizer = new NetworkDatasetLayerSymbologyOptionsViewModel(selectedNetworkDatasetLayer);
        ActiveSymbolizer = OptionsSymbolizer;
      }
      else if (isDrawActive) {
        string rendererTypeName = NetworkDatasetLayerUtils.GetRendererType(ndRendererArray[(int)_activeRendererTargetEnum], true);
        ActiveSymbolizer = NetworkDatasetLayerUtils.CreateSymbolizerViewModel(_activeRendererTargetEnum, rendererTypeName, selectedNetworkDatasetLayer);
      }
      else {
        // A hidden target gets a symbolizer with a null type name.
        ActiveSymbolizer = NetworkDatasetLayerUtils.CreateSymbolizerViewModel(_activeRendererTargetEnum, null, selectedNetworkDatasetLayer);
      }

      // A page is pushed onto the navigator only the first time it initializes. It is then marked
      // active on every activation outside options mode, so back navigation starts from the page
      // being shown.
      if (ActiveSymbolizer != null) {
        if (!ActiveSymbolizer.ViewModelInitialized) {
          await ActiveSymbolizer.InitializeAsync(null);
          // page navigator maps the layer to a map of renderer target to a stack of symbolizer view models
          if (!isOptionsMode)
            _pageNavigator.AddPage(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM, ActiveSymbolizer);
        }
        // synchronize the symbolizer view model stack with the selected page
        if (!isOptionsMode)
          _pageNavigator.SetActivePage(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM, ActiveSymbolizer, true);
      }
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::ActivateSymbolizerPage ---");
        Trace.WriteLine(exc.Message);
      }
    }

    /// <summary>
    /// Acts on the TOC selection rather than _selectedLayer, and requires exactly one selected
    /// layer. A non-network selection returns quietly, while a missing map view or a wrong
    /// selection count is thrown and traced. After the update the symbolizer page is rebuilt unless
    /// options are open.
    /// </summary>
    internal async Task UpdateTravelModeContextAsync(string replaceTravelModeCtxtXml, string operationLabel) {
      try {
        MapViewInternal mapViewInternal = NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView;
        if (mapViewInternal == null || mapViewInternal.Map == null)
          throw new Exception("map view map is null");

        MapTOC tocInternal = NetworkAnalysisTransportationModule.MappingInternal.ActiveTOC;
        ObservableCollection<Layer> mapSelectedLayers = tocInternal.SelectedLayers;
        if (mapSelectedLayers.Count != 1)
          throw new Exception("selected layer count not in expected range");
        // test and guard access to the context selected network dataset layer
        NetworkDatasetLayer selectedNetworkDatasetLayer = mapSelectedLayers.FirstOrDefault() as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          return;

        await NetworkDatasetLayerUtils.DoUpdateTravelModeContextAsync(selectedNetworkDatasetLayer, replaceTravelModeCtxtXml, operationLabel);

        // we can only go back to symbolizer page if symbology options are not open
        if (!IsSymbologyOptionsActiveEnum)
          ActivateSymbolizerPage(_activeRendererTargetEnum);
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::UpdateTravelModeContextAsync ---");
        Trace.WriteLine(exc.Message);
      }
    }

    /// <summary>
    /// Same selection rules as UpdateTravelModeContextAsync. It passes the toggle value to the
    /// layer, then rebuilds the symbolizer page unless options are open.
    /// </summary>
    internal async Task UpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevelAsync(bool updatedToggleValue) {
      try {
        MapViewInternal mapViewInternal = NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView;
        if (mapViewInternal == null || mapViewInternal.Map == null)
          throw new Exception("map view map is null");

        MapTOC tocInternal = NetworkAnalysisTransportationModule.MappingInternal.ActiveTOC;
        ObservableCollection<Layer> mapSelectedLayers = tocInternal.SelectedLayers;
        if (mapSelectedLayers.Count != 1)
          throw new Exception("selected layer count not in expected range");
        // test and guard access to the context selected network dataset layer
        NetworkDatasetLayer selectedNetworkDatasetLayer = mapSelectedLayers.FirstOrDefault() as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          return;

        await NetworkDatasetLayerUtils.DoUpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevelAsync(selectedNetworkDatasetLayer, updatedToggleValue);
        // we can only go back to symbolizer page if symbology options are not open
        if (!IsSymbologyOptionsActiveEnum)
          ActivateSymbolizerPage(_activeRendererTargetEnum);
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::UpdateAreRestrictionStatusRenderersClassifiedByPreferenceLevelAsync ---");
        Trace.WriteLine(exc.Message);
      }
    }

    /// <summary>
    /// Writes one target's renderer type to the TOC-selected layer only when something differs. The
    /// target is shown only if a non-blank name is given and the target is in the draw set. For
    /// example, layer visible with type A and request B gives an update to B; a blank request on a
    /// visible renderer gives an update to empty, hiding it.
    /// </summary>
    internal async Task UpdateRendererTypeForTargetIndexAsync(NDSRendererTarget rendererTarget, string ndRendererType) {
      try {
        int ndRendererIndex = (int)rendererTarget;
        // Guards the renderer array index against a negative enum value.
        if (ndRendererIndex < 0)
          return;

        MapViewInternal mapViewInternal = NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView;
        if (mapViewInternal == null || mapViewInternal.Map == null)
          throw new Exception("map view map is null");

        MapTOC tocInternal = NetworkAnalysisTransportationModule.MappingInternal.ActiveTOC;
        ObservableCollection<Layer> mapSelectedLayers = tocInternal.SelectedLayers;
        if (mapSelectedLayers.Count != 1)
          throw new Exception("selected layer count not in expected range");

        Layer selectedLayer = mapSelectedLayers.FirstOrDefault();
        // test and guard access to the context selected network dataset layer
        NetworkDatasetLayer selectedNetworkDatasetLayer = selectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          return;

        IInternalNetworkDatasetLayer internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized) {
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(QueryNextRendererTypeNames());
        }

        CIMNetworkDatasetRenderer[] ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        bool hasRendererTypeName = !string.IsNullOrWhiteSpace(ndRendererType);
        CIMNetworkDatasetRenderer rendererCIM = ndRendererArray[ndRendererIndex];
        bool isRendererVisible = rendererCIM?.Visible ?? false;
        bool _shouldShow = hasRendererTypeName && _drawRendererTargetEnums.Contains(rendererTarget);
        string existingRendererTypeName = isRendererVisible
                                          ? NetworkDatasetLayerUtils.GetRendererType(rendererCIM, true)
                                          : string.Empty;
        // When the target should not show, the name sent is forced to empty, whatever was
        // requested.
        string finalRendererTypeName = !_shouldShow ? string.Empty : ndRendererType ?? string.Empty;
        // Nothing is written when visibility and type already match, which stops setter-driven
        // updates from looping through ActivateSymbolizerPage.
        if (_shouldShow != isRendererVisible || finalRendererTypeName != existingRendererTypeName) {
          await NetworkDatasetLayerUtils.DoUpdateRendererTypeForTargetIndexAsync(selectedNetworkDatasetLayer, ndRendererIndex, existingRendererTypeName, finalRendererTypeName);
          // After a real write the current page is rebuilt. This is not awaited, so this method
          // can complete before the page exists.
          ActivateSymbolizerPage(_activeRendererTargetEnum);
        }
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::UpdateRendererTypeForTargetIndexAsync ---");
        Trace.WriteLine(exc.Message);
      }
    }

    /// <summary>
    /// Clears draw state, page history and active names. Next names and candidate lists are kept,
    /// so switching a target back on reuses its remembered type.
    /// </summary>
    internal void ResetPages() {
      this._drawRendererTargetEnums.Clear();
      this.NotifyPropertyChanged(() => EdgesImageResourceKey);
      this.NotifyPropertyChanged(() => UserJunctionsImageResourceKey);
      this.NotifyPropertyChanged(() => SystemJunctionsImageResourceKey);
      this.NotifyPropertyChanged(() => TurnsImageResourceKey);
      this.NotifyPropertyChanged(() => TrafficImageResourceKey);
      this.NotifyPropertyChanged(() => DirtyAreasImageResourceKey);
      // page navigator maps the layer to a map of renderer to a stack of symbolizer view models
      _pageNavigator.ClearPages(ArcGIS.Desktop.Internal.Mapping.RendererTarget.CIM);
      ClearAllActiveDrawRendererTargets();
      ClearAllRendererTypeNames();
    }

    /// <summary>
    /// Looks up the active type name for a target. Null maps to empty, and so does any value
    /// outside the six targets.
    /// </summary>
    private string QueryActiveRendererTypeName(NDSRendererTarget rendererTarget) {
      string queryRendererTypeName;
      switch (rendererTarget) {
        case NDSRendererTarget.Edges:
          queryRendererTypeName = _activeEdgesRendererTypeName;
          break;

        case NDSRendererTarget.UserJunctions:
          queryRendererTypeName = _activeUserJunctionsRendererTypeName;
          break;

        case NDSRendererTarget.SystemJunctions:
          queryRendererTypeName = _activeSystemJunctionsRendererTypeName;
          break;

        case NDSRendererTarget.Turns:
          queryRendererTypeName = _activeTurnsRendererTypeName;
          break;

        case NDSRendererTarget.Traffic:
          queryRendererTypeName = _activeTrafficRendererTypeName;
          break;

        case NDSRendererTarget.DirtyAreas:
          queryRendererTypeName = _activeDirtyAreasRendererTypeName;
          break;

        default:
          queryRendererTypeName = string.Empty;
          break;
      }

      return queryRendererTypeName ?? string.Empty;
    }

    /// <summary>
    /// Looks up the next type name for a target. Null maps to empty so QueryNextRendererTypeNames
    /// can test every slot with IsNullOrEmpty.
    /// </summary>
    private string QueryNextRendererTypeName(NDSRendererTarget rendererTarget) {
      string queryRendererTypeName;
      switch (rendererTarget) {
        case NDSRendererTarget.Edges:
          queryRendererTypeName = _nextEdgesRendererTypeName;
          break;

        case NDSRendererTarget.UserJunctions:
          queryRendererTypeName = _nextUserJunctionsRendererTypeName;
          break;

        case NDSRendererTarget.SystemJunctions:
          queryRendererTypeName = _nextSystemJunctionsRendererTypeName;
          break;

        case NDSRendererTarget.Turns:
          queryRendererTypeName = _nextTurnsRendererTypeName;
          break;

        case NDSRendererTarget.Traffic:
          queryRendererTypeName = _nextTrafficRendererTypeName;
          break;

        case NDSRendererTarget.DirtyAreas:
          queryRendererTypeName = _nextDirtyAreasRendererTypeName;
          break;

        default:
          queryRendererTypeName = string.Empty;
          break;
      }

      return queryRendererTypeName ?? string.Empty;
    }

    /// <summary>
    /// The first candidate for the target is its default. It is empty when the list is empty or the
    /// value is not one of the six targets.
    /// </summary>
    private string QueryDefaultRendererTypeName(NDSRendererTarget rendererTarget) {
      string queryRendererTypeName;
      switch (rendererTarget) {
        case NDSRendererTarget.Edges:
          queryRendererTypeName = this.EdgesRendererTypeNames.FirstOrDefault();
          break;

        case NDSRendererTarget.UserJunctions:
          queryRendererTypeName = this.UserJunctionsRendererTypeNames.FirstOrDefault();
          break;

        case NDSRendererTarget.SystemJunctions:
          queryRendererTypeName = this.SystemJunctionsRendererTypeNames.FirstOrDefault();
          break;

        case NDSRendererTarget.Turns:
          queryRendererTypeName = this.TurnsRendererTypeNames.FirstOrDefault();
          break;

        case NDSRendererTarget.Traffic:
          queryRendererTypeName = this.TrafficRendererTypeNames.FirstOrDefault();
          break;

        case NDSRendererTarget.DirtyAreas:
          queryRendererTypeName = this.DirtyAreasRendererTypeNames.FirstOrDefault();
          break;

        default:
          queryRendererTypeName = string.Empty;
          break;
      }

      return queryRendererTypeName ?? string.Empty;
    }

    /// <summary>
    /// Fills the candidate lists once. The lists are cleared before the layer check, so a call made
    /// while the context layer is not a network dataset layer leaves them empty with the flag still
    /// false, and a later call tries again.
    /// </summary>
    private void InitializeCandidateRendererTypeNames() {
      if (_areRendererTypeNamesInitialized)
        return;
      //
      // NB: this requires a parallel maintenance task with the default userNDRendererTypes.xml
      // -- that way we don't have to establish worker threads to query datastore renderer infos
      //
      this._edgesRendererTypeNames.Clear();
      this._userJunctionsRendererTypeNames.Clear();
      this._systemJunctionsRendererTypeNames.Clear();
      this._turnsRendererTypeNames.Clear();
      this._trafficRendererTypeNames.Clear();
      this._dirtyAreasRendererTypeNames.Clear();
      try {
        NetworkDatasetLayer selectedLayer = NetworkLayersSymbologyUtils.QueryContextSymbologyLayer() as NetworkDatasetLayer;
        if (selectedLayer == null)
          return;

        this._areRendererTypeNamesInitialized = true;
        this._selectedLayer = selectedLayer;

        // The first name added to each list becomes that target's default. Edges, both junction
        // types and turns default to CIMNetworkDatasetSimpleRenderer.
        this._edgesRendererTypeNames.Add(nameof(CIMNetworkDatasetSimpleRenderer));
        this._edgesRendererTypeNames.Add(nameof(CIMRestrictionStatusRenderer));
        this._userJunctionsRendererTypeNames.Add(nameof(CIMNetworkDatasetSimpleRenderer));
        this._userJunctionsRendererTypeNames.Add(nameof(CIMRestrictionStatusRenderer));
        this._systemJunctionsRendererTypeNames.Add(nameof(CIMNetworkDatasetSimpleRenderer));
        this._systemJunctionsRendererTypeNames.Add(nameof(CIMRestrictionStatusRenderer));
        this._turnsRendererTypeNames.Add(nameof(CIMNetworkDatasetSimpleRenderer));
        this._turnsRendererTypeNames.Add(nameof(CIMRestrictionStatusRenderer));
        this._trafficRendererTypeNames.Add(nameof(CIMNetworkDatasetTrafficRenderer));
        this._dirtyAreasRendererTypeNames.Add(nameof(CIMNetworkDatasetSimpleRenderer));
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::InitializeCandidateRendererTypeNames ---");
        Trace.WriteLine(exc.Message);
      }
    }

    /// <summary>
    /// Resets every draw flag field without touching the layer. ResetPages clears the draw set
    /// first, so the flags and the set end up agreeing.
    /// </summary>
    private void ClearAllActiveDrawRendererTargets() {
      this._isDrawEdgesActive = false;
      this.NotifyPropertyChanged(() => IsDrawEdgesActive);
      this._isDrawUserJunctionsActive = false;
      this.NotifyPropertyChanged(() => IsDrawUserJunctionsActive);
      this._isDrawSystemJunctionsActive = false;
      this.NotifyPropertyChanged(() => IsDrawSystemJunctionsActive);
      this._isDrawTurnsActive = false;
      this.NotifyPropertyChanged(() => IsDrawTurnsActive);
      this._isDrawTrafficActive = false;
      this.NotifyPropertyChanged(() => IsDrawTrafficActive);
      this._isDrawDirtyAreasActive = false;
      this.NotifyPropertyChanged(() => IsDrawDirtyAreasActive);
    }

    /// <summary>
    /// Active names become null here, not empty. QueryActiveRendererTypeName maps null back to
    /// empty for its callers.
    /// </summary>
    private void ClearAllRendererTypeNames() {
      this._activeEdgesRendererTypeName = null;
      this.NotifyPropertyChanged(() => ActiveEdgesRendererTypeName);
      this._activeUserJunctionsRendererTypeName = null;
      this.NotifyPropertyChanged(() => ActiveUserJunctionsRendererTypeName);
      this._activeSystemJunctionsRendererTypeName = null;
      this.NotifyPropertyChanged(() => ActiveSystemJunctionsRendererTypeName);
      this._activeTurnsRendererTypeName = null;
      this.NotifyPropertyChanged(() => ActiveTurnsRendererTypeName);
      this._activeTrafficRendererTypeName = null;
      this.NotifyPropertyChanged(() => ActiveTrafficRendererTypeName);
      this._activeDirtyAreasRendererTypeName = null;
      this.NotifyPropertyChanged(() => ActiveDirtyAreasRendererTypeName);
    }

    /// <summary>
    /// Reloads all content when a legend class of the shown layer changes. Events for other layers,
    /// and events reaching an inactive provider, are ignored. Being async void, the reload runs
    /// after the event raiser has returned.
    /// </summary>
    private async void OnLegendClassChanged(LegendClassChangedEventArgs args) {
      try {
        if (args == null)
          return;

        if (args.ParentLayer != _selectedLayer)
          return;

        if (!IsActiveContentProvider)
          return;

        NetworkDatasetLayer selectedNetworkDatasetLayer = _selectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        await InitializeSymbologyContent(selectedNetworkDatasetLayer);
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::OnLegendClassChanged ---");
        Trace.WriteLine(exc.Message);
      }
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Pane caption text, set through Name. Null means no override.
    /// </summary>
    public string CaptionOverride {
      get {
        return _captionOverride;
      }
      set {
        this.SetProperty(ref _captionOverride, value, () => CaptionOverride);
      }
    }

    /// <summary>
    /// When the provider becomes inactive, its options page is marked uninitialized, so the next
    /// activation initializes it again instead of reusing stale state.
    /// </summary>
    public bool IsActiveContentProvider {
      get {
        return _isActiveContentProvider;
      }
      set {
        if (this.SetProperty(ref _isActiveContentProvider, value, () => IsActiveContentProvider)) {
          SymbolizerViewModelBase symbolizerViewModel = this.OptionsSymbolizer;
          if (symbolizerViewModel != null && !value) {
            symbolizerViewModel.ViewModelInitialized = false;
          }
        }
      }
    }
    #endregion

    #region Interface Implementations
    /// <summary>
    /// Flag indicating whether the provider has been initialized
    /// </summary>
    public bool Initialized {
      // Reports the state of the current page. With no page it is false.
      get {
        if (ActiveSymbolizer == null)
          return false;

        return ActiveSymbolizer.ViewModelInitialized;
      }
    }

    /// <summary>
    /// Indicate if the installed provider can support activating a symbol picker
    /// </summary>
    public bool CanShowSymbolPicker {
      // Only network dataset layers support the symbol picker here.
      get {
        if (_selectedLayer == null)
          return false;

        if (_selectedLayer is NetworkDatasetLayer)
          return true;

        return false;
      }
    }

    /// <summary>
    /// The root content view of the provider
    /// </summary>
    public DataTemplate ContentPropertiesView {
      get {
        return _contentPropertiesView;
      }
    }

    /// <summary>
    /// Specify the OperationManager to use when adding operations to the stack
    /// </summary>
    public OperationManager OperationManager {
      // Prefers the operation manager of the shown layer's map. It falls back to the active map
      // view's map, and then to null.
      get {
        if (_selectedLayer != null && _selectedLayer.Map != null && _selectedLayer.Map.OperationManager != null)
          return _selectedLayer.Map.OperationManager;

        if (NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView != null && NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView.Map != null)
          return NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView.Map.OperationManager;

        return null;
      }
    }

    /// <summary>
    /// The first call builds all content from the context layer. Later calls reinitialize the
    /// current page. Both paths then activate the page for the current target, which does nothing
    /// while Loading is true.
    /// </summary>
    public async Task Initialize() {
      if (ActiveSymbolizer == null) {
        NetworkDatasetLayer selectedNetworkDatasetLayer = NetworkLayersSymbologyUtils.QueryContextSymbologyLayer() as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer != null) {
          await InitializeSymbologyContent(selectedNetworkDatasetLayer);
        }
      }
      else {
        await ActiveSymbolizer.InitializeAsync(null);
      }
      this.ActivateSymbolizerPage(_activeRendererTargetEnum);
    }

    /// <summary>
    /// Delegates to the current page. Without one it completes immediately.
    /// </summary>
    public Task Refresh() {
      if (ActiveSymbolizer is null)
        return Task.FromResult(0);

      return ActiveSymbolizer.Refresh(false);
    }

    /// <summary>
    /// Invoked by the layer properties dialog.  Should set the property pane to symbol picker mode
    /// </summary>
    /// <param name="selectedLayer">The selected layer</param>
    /// <param name="selectedLegendClass">The selected legend class (may be NULL)</param>
    /// <param name="symbolIndex">The index of the selected symbol (or -1 if not valid)</param>
    /// <param name="target">The current target type</param>
    /// <returns>An awaitable task</returns>
    public Task ShowSymbolPicker(Layer selectedLayer, LegendClass selectedLegendClass, int symbolIndex, ArcGIS.Desktop.Internal.Mapping.RendererTarget target) {
      // Only clears the Loading flag and returns a completed task. The pane page does not change.
      try {
        this.Loading = false;
      }
      catch (Exception exc) {
        Trace.WriteLine("--- NetworkDatasetLayerSymbologyContentProvider::ShowSymbolPicker ---");
        Trace.WriteLine(exc.Message);
      }

      return Task.FromResult(0);
    }

    /// <summary>
    /// Same as the back button on the content provider...returns to the parent page
    /// </summary>
    /// <returns>An awaitable task</returns>
    public Task ShowSymbolPickerParentContent() {
      // Shares the back-button path, so it has the same failure handling as ShowPreviousPage.
      return ShowPreviousPage();
    }

    /// <summary>
    /// Gets the current TOC color ramp
    /// </summary>
    /// <param name="selectedLayer">The layer (from an Enumerator.GetSelectedLayers call)</param>
    /// <param name="selectedLegendClass">The legend class</param>
    /// <returns>The active color ramp in the TOC</returns>
    public Task<CIMColorRamp> GetActiveColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass) {
      if (selectedLayer is NetworkDatasetLayer) {
      }

      return null;
    }

    /// <summary>
    /// Applies a color ramp to the current value
    /// </summary>
    /// <param name="selectedLayer">The layer (from an Enumerator.GetSelectedLayers)</param>
    /// <param name="selectedLegendClass">The legend class</param>
    /// <param name="colorRamp">The color ramp</param>
    /// <returns>An awaitable task</returns>
    public Task ApplyColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass, CIMColorRamp colorRamp) {
      if (selectedLayer is NetworkDatasetLayer) {
      }

      return null;
    }

    /// <summary>
    /// Called when the dockpane is hidden
    /// </summary>
    public void OnDockPaneHidden() {
    }

    /// <summary>
    /// Public cleanup. A later finalizer run finds Disposed set and returns immediately.
    /// </summary>
    public void Dispose() {
      Dispose(false);
    }
    #endregion

    private IDockPaneContentsProvider DockPaneContentsProvider {
      get {
        return this;
      }
    }

    /// <summary>
    /// Pairs a renderer index with a flag saying whether that renderer needs an update.
    /// </summary>
    private sealed class RendererUpdateStatus {
      public int RendererIndex { get; set; }
      public bool NeedUpdate { get; set; }
    }
  }
}
