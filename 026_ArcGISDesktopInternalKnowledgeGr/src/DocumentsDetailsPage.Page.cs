/*
 * Shows the documents linked to the entities selected in the knowledge graph view, and edits those
 * links. A selection change cancels running queries, empties both row lists under one lock and
 * starts a documents query. OnQueryCallback builds each result row into _pending, and OnQueryDone
 * hands them to Results in one batch and ends the loading state. Opening a document goes through
 * the same callback, where a row whose first column is a string is taken as a url. Edits run on
 * the queued task inside an IgnoreDataUpdatedScope, then report the changed IDs with one
 * DataUpdated call.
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
using ArcGIS.Desktop.Internal.Framework.Utilities;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The documents page of the details panel: the documents that the selected entities have (entity,
  /// has-document relationship, document), opening one, adding one from a path (a new document entity and
  /// its has-document relationship), linking an existing one and deleting a link.
  /// </summary>
  public class DocumentsDetailsPage : DetailsViewPageBase
  {
    /// <summary>
    /// Guards both _pending and Results, which the commands and the query callbacks all change.
    /// </summary>
    private readonly object _resultsLock = new object();
    /// <summary>
    /// Rows of the running query wait here until OnQueryDone, so the grid gets one reset instead of
    /// one change per row.
    /// </summary>
    private readonly List<AggregatedResultInstance> _pending = new List<AggregatedResultInstance>();
    private ICommand _openDocumentCommand, _deleteDocumentCommand, _addDocumentCommand, _addDocumentFromPathCommand;

    public DocumentsDetailsPage(KnowledgeGraphViewDetailsControlVM parent, CIMWorkspaceConnection dataConnection)
      : base(parent, dataConnection)
    {
    }

    public BulkObservableCollection<AggregatedResultInstance> Results { get; } = new BulkObservableCollection<AggregatedResultInstance>();

    internal DocumentSortInformation DocumentSortInformation { get; set; }

    public ICommand OpenDocumentCommand => _openDocumentCommand ??= new RelayCommand(param =>
    {
      // Only a row whose target is a named object can be opened; any other parameter does nothing.
      if (param is AggregatedResultInstance row && row.ToEntity?.QrValue is QueryResultValue_NamedObject document)
      {
        // GetDocumentProperty takes documents grouped by type, so the single document gets a group
        // of its own. Its answer comes back through OnQueryCallback as a row with a string url.
        var byType = new Dictionary<string, List<QueryResultValue_NamedObject>> { { document.Type, new List<QueryResultValue_NamedObject> { document } } };
        _queryHelper.GetDocumentProperty(byType, DocumentPropertyQueryTypes.Url_FileExtension);
      }
    }, CanDoOpenDocumentCommand);

    /// <summary>
    /// False when there is no parent, so every command is disabled then.
    /// </summary>
    internal bool CanDoOpenDocumentCommand() => Parent?.IsDocumentSupported == true;

    /// <summary>Deletes the has-document relationship of a stored row (the document stays); a new row is dropped.</summary>
    public ICommand DeleteDocumentCommand => _deleteDocumentCommand ??= new RelayCommand(async param =>
    {
      if (param is not AggregatedResultInstance row)
        return;
      // A row added by AddDocumentCommand has no stored link, so it is only taken off the list.
      var link = row.RelationshipInstance?.QrValue;
      if (!row.IsNewInstance && link != null)
      {
        var typedOIDs = new[] { new TypedOIDs { typeName = link.Type, OIDs = new[] { link.ObjectID } } };
        var kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;
        // The delete runs on the queued task inside the scope; the change is then reported once,
        // after the scope has ended, by relationship type and ID.
        using (new KnowledgeGraphModule.IgnoreDataUpdatedScope())
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => kgedit.DeleteTypedOIDs(Project.Current.ID,
            XmlUtil.ToXml(_dataConnection), Properties.Resources.Delete, typedOIDs, typedOIDs.Length));
        await KnowledgeGraphModule.DataUpdated(_dataConnection, null, null,
          new ERMTypedIDs(null, new Dictionary<string, List<object>> { { link.Type, new List<object> { link.ID } } }, null), null, null);
      }
      // Reached in both cases, so a new row and a deleted link both leave the list.
      lock (_resultsLock)
        Results.Remove(row);
    }, CanDoDeleteDocumentCommand);

    /// <summary>
    /// AddDocumentCommand and AddDocumentFromPathCommand also use this check, so adding needs edit
    /// rights as well.
    /// </summary>
    internal bool CanDoDeleteDocumentCommand() => UserCanEdit && Parent?.IsDocumentSupported == true;

    /// <summary>Adds a row from the right-clicked row's entity, whose document is searched among the document entities.</summary>
    public ICommand AddDocumentCommand => _addDocumentCommand ??= new RelayCommand(param =>
    {
      // FromEntity stays null when the parameter is not a row. The row is inserted at the top and
      // offers only the document type and the has-document type.
      var row = new AggregatedResultInstance { Parent = this, IsNewInstance = true, FromEntity = (param as AggregatedResultInstance)?.FromEntity };
      row.AddToAvailableEntityTypes(new TypeDataHolder(Parent.DataModelDocumentTypeName, false));
      row.AddToAvailableRelationshipTypes(new TypeDataHolder(Parent.DataModelHasDocumentTypeName, false));
      lock (_resultsLock)
        Results.Insert(0, row);
    }, CanDoDeleteDocumentCommand);

    /// <summary>Asks for a path, then makes a document entity of it linked to the right-clicked row's entity.</summary>
    public ICommand AddDocumentFromPathCommand => _addDocumentFromPathCommand ??= new RelayCommand(async param =>
    {
      // Without the right-clicked row's entity no dialog is shown.
      var from = (param as AggregatedResultInstance)?.FromEntity?.QrValue;
      if (from == null)
        return;
      var vm = new AddDocumentFromPathViewModel();
      var dialog = new AddDocumentFromPathView { DataContext = vm, Owner = FrameworkApplication.Current.MainWindow };
      // A cancelled dialog or a blank path stops here; the path is trimmed before use.
      if (dialog.ShowDialog() != true || string.IsNullOrWhiteSpace(vm.DocumentPath))
        return;
      await AddDocumentFromPathAsync(from, vm.DocumentPath.Trim());
    }, CanDoDeleteDocumentCommand);

    /// <summary>
    /// Creates the document entity with url set to the path and name set to the file name; for
    /// example, "C:\docs\a.pdf" gives the name "a.pdf". It then creates a has-document relationship
    /// from the entity to the new document, with both edits on one queued task.
    /// </summary>
    internal async Task AddDocumentFromPathAsync(QueryResultValue_NamedObject from, string path)
    {
      var kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;
      var docType = Parent.DataModelDocumentTypeName;
      var hasDocType = Parent.DataModelHasDocumentTypeName;
      var props = new[]
      {
        new PropValue { propName = "url", propValues = new object[] { path } },
        new PropValue { propName = "name", propValues = new object[] { System.IO.Path.GetFileName(path) } }
      };
      // Filled by the out parameters inside the queued task and read only after it has been
      // awaited.
      object documentID = null, linkID = null;
      using (new KnowledgeGraphModule.IgnoreDataUpdatedScope())
        await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
        {
          var xml = XmlUtil.ToXml(_dataConnection);
          kgedit.CreateNewEntity(Project.Current.ID, xml, Properties.Resources.AddDocumentFromPath, docType, props, props.Length, out documentID);
          kgedit.CreateNewRelationship(Project.Current.ID, xml, Properties.Resources.AddDocumentFromPath, hasDocType,
            Array.Empty<PropValue>(), 0, from.ID, documentID, out linkID);
        });
      await KnowledgeGraphModule.DataUpdated(_dataConnection,
        new ERMTypedIDs(new Dictionary<string, List<object>> { { docType, new List<object> { documentID } } },
          new Dictionary<string, List<object>> { { hasDocType, new List<object> { linkID } } }, null), null, null, null);
    }

    /// <summary>
    /// A null argument leaves the page as it was. Otherwise it clears the page and queries again.
    /// </summary>
    protected override void SelectedItemsInViewChangedEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
    {
      if (selectedItemsInView == null)
        return;
      _selectedItemsInView = selectedItemsInView;
      _queryHelper.CancelAllQueries();
      lock (_resultsLock)
      {
        _pending.Clear();
        Results.Clear();
      }
      var entities = selectedItemsInView.EntitiesSelected;
      // No query runs when documents are unsupported or no entity is selected; for example, zero
      // entities give Loaded true and IsLoading false.
      Loaded = !CanDoOpenDocumentCommand() || entities == null || entities.Count == 0;
      IsLoading = !Loaded;
      if (!Loaded)
        _queryHelper.GetDocumentsofEntity(entities, AppliedQueryLimits, DocumentSortInformation);
    }

    /// <summary>
    /// Past the selection limit the page shows nothing and starts no query.
    /// </summary>
    protected override void MaxSelectionLimitHitEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
    {
      _selectedItemsInView = selectedItemsInView;
      _queryHelper.CancelAllQueries();
      lock (_resultsLock)
        Results.Clear();
      Loaded = true;
      IsLoading = false;
    }

    /// <summary>
    /// Relationship values are checked before entity values; anything else, null included, gives
    /// null.
    /// </summary>
    private DetailsViewNamedObject ToDetails(object value) => value switch
    {
      IGraphRelationshipValue relationship => new DetailsViewNamedObject(QueryResultValue_Relationship.CreateInstance_NoTracking(relationship, null, _dataConnection)),
      IGraphEntityValue entity => new DetailsViewNamedObject(QueryResultValue_Entity.CreateInstance_NoTracking(entity, null, _dataConnection)),
      _ => null
    };

    /// <summary>A documents row is (n, r, t); an opened document's row is its url and content type.</summary>
    public override void OnQueryCallback(int queryID, IGraphRow graphRow)
    {
      // Late rows of a cancelled query are dropped.
      if (graphRow == null || _queryHelper.IsQueryCancelled(queryID))
        return;
      if (graphRow[0] is string url)
      {
        Utilities.DocumentHelper.OpenUrl(url);
        return;
      }
      // A row is kept only if column 1 holds a relationship; its from and to entities may be null.
      var link = ToDetails(graphRow[1]);
      if (link == null)
        return;
      lock (_resultsLock)
        _pending.Add(new AggregatedResultInstance { Parent = this, FromEntity = ToDetails(graphRow[0]), RelationshipInstance = link, ToEntity = ToDetails(graphRow[2]), RelationshipTypeName = link.QrValue.Type });
    }

    public override void OnQueryDone(int queryID, bool wasCancelled)
    {
      // The query is popped even when it was cancelled; a cancelled query leaves Results, Loaded
      // and IsLoading untouched.
      _queryHelper.PopQuery(queryID);
      if (wasCancelled)
        return;
      lock (_resultsLock)
      {
        if (_pending.Count > 0)
          Results.AddRange_FireReset(_pending.ToList());
        _pending.Clear();
      }
      Loaded = true;
      IsLoading = false;
    }

    public override void OnQueryError(int queryID, long errorCode, string errorMessage)
    {
      System.Diagnostics.Trace.WriteLine($"Reading the selected entities' documents failed ({errorCode}): {errorMessage}");
      // An error counts as an uncancelled finish, so rows already collected are shown and loading
      // ends.
      OnQueryDone(queryID, false);
    }
  }
}
