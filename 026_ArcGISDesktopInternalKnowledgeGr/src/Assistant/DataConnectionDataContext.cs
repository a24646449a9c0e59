/*
 * Keeps a UI-bindable list of the knowledge graph connections offered by the project's
 * investigations, together with the one currently chosen. The constructor subscribes to portal
 * sign-on changes and to investigation events, and each of these can trigger
 * UpdateDataConnections. That method checks every investigation on the worker thread and keeps
 * only those whose associated portal is connected and whose data model loads. It then switches to
 * the UI thread to replace the collection and to restore or pick a selection. Holders are
 * deduplicated by service URI, which is also what their equality and hash code are built on.
 */
using System.Dynamic;
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Assistant;

/// <summary>
/// Holds one offered connection; ServiceURI is copied once when the holder is built, but equality
/// and hashing recompute the URI from WorkspaceConnection on each call.
/// </summary>
public class DataConnectionDataHolder
{
  public CIMWorkspaceConnection WorkspaceConnection { get; set; }

  public string Name { get; set; }

  public string ServiceURI { get; set; }

  public override bool Equals(object obj)
  {
    var dc = obj as DataConnectionDataHolder;
    if (dc == null)
    {
      return false;
    }
    // Two holders are equal when their connections yield equal service URIs; if this holder's URI
    // is null the result is false, whatever the other holder has.
    return Utilities.DataConnectionHelper.GetServiceURI(this.WorkspaceConnection)?.Equals(Utilities.DataConnectionHelper.GetServiceURI(dc?.WorkspaceConnection)) ?? false;
  }

  public override int GetHashCode()
  {
    // Uses the same service URI as Equals, with -1 when there is none, so a HashSet merges holders
    // that point at the same service.
    return Utilities.DataConnectionHelper.GetServiceURI(this.WorkspaceConnection)?.GetHashCode() ?? -1;
  }

  public override string ToString()
  {
    return Name;
  }
}

public class DataConnectionDataContext : ViewModelBase
{
  #region Private Members
  /// <summary>
  /// Guards EventSubscription so repeated calls neither subscribe the handlers twice nor
  /// unsubscribe handlers that were never added.
  /// </summary>
  private bool _hookedEvents;
  private ObservableCollection<DataConnectionDataHolder> _dataConnections = new();
  private DataConnectionDataHolder _selectedDataConnection = null;
  #endregion // Private Members

  #region Constructor
  public DataConnectionDataContext()
  {
    EventSubscription(true);
  }
  #endregion // Constructor

  #region Event Handlers
  private void EventSubscription(bool subscribe)
  {
    if (subscribe)
    {
      if (_hookedEvents)
        return;

      ArcGIS.Desktop.Core.Events.PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged);
      InvestigationEvent.Subscribe(OnInvestigationEvent);

      _hookedEvents = true;
    }
    else
    {
      if (!_hookedEvents)
        return;

      ArcGIS.Desktop.Core.Events.PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);
      InvestigationEvent.Unsubscribe(OnInvestigationEvent);

      _hookedEvents = false;
    }
  }

  private async Task OnInvestigationEvent(InvestigationEventArgs args)
  {
    var action = args.InvestigationEventAction;
    if (action == InvestigationEventAction.Removed ||
        action == InvestigationEventAction.Added ||
        action == InvestigationEventAction.Opened)
    {
      // Any other investigation action leaves the list as it is.
      await UpdateDataConnections();
    }
  }

  private void OnPortalSignOnChanged(ArcGIS.Desktop.Core.Events.PortalSignOnChangedEventArgs args)
  {
    // The event handler is synchronous, so the refresh is started without awaiting it.
    Utilities.ThreadHelper.NonAwaitCall(async () => await UpdateDataConnections());
  }
  #endregion  // Event Handlers

  #region Public Properties
  public ObservableCollection<DataConnectionDataHolder> DataConnections
  {
    get => _dataConnections;
    set => SetProperty(ref _dataConnections, value);
  }

  public DataConnectionDataHolder SelectedDataConnection
  {
    get => _selectedDataConnection;
    set => SetProperty(ref _selectedDataConnection, value);
  }
  #endregion  // Public Properties

  #region Public Methods
  internal async Task UpdateDataConnections(DataConnectionDataHolder initValue = null, string skillContext = null)
  {
    // An explicit initValue takes precedence over the current selection as the item to keep
    // selected after the refresh.
    var previousSelected = initValue ?? this.SelectedDataConnection;

    var investigations = Project.Current.GetItems<KnowledgeGraphInvestigationProjectItem>();
    // The HashSet keeps one holder per service URI; when two investigations use the same service,
    // the first one encountered keeps its name.
    var dataConnections = new HashSet<DataConnectionDataHolder>();
    if (investigations.Any())
    {
      await QueuedTask.Run(async () =>
      {
        foreach (var investigation in investigations)
        {
          // A null answer from the portal check counts as not connected, and the data model is
          // fetched only once the portal is known to be connected.
          var isConnected = await Utilities.IsConnectedToAssociatedPortal(investigation.DataConnection.ToXml()) ?? false;
          var dataModel = isConnected ? DataModelHelper.GetDataModel(investigation.DataConnection) : null;
          // Only offer knowledge graphs hosted by connected associated portals with non-null data models.
          if (isConnected && dataModel != null)
          {
            var dc = new DataConnectionDataHolder
            {
              WorkspaceConnection = investigation.DataConnection,
              Name = investigation.KnowledgeGraphName,
              ServiceURI = Utilities.DataConnectionHelper.GetServiceURI(investigation.DataConnection)
            };

            dataConnections.Add(dc);
          }
        }
      });
    }

    // The bound collection and the selection are changed on the UI thread; with no qualifying
    // investigations this sets an empty collection and a null selection.
    await Utilities.ThreadHelper.RunOnUIThread(() =>
    {
      DataConnections = dataConnections.ToObservableCollection();

      if (!string.IsNullOrEmpty(skillContext))
      {
        // A skill context is matched against ServiceURI by exact, case-sensitive comparison, and a
        // match wins over any earlier selection.
        var foundByService = dataConnections.FirstOrDefault(dc => string.Equals(dc.ServiceURI, skillContext));
        if (foundByService != null)
        {
          SelectedDataConnection = foundByService;
          return;
        }
      }

      // Contains compares by service URI, so an earlier selection survives when its service is
      // still offered; the old instance is kept rather than the newly built one.
      if (previousSelected == null || !dataConnections.Contains(previousSelected))
      {
        SelectedDataConnection = DataConnections.FirstOrDefault();
      }
      else
      {
        SelectedDataConnection = previousSelected;
      }
    });

  }
  #endregion  // Public Methods
}
