/*
 * Drives the link chart analysis tool window. One shared settings object holds the chosen
 * category, method, direction, distance and node-selection modes. Choosing a category narrows the
 * method list. Choosing a method narrows the direction list, sets which input controls are shown,
 * and builds a matching results view model. Most user edits are published as a settings-updated
 * event for this chart's URI. Started and completed analysis events are handled only when they
 * match this window's URI and current method; completed results are passed to the results view
 * model. Dispose resets the state, drops the event subscriptions and disconnects the commands.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Internal.Intelligence.Events;

using static ArcGIS.Desktop.Intelligence.Services.CoreService;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
  internal sealed class LinkChartAnalysisWindowViewModel : ViewModelBase, IDisposable
  {
    #region Private fields

    /// <summary>
    /// Tokens returned when subscribing, kept so UnsubscribeFromEvents can detach the handlers;
    /// they stay null in test mode because no subscription is made there.
    /// </summary>
    private SubscriptionToken _linkChartAnalysisStartedSubscriptionToken;
    private SubscriptionToken _linkChartAnalysisCompletedSubscriptionToken;

    /// <summary>
    /// Null whenever no method is chosen or the method has no case in BuildResultsViewModel.
    /// </summary>
    private LinkChartAnalysisResultsViewModel _resultsViewModel;

    /// <summary>
    /// Single source of truth for the user's choices: Category, Method, Direction, Distance and
    /// both selection modes read and write through it, and this same instance is given to every
    /// settings-updated event.
    /// </summary>
    private readonly LinkChartAnalysisSettings _analysisSettings = new LinkChartAnalysisSettings();

    /// <summary>
    /// Method lists per category, returned as-is by Methods, so each read for a category yields the
    /// same list instance.
    /// </summary>
    private readonly List<LinkChartAnalysisMethod> _noMethods = new List<LinkChartAnalysisMethod>();
    private readonly List<LinkChartAnalysisMethod> _pathMethods = new List<LinkChartAnalysisMethod>
    {
        LinkChartAnalysisMethod.AllPaths,
        LinkChartAnalysisMethod.Reachability,
        LinkChartAnalysisMethod.ShortestPath
    };
    private readonly List<LinkChartAnalysisMethod> _centralityMethods = new List<LinkChartAnalysisMethod>
    {
        LinkChartAnalysisMethod.BetweennessCentrality,
        LinkChartAnalysisMethod.ClosenessCentrality,
        LinkChartAnalysisMethod.DegreeCentrality,
        LinkChartAnalysisMethod.EigenvectorCentrality,
        LinkChartAnalysisMethod.PageRankCentrality
    };
    private readonly List<LinkChartAnalysisMethod> _clusteringMethods = new List<LinkChartAnalysisMethod>
    {
        LinkChartAnalysisMethod.BiconnectedComponent,
        LinkChartAnalysisMethod.EdgeBetweenness,
        LinkChartAnalysisMethod.HierarchicalClustering,
        LinkChartAnalysisMethod.KMeansClustering
    };
    private readonly List<LinkChartAnalysisMethod> _neighborhoodMethods = new List<LinkChartAnalysisMethod>
    {
        LinkChartAnalysisMethod.NeighborhoodCompare,
        LinkChartAnalysisMethod.Neighborhood
    };
    /// <summary>
    /// Direction lists per method, returned as-is by Directions; the empty list is used for no
    /// method and for the clustering methods.
    /// </summary>
    private readonly List<LinkChartAnalysisDirection> _noDirections = new List<LinkChartAnalysisDirection>();
    private readonly List<LinkChartAnalysisDirection> _allDirections = new List<LinkChartAnalysisDirection>
    {
        LinkChartAnalysisDirection.AllDirections,
        LinkChartAnalysisDirection.Outgoing,
        LinkChartAnalysisDirection.Incoming
    };
    private readonly List<LinkChartAnalysisDirection> _AllOrOutgoingDirections = new List<LinkChartAnalysisDirection>
    {
        LinkChartAnalysisDirection.AllDirections,
        LinkChartAnalysisDirection.Outgoing
    };
    private readonly List<LinkChartAnalysisDirection> _outgoingDirections = new List<LinkChartAnalysisDirection>
    {
        LinkChartAnalysisDirection.Outgoing,
    };

    /// <summary>
    /// Distance clamps any assigned value into this range, which matches the five entries offered
    /// by Distances.
    /// </summary>
    private const int _maxDistance = 5; // maximum number of incoming / outgoing hops away for traversing.
    private const int _minDistance = 1; // minimum number of incoming / outgoing hops away for traversing.

    /// <summary>
    /// Backing fields for the visibility and run-state flags, all cleared and recomputed together
    /// by UpdateControlVisibilityBasedOnMethod.
    /// </summary>
    private bool _isMethodVisible;
    private bool _isDirectionVisible;
    private bool _isDistanceVisible;
    private bool _isSelectSourceNodeVisible;
    private bool _isSelectTargetNodeVisible;
    private bool _isAnalysisRunnable;
    private bool _isAnalysisRunning;

    private RelayCommand _copyResultsCommand;
    private RelayCommand _clearResultsCommand;
    private RelayCommand _closeCommand;
    private RelayCommand _selectSourceNodeCommand;
    private RelayCommand _selectTargetNodeCommand;

    #endregion

    #region Ctor

    /// <summary>
    /// Starts with no category selected, so the method and direction lists are empty until the user
    /// picks one, then listens for analysis events.
    /// </summary>
    internal LinkChartAnalysisWindowViewModel(string linkChartUri)
    {
      LinkChartUri = linkChartUri;
      _analysisSettings.SetDefaults(LinkChartAnalysisCategory.None);

      SubscribeToEvents();
    }

    /// <summary>
    /// The finalizer path only marks the object disposed; unsubscribing and disconnecting commands
    /// happen only through an explicit Dispose.
    /// </summary>
    ~LinkChartAnalysisWindowViewModel()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private bool _disposed = false;

    /// <summary>
    /// A second call returns at once because of the flag. The full cleanup (reset, unsubscribe,
    /// disconnect commands) runs only when disposing is true.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (_disposed)
        return;

      if (!disposing)
      {
        _disposed = true;
        return;
      }

      // release any managed resources and cal dispose on owned objects.
      ResetViewModel();

      // Detach from the analysis events so a disposed window no longer reacts to started or
      // completed notifications.
      UnsubscribeFromEvents();

      // Each command is disconnected and its field cleared; a later read of the command property
      // would build a new one through its ??= initializer.
      _copyResultsCommand?.Disconnect();
      _copyResultsCommand = null;

      _clearResultsCommand?.Disconnect();
      _clearResultsCommand = null;

      _closeCommand?.Disconnect();
      _closeCommand = null;

      _selectSourceNodeCommand?.Disconnect();
      _selectSourceNodeCommand = null;

      _selectTargetNodeCommand?.Disconnect();
      _selectTargetNodeCommand = null;

      _disposed = true;
    }

    /// <summary>
    /// Disposes the current results, returns the settings to the no-category defaults, recomputes
    /// visibility, and finally clears the ResultsViewModel property, which raises its change
    /// notification.
    /// </summary>
    private void DisposeResultsViewModel()
    {
      ResultsViewModel?.Dispose();

      // revert back to default settings
      _analysisSettings.SetDefaults(LinkChartAnalysisCategory.None);
      // Recomputed against the reset settings, so every input control is hidden and both run flags
      // are false.
      UpdateControlVisibilityBasedOnMethod();

      if (ResultsViewModel != null)
      {
        ResultsViewModel = null;
      }
    }

    internal string LinkChartUri { get; }

    /// <summary>
    /// Used by Dispose and from outside to return the window to its empty state and refresh every
    /// binding.
    /// </summary>
    internal void ResetViewModel()
    {
      DisposeResultsViewModel();
      UpdateUi();
    }

    /// <summary>
    /// Raises change notifications for the bound properties by string name, so each name must match
    /// a property exactly or that binding will not refresh. ResultsViewModel notifies through its
    /// own setter instead.
    /// </summary>
    private void UpdateUi()
    {
      NotifyPropertyChanged("Category");
      NotifyPropertyChanged("Method");
      NotifyPropertyChanged("Direction");
      NotifyPropertyChanged("Distance");
      NotifyPropertyChanged("SelectSourceNodeMode");
      NotifyPropertyChanged("SelectTargetNodeMode");
      NotifyPropertyChanged("HasResults");
      NotifyPropertyChanged("ControlExpanded");
      NotifyPropertyChanged("IsAnalysisRunnable");
      NotifyPropertyChanged("IsAnalysisRunning");
      NotifyPropertyChanged("ToolDirectionsText");
      NotifyPropertyChanged("Methods");
      NotifyPropertyChanged("Categories");
      NotifyPropertyChanged("Directions");
      NotifyPropertyChanged("Distances");
      NotifyPropertyChanged("IsMethodVisible");
      NotifyPropertyChanged("IsDirectionVisible");
      NotifyPropertyChanged("IsDistanceVisible");
      NotifyPropertyChanged("IsSelectSourceNodeVisible");
      NotifyPropertyChanged("IsSelectTargetNodeVisible");
    }

    /// <summary>
    /// Order matters. Results are torn down first, which resets the settings to no category. Then
    /// the defaults for the new method are applied and visibility recomputed from them. Then a
    /// fresh results view model is built for that method, and finally every binding is refreshed.
    /// </summary>
    internal void UpdateAnalysisMethod(LinkChartAnalysisMethod method)
    {
      DisposeResultsViewModel();

      _analysisSettings.SetDefaults(method);
      UpdateControlVisibilityBasedOnMethod();

      ResultsViewModel = BuildResultsViewModel(method);

      UpdateUi();
    }

    /// <summary>
    /// Maps each method to its own results view model, each bound to this chart's URI. None and any
    /// unlisted value give null, which leaves HasResults false and ResultsMethod as None.
    /// </summary>
    private LinkChartAnalysisResultsViewModel BuildResultsViewModel(LinkChartAnalysisMethod method)
    {
      switch (method)
      {
        case LinkChartAnalysisMethod.None:
          return null;
        case LinkChartAnalysisMethod.AllPaths:
          return new LinkChartAnalysisAllPathResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.ShortestPath:
          return new LinkChartAnalysisShortestPathResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.Reachability:
          return new LinkChartAnalysisReachabilityResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.BetweennessCentrality:
          return new LinkChartAnalysisBetweennessCentralityResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.ClosenessCentrality:
          return new LinkChartAnalysisClosenessCentralityResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.DegreeCentrality:
          return new LinkChartAnalysisDegreeCentralityResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.EigenvectorCentrality:
          return new LinkChartAnalysisEigenvectorCentralityResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.PageRankCentrality:
          return new LinkChartAnalysisPageRankCentralityResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.Neighborhood:
          return new LinkChartAnalysisNeighborhoodResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.NeighborhoodCompare:
          return new LinkChartAnalysisCompareNeighborhoodResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.BiconnectedComponent:
          return new LinkChartAnalysisBiconnectedComponentClusteringResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.EdgeBetweenness:
          return new LinkChartAnalysisEdgeBetweennessClusteringResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.HierarchicalClustering:
          return new LinkChartAnalysisHierarchicalClusteringResultsViewModel(LinkChartUri);
        case LinkChartAnalysisMethod.KMeansClustering:
          return new LinkChartAnalysisKMeansClusteringResultsViewModel(LinkChartUri);
        default:
          return null;
      }
    }

    private void UpdateControlVisibilityBasedOnMethod()
    {
      // reset controls
      IsMethodVisible = false;
      // Every flag is cleared first so that switching methods never leaves a control from the
      // previous method visible; both run flags are cleared here too.
      IsDirectionVisible = false;
      IsDistanceVisible = false;
      IsSelectSourceNodeVisible = false;
      IsSelectTargetNodeVisible = false;
      IsAnalysisRunnable = false;
      IsAnalysisRunning = false;

      // make controls visible as per the method selected.
      if (Category != LinkChartAnalysisCategory.None)
      {
        IsMethodVisible = true;
      }

      // Turns on only the inputs each method uses. For example, Reachability shows direction and
      // source-node selection but not target selection, while NeighborhoodCompare shows direction,
      // distance, source and target.
      switch (Method)
      {
        case LinkChartAnalysisMethod.None:
          break;
        case LinkChartAnalysisMethod.AllPaths:
        case LinkChartAnalysisMethod.ShortestPath:
          IsDirectionVisible = true;
          IsSelectSourceNodeVisible = true;
          IsSelectTargetNodeVisible = true;
          break;
        case LinkChartAnalysisMethod.Reachability:
          IsDirectionVisible = true;
          IsSelectSourceNodeVisible = true;
          break;
        case LinkChartAnalysisMethod.BetweennessCentrality:
          IsDirectionVisible = true;
          break;
        case LinkChartAnalysisMethod.ClosenessCentrality:
          IsDirectionVisible = true;
          break;
        case LinkChartAnalysisMethod.DegreeCentrality:
          IsDirectionVisible = true;
          break;
        case LinkChartAnalysisMethod.Neighborhood:
          IsDirectionVisible = true;
          IsDistanceVisible = true;
          IsSelectSourceNodeVisible = true;
          break;
        case LinkChartAnalysisMethod.NeighborhoodCompare:
          IsDirectionVisible = true;
          IsDistanceVisible = true;
          IsSelectSourceNodeVisible = true;
          IsSelectTargetNodeVisible = true;
          break;
        case LinkChartAnalysisMethod.BiconnectedComponent:
        case LinkChartAnalysisMethod.EdgeBetweenness:
        case LinkChartAnalysisMethod.HierarchicalClustering:
        case LinkChartAnalysisMethod.KMeansClustering:
        case LinkChartAnalysisMethod.EigenvectorCentrality:
        case LinkChartAnalysisMethod.PageRankCentrality:
          // no extra setup needed
          break;
      }
    }

    /// <summary>
    /// Hands closing off to the framework by running the command registered under this DAML id.
    /// </summary>
    private static void OnCloseCommand()
    {
      ExecuteCommandByDamlId("esri_intel_controls_linkChartNavigationButton");
    }

    #endregion

    #region User Inputs

    /// <summary>
    /// Only this class assigns it; SetProperty raises the change notification on assignment.
    /// </summary>
    public LinkChartAnalysisResultsViewModel ResultsViewModel
    {
      get => _resultsViewModel;
      private set => SetProperty(ref _resultsViewModel, value);
    }

    /// <summary>
    /// Changing category discards any results and applies that category's defaults before raising
    /// notifications, so bindings read the new method, direction and distance. Visibility is then
    /// recomputed and the change is published.
    /// </summary>
    public LinkChartAnalysisCategory Category
    {
      get => _analysisSettings.Category;
      set
      {
        //Reset all the visibility if the UI is changed
        DisposeResultsViewModel();

        _analysisSettings.SetDefaults(value);

        NotifyPropertyChanged("ToolDirectionsText");
        NotifyPropertyChanged("Category");
        NotifyPropertyChanged("Method");
        NotifyPropertyChanged("Methods");
        NotifyPropertyChanged("Direction");
        NotifyPropertyChanged("Directions");
        NotifyPropertyChanged("Distance");
        NotifyPropertyChanged("SelectSourceNodeMode");
        NotifyPropertyChanged("SelectTargetNodeMode");

        UpdateControlVisibilityBasedOnMethod();

        PublishLinkChartAnalysisSettingsUpdated(nameof(Category));
      }
    }

    /// <summary>
    /// A new list is built on every read, in the order shown to the user.
    /// </summary>
    public List<LinkChartAnalysisCategory> Categories => new List<LinkChartAnalysisCategory>
    {
      LinkChartAnalysisCategory.None,
      LinkChartAnalysisCategory.Centrality,
      LinkChartAnalysisCategory.Clustering,
      LinkChartAnalysisCategory.Neighborhood,
      LinkChartAnalysisCategory.Path,
    };

    /// <summary>
    /// Gives the methods for the current category; None and any unlisted category give the empty
    /// list.
    /// </summary>
    public List<LinkChartAnalysisMethod> Methods
    {
      get
      {
        switch (Category)
        {
          case LinkChartAnalysisCategory.None:
            return _noMethods;
          case LinkChartAnalysisCategory.Path:
            return _pathMethods;
          case LinkChartAnalysisCategory.Centrality:
            return _centralityMethods;
          case LinkChartAnalysisCategory.Clustering:
            return _clusteringMethods;
          case LinkChartAnalysisCategory.Neighborhood:
            return _neighborhoodMethods;
          default:
            return _noMethods;
        }
      }
    }

    /// <summary>
    /// Applies the method's defaults and notifies, then UpdateAnalysisMethod resets to no-category
    /// defaults and applies the method's defaults again before building results. The
    /// settings-updated event is published only after the new results view model exists.
    /// </summary>
    public LinkChartAnalysisMethod Method
    {
      get => _analysisSettings.Method;
      set
      {
        _analysisSettings.SetDefaults(value);

        NotifyPropertyChanged("ToolDirectionsText");
        NotifyPropertyChanged("Method"); 
        NotifyPropertyChanged("Direction");
        NotifyPropertyChanged("Directions");
        NotifyPropertyChanged("Distance");
        NotifyPropertyChanged("SelectSourceNodeMode");
        NotifyPropertyChanged("SelectTargetNodeMode");

        UpdateAnalysisMethod(value);

        PublishLinkChartAnalysisSettingsUpdated(nameof(Method));
      }
    }

    /// <summary>
    /// None when there is no results view model; the analysis event handlers compare this against
    /// Method.
    /// </summary>
    public LinkChartAnalysisMethod ResultsMethod => ResultsViewModel?.Method ?? LinkChartAnalysisMethod.None;

    /// <summary>
    /// Allowed directions for the current method. For example, AllPaths offers only Outgoing,
    /// ShortestPath offers All or Outgoing, and Neighborhood offers all three.
    /// </summary>
    public List<LinkChartAnalysisDirection> Directions
    {
      get
      {
        switch (Method)
        {
          case LinkChartAnalysisMethod.None:
            return _noDirections;
          case LinkChartAnalysisMethod.AllPaths:
            return _outgoingDirections;
          case LinkChartAnalysisMethod.ShortestPath:
          case LinkChartAnalysisMethod.Reachability:
          case LinkChartAnalysisMethod.BetweennessCentrality:
          case LinkChartAnalysisMethod.ClosenessCentrality:
            return _AllOrOutgoingDirections;
          case LinkChartAnalysisMethod.DegreeCentrality:
          case LinkChartAnalysisMethod.Neighborhood:
          case LinkChartAnalysisMethod.NeighborhoodCompare:
          case LinkChartAnalysisMethod.EigenvectorCentrality:
          case LinkChartAnalysisMethod.PageRankCentrality:
            return _allDirections;
          case LinkChartAnalysisMethod.BiconnectedComponent:
          case LinkChartAnalysisMethod.EdgeBetweenness:
          case LinkChartAnalysisMethod.HierarchicalClustering:
          case LinkChartAnalysisMethod.KMeansClustering:
            return _noDirections;
          default:
            return _noDirections;
        }
      }
    }

    /// <summary>
    /// Stored directly without disposing results or recomputing visibility; the new value is
    /// published so the analysis can react.
    /// </summary>
    public LinkChartAnalysisDirection Direction
    {
      get => _analysisSettings.Direction;
      set
      {
        _analysisSettings.Direction = value;
        NotifyPropertyChanged("Direction");
        NotifyPropertyChanged("ToolDirectionsText");

        PublishLinkChartAnalysisSettingsUpdated(nameof(Direction));
      }
    }

    /// <summary>
    /// The fixed choices shown to the user, matching the 1 to 5 clamp applied by Distance.
    /// </summary>
    public List<int> Distances { get; } = new List<int> { 1, 2, 3, 4, 5 };

    /// <summary>
    /// Out-of-range values are clamped rather than rejected. For example, 7 is stored as 5 and 0 as
    /// 1, and the event is still published with the clamped value.
    /// </summary>
    public int Distance
    {
      get => _analysisSettings.Distance;
      set
      {
        if (value > _maxDistance)
          _analysisSettings.Distance = _maxDistance;
        else if (value < _minDistance)
          _analysisSettings.Distance = _minDistance;
        else
          _analysisSettings.Distance = value;

        NotifyPropertyChanged("Distance");

        PublishLinkChartAnalysisSettingsUpdated(nameof(Distance));
      }
    }

    /// <summary>
    /// Source and target selection modes are mutually exclusive. Setting this one, to true or
    /// false, always clears target mode.
    /// </summary>
    public bool SelectSourceNodeMode
    {
      get => _analysisSettings.SelectSourceNodeMode;
      set
      {
        _analysisSettings.SelectSourceNodeMode = value;
        _analysisSettings.SelectTargetNodeMode = false;

        NotifyPropertyChanged("SelectSourceNodeMode");
        NotifyPropertyChanged("SelectTargetNodeMode");
        NotifyPropertyChanged("ToolDirectionsText");

        PublishLinkChartAnalysisSettingsUpdated(nameof(SelectSourceNodeMode));
      }
    }

    /// <summary>
    /// Mirror of SelectSourceNodeMode: any assignment here clears source mode.
    /// </summary>
    public bool SelectTargetNodeMode
    {
      get => _analysisSettings.SelectTargetNodeMode;
      set
      {
        _analysisSettings.SelectTargetNodeMode = value;
        _analysisSettings.SelectSourceNodeMode = false;

        NotifyPropertyChanged("SelectSourceNodeMode");
        NotifyPropertyChanged("SelectTargetNodeMode");
        NotifyPropertyChanged("ToolDirectionsText");

        PublishLinkChartAnalysisSettingsUpdated(nameof(SelectTargetNodeMode));
      }
    }

    #endregion

    #region Results

    /// <summary>
    /// False when no results view model exists.
    /// </summary>
    public bool HasResults => ResultsViewModel?.HasResults ?? false;

    /// <summary>
    /// Starts expanded; OnAnalysisCompleted writes this field directly and relies on UpdateUi to
    /// notify the binding.
    /// </summary>
    private bool _controlExpanded = true;

    public bool ControlExpanded
    {
      get => _controlExpanded;
      set => SetProperty(ref _controlExpanded, value);
    }

    #endregion

    #region Visible Controls

    public bool IsMethodVisible
    {
      get => _isMethodVisible;
      set => SetProperty(ref _isMethodVisible, value);
    }

    public bool IsDirectionVisible
    {
      get => _isDirectionVisible;
      set => SetProperty(ref _isDirectionVisible, value);
    }

    public bool IsDistanceVisible
    {
      get => _isDistanceVisible;
      set => SetProperty(ref _isDistanceVisible, value);
    }

    public bool IsSelectSourceNodeVisible
    {
      get => _isSelectSourceNodeVisible;
      set => SetProperty(ref _isSelectSourceNodeVisible, value);
    }

    public bool IsSelectTargetNodeVisible
    {
      get => _isSelectTargetNodeVisible;
      set => SetProperty(ref _isSelectTargetNodeVisible, value);
    }

    public bool IsAnalysisRunnable
    {
      get => _isAnalysisRunnable;
      set => SetProperty(ref _isAnalysisRunnable, value);
    }

    /// <summary>
    /// Set only by this class, as true when a matching analysis starts and false once it completes
    /// or visibility is recomputed.
    /// </summary>
    public bool IsAnalysisRunning
    {
      get => _isAnalysisRunning;
      private set => SetProperty(ref _isAnalysisRunning, value);
    }

    #endregion

    #region Informational Messages

    /// <summary>
    /// Shown only for the Path category. AllPaths and ShortestPath share one message; any other
    /// method gets the generic path prompt.
    /// </summary>
    public string PathTypeMessage
    {
      get
      {
        switch (Method)
        {
          case LinkChartAnalysisMethod.AllPaths:
          case LinkChartAnalysisMethod.ShortestPath:
            return LinkChartAnalysisWindowViewRes.ShortestPathTypeMessage;
          case LinkChartAnalysisMethod.Reachability:
            return LinkChartAnalysisWindowViewRes.ReachabilityTypeMessage;
          default:
            return LinkChartAnalysisWindowViewRes.StartAnalysisPath;
        }
      }
    }

    /// <summary>
    /// Shown only for the Neighborhood category, with a generic prompt when neither neighborhood
    /// method is chosen.
    /// </summary>
    public string NeighborhoodTypeMessage
    {
      get
      {
        switch (Method)
        {
          case LinkChartAnalysisMethod.Neighborhood:
            return LinkChartAnalysisWindowViewRes.NeighborhoodTypeMessage;
          case LinkChartAnalysisMethod.NeighborhoodCompare:
            return LinkChartAnalysisWindowViewRes.CompareNeighborhoodTypeMessage;
          default:
            return LinkChartAnalysisWindowViewRes.StartAnalysisNeighborhood;
        }
      }
    }
    /// <summary>
    /// Chooses the guidance text by category first, then by method for Path and Neighborhood. The
    /// setters that change those inputs notify this property so the text stays in step.
    /// </summary>
    public string ToolDirectionsText
    {
      get
      {
        switch (Category)
        {
          case LinkChartAnalysisCategory.Path:
            return PathTypeMessage;
          case LinkChartAnalysisCategory.Centrality:
            return LinkChartAnalysisWindowViewRes.StartAnalysisCentrality;
          case LinkChartAnalysisCategory.Clustering:
            return LinkChartAnalysisWindowViewRes.StartAnalysisClustering;
          case LinkChartAnalysisCategory.Neighborhood:
            return NeighborhoodTypeMessage;
          default:
            return LinkChartAnalysisWindowViewRes.StartAnalysisDefault;
        }
      }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Commands are created on first read and cached in their fields until Dispose disconnects
    /// them.
    /// </summary>
    public RelayCommand CopyResultsCommand => _copyResultsCommand ??=
      new RelayCommand(CopyResults, true);

    private void CopyResults()
    {
      ResultsViewModel?.CopyResults();
    }

    public RelayCommand ClearResultsCommand => _clearResultsCommand ??=
      new RelayCommand(ClearResults, true);

    private void ClearResults()
    {
      // Leaving selection mode also clears target mode and publishes a settings-updated event,
      // which marks the analysis as not runnable.
      SelectSourceNodeMode = false;

      ResultsViewModel?.ClearResults();
      UpdateUi();

      // ResultsMethod is read after clearing; it is still the current method because the results
      // view model itself is kept.
      GenericBaseEvent<LinkChartAnalysisClearedEvent, LinkChartAnalysisEventArgsBase>.Publish(
        new LinkChartAnalysisEventArgsBase(LinkChartUri, ResultsMethod));
    }

    public RelayCommand CloseCommand => _closeCommand ??=
      new RelayCommand(OnCloseCommand, true);

    public RelayCommand SelectSourceNodeCommand => _selectSourceNodeCommand ??=
      new RelayCommand(OnSelectSourceNodeCommand, true);

    public RelayCommand SelectTargetNodeCommand => _selectTargetNodeCommand ??=
      new RelayCommand(OnSelectTargetNodeCommand, true);

    #endregion

    #region Event handling

    // handles the event scenario where user has modified one more parameter settings
    // and executes the analysis by clicking the button from the tool window (rather than any user interaction with the chart itself).
    private void PublishLinkChartAnalysisSettingsUpdated(string propertyName)
    {
      // Nothing is published without a chart URI, since listeners could not tell which chart the
      // settings belong to.
      if (string.IsNullOrWhiteSpace(LinkChartUri))
        return;

      // Any settings change marks the analysis as not runnable until a matching started event
      // arrives.
      IsAnalysisRunnable = false;

      GenericBaseEvent<LinkChartAnalysisSettingsUpdatedEvent, LinkChartAnalysisSettingsUpdatedEventArgs>.Publish(
        new LinkChartAnalysisSettingsUpdatedEventArgs(LinkChartUri, Method, _analysisSettings, propertyName));
    }

    /// <summary>
    /// Each click toggles the mode; the setter also turns off the opposite mode.
    /// </summary>
    private void OnSelectSourceNodeCommand()
    {
      SelectSourceNodeMode = !SelectSourceNodeMode;
    }

    private void OnSelectTargetNodeCommand()
    {
      SelectTargetNodeMode = !SelectTargetNodeMode;
    }

    // update to show that the analysis has been run
    private void OnAnalysisStarted(LinkChartAnalysisEventArgsBase args)
    {
      // ignore any other link chart uri
      if (string.IsNullOrWhiteSpace(LinkChartUri) || !LinkChartUri.Equals(args.LinkChartUri))
        return;

      // Ignored unless results exist for the same method the event names, so events for a
      // previously selected method are dropped.
      if (ResultsViewModel == null)
        return;

      if (Method != args.Method)
        return;

      if (Method != ResultsMethod)
        return;

      // update the available analysis commands
      IsAnalysisRunnable = true;
      // Both flags are set through their properties, so bindings are notified immediately.
      IsAnalysisRunning = true;
    }

    private void OnAnalysisCompleted(LinkChartAnalysisCompletedEventArgs args)
    {
      // ignore any other link chart uri
      if (string.IsNullOrWhiteSpace(LinkChartUri) || !LinkChartUri.Equals(args.LinkChartUri))
        return;

      // Same filter as OnAnalysisStarted: this chart only, with results present and built for the
      // current method.
      if (ResultsViewModel == null)
        return;

      if (Method != args.Method)
        return;

      if (Method != ResultsMethod)
        return;

      // update the ui based on the results
      ResultsViewModel.HandleOnAnalysisCompleted(args);

      //Expand the control panel (if it is collapsed)
      if (_controlExpanded == false)
        _controlExpanded = true;

      // tidy up the ui
      _isAnalysisRunning = false;
      // The expanded and running fields were written directly above, so this refresh is what
      // notifies their bindings, along with HasResults.
      UpdateUi();
    }

    /// <summary>
    /// In test mode no handlers are attached and both tokens stay null.
    /// </summary>
    private void SubscribeToEvents()
    {
      if (FrameworkApplication.TestMode) // if unit testing, avoid subscribing to events to prevent noise.
        return;

      _linkChartAnalysisStartedSubscriptionToken = GenericBaseEvent<LinkChartAnalysisStartedEvent, LinkChartAnalysisEventArgsBase>.Subscribe(
        OnAnalysisStarted, false);

      _linkChartAnalysisCompletedSubscriptionToken = GenericBaseEvent<LinkChartAnalysisCompletedEvent, LinkChartAnalysisCompletedEventArgs>.Subscribe(
        OnAnalysisCompleted, false);
    }

    /// <summary>
    /// Both tokens are cleared afterwards, so calling this again does nothing.
    /// </summary>
    private void UnsubscribeFromEvents()
    {
      if (FrameworkApplication.TestMode) // if unit testing, avoid subscribing to events to prevent noise.
        return;

      if (_linkChartAnalysisStartedSubscriptionToken != null)
        GenericBaseEvent<LinkChartAnalysisStartedEvent, LinkChartAnalysisEventArgsBase>
          .Unsubscribe(_linkChartAnalysisStartedSubscriptionToken);

      if (_linkChartAnalysisCompletedSubscriptionToken != null)
        GenericBaseEvent<LinkChartAnalysisCompletedEvent, LinkChartAnalysisCompletedEventArgs>
          .Unsubscribe(_linkChartAnalysisCompletedSubscriptionToken);

      _linkChartAnalysisStartedSubscriptionToken = null;
      _linkChartAnalysisCompletedSubscriptionToken = null;
    }

    #endregion
  }
}
