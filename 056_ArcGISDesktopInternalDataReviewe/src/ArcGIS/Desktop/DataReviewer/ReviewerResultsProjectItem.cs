/*
 * Represents a reviewer workspace path as a project item whose child items are the workspace's
 * reviewer sessions. The session list and the default session are kept as XML in the item's
 * properties. Until the children are loaded, SessionItems and DefaultSession are read from that
 * XML. FetchRefreshAsync runs Fetch on a QueuedTask, and Fetch turns the XML into child items,
 * marking as invalid any session the workspace no longer reports. After that the children are the
 * source of truth: each add, remove or default change rebuilds the XML through RefreshSessionsXml
 * and marks the project dirty. OnDataChanged applies XML changed from outside by diffing the old
 * and new session lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.DataReviewer.Models;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.Events;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataReviewer
{
  /// <summary>
  /// Root for Data Reviewer session data
  /// </summary>
  [System.Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://vendor.example/blog/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://vendor.example/blog/migrating-to-attribute-rules/")]
  public sealed class ReviewerResultsProjectItem : ProjectItem, IProjectItemImage, IProjectItemWithData
  {
    /// <summary>
    /// Set only after clearing the schema locks succeeds, so a failed attempt is retried on the
    /// next Fetch and a successful one is not repeated.
    /// </summary>
    private bool _blnLocksCleared;
    /// <summary>
    /// Switches the class between its XML-backed view and its child-backed view. It becomes true
    /// only at the end of a successful Fetch and is reset to false when Fetch throws.
    /// </summary>
    private bool _blnChildrenLoaded;

    /// <summary>Whether the sessions under the item have been read.</summary>
    internal bool ChildrenLoaded => _blnChildrenLoaded;

    /// <summary>
    /// Created on first read of the ReviewerDataset property and reused afterwards.
    /// </summary>
    private ReviewerDataset _reviewerDataset;

    private ImageSource _imageSmall, _imageLarge;

    /// <summary>
    /// Cached default session. While it is null, the DefaultSession getter parses SessionsXML again
    /// on every read, so "no default" is never cached.
    /// </summary>
    private Session? _defaultSession;

    #region Constructor

    /// <summary>
    /// Marks the item invalid when Path is empty or names neither an existing file nor an existing
    /// directory, and hooks project close.
    /// </summary>
    internal ReviewerResultsProjectItem(ItemInfoValue iiv)
        : base(iiv)
    {
      // Sets the invalid flag if this project item does not contain a path to a valid file or folder
      if (string.IsNullOrEmpty(Path) || (!File.Exists(Path) && !Directory.Exists(Path)))
        IsInvalid = true;

      // Subscribes to the Close Event
      ProjectClosedEvent.Subscribe(OnProjectClosed);
      // Ends the constructor. The local function below is still in scope and is the handler passed
      // to Subscribe above.
      return;

      // Local function
      void OnProjectClosed(ProjectEventArgs obj)
      {
        // On project close, turns off both reviewer UI states.
        FrameworkApplication.State.Deactivate(
          "esri_datareviewer_addReviewerWorkspaceSettingState");
        FrameworkApplication.State.Deactivate(
          "esri_datareviewer_HasActiveReviewerSessionState");

        // Unsubscribes itself so that the handler fires only once for this item instance.
        ProjectClosedEvent.Unsubscribe(OnProjectClosed);
      }
    }
    #endregion Constructor

    #region public API

    /// <summary>
    /// The workspace associated with the project item
    /// </summary>
    [System.Obsolete(@"Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://vendor.example/blog/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://vendor.example/blog/migrating-to-attribute-rules/")]
    public ReviewerDataset ReviewerDataset => _reviewerDataset
                                              ?? (_reviewerDataset =
                                                new ReviewerDataset(
                                                  DataReviewerModule
                                                    .ReviewerWorkspaceManager,
                                                  Path));

    /// <summary>
    /// Creates a project item that wraps the given Data Reviewer session
    /// </summary>
    /// <param name="session">Data reviewer session to wrap in a project item</param>
    /// <returns></returns>
    [System.Obsolete(@"Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://vendor.example/blog/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://vendor.example/blog/migrating-to-attribute-rules/")]
    public Item CreateSessionItem(Session session)
    {
      // Always builds a valid (not invalid) item. The item is not added as a child, so the caller
      // must pass it to AddSessionItemAsync for it to become part of the project.
      return CreateSessionItem(session, false);
    }

    /// <summary>
    /// Adds a session item to the project
    /// </summary>
    /// <param name="session">Data reviewer session project item created with CreateSessionItem</param>
    /// <returns></returns>
    [System.Obsolete(@"Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://vendor.example/blog/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://vendor.example/blog/migrating-to-attribute-rules/")]
    public async Task AddSessionItemAsync(Item session)
    {
      // Throws for null, and throws ArgumentException for any item not created by
      // CreateSessionItem.
      ArgumentNullException.ThrowIfNull(session);
      if (session is not DataReviewerSessionItem sessionItem)
      {
        throw new ArgumentException("Item does not contain a Data Reviewer session");
      }

      // Loading the children first matters for two reasons: the duplicate check runs against the
      // real child list, and RefreshSessionsXml, which returns early while children are unloaded,
      // actually writes the new XML.
      await FetchRefreshAsync();

      // Sessions are matched by Equals, so re-adding the same session leaves the project unchanged
      // and not dirty.
      if (InternalGetChildren().Any(x => x.Session.Equals(sessionItem.Session)))
        return; // already added

      ((IItemInternal)this).AddChild(sessionItem);
      RefreshSessionsXml();
      Project.Current.SetDirty(true);
    }

    /// <summary>
    /// Removes a session item from the project
    /// </summary>
    /// <param name="session">Data reviewer session project item created with CreateSessionItem</param>
    /// <returns>Returns true if the project item was successfully removed</returns>
    [System.Obsolete(@"Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://vendor.example/blog/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://vendor.example/blog/migrating-to-attribute-rules/")]
    public async Task<bool> RemoveSessionItemAsync(Item session)
    {
      // A null item also fails this pattern, so null and foreign items both return false instead
      // of throwing.
      if (session is not DataReviewerSessionItem internalItem)
      {
        return false;
      }

      // Children must be loaded, or InternalRemoveSession would find no matching child and return
      // false.
      await FetchRefreshAsync();

      return InternalRemoveSession(internalItem);
    }

    /// <summary>
    /// Gets the Data Reviewer session from the project item
    /// </summary>
    [System.Obsolete(@"Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://vendor.example/blog/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://vendor.example/blog/migrating-to-attribute-rules/")]
    public Session GetSessionFromItem(Item session)
    {
      ArgumentNullException.ThrowIfNull(session);
      if (session is not DataReviewerSessionItem internalItem)
      {
        throw new ArgumentException("Item does not contain a Data Reviewer session");
      }

      // Only unwraps the item. It does not check that the session belongs to this workspace.
      return internalItem.Session;
    }

    /// <summary>
    /// Gets or sets the default Data Reviewer session of the project item
    /// </summary>
    [System.Obsolete(@"Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://vendor.example/blog/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://vendor.example/blog/migrating-to-attribute-rules/")]
    public Item DefaultSessionItem
    {
      get
      {
        // With no default session stored in memory or in the XML, there is no default item.
        if (DefaultSession is not Session defaultSession)
        {
          return null;
        }

        // The children have not been fetched yet for the project item
        // create a transient instance of session item representing the default session (nothing is added to project in this case)
        if (!_blnChildrenLoaded)
        {
          // The transient item is marked default so that the UI shows it correctly, but it is
          // never added as a child.
          var item = CreateSessionItem(defaultSession);
          ((IProjectItemEdit)item).SetDefault(true);

          return item;
        }

        // Returns null when no loaded child matches the stored default session.
        return InternalGetChildren().FirstOrDefault(x => x.Session.Equals(defaultSession));
      }
      set
      {
        // Null or non-session items are ignored silently.
        if (value is not DataReviewerSessionItem sessionItem)
        {
          return;
        }

        var session = sessionItem.Session;
        // Re-selecting the current default does nothing and leaves the project clean.
        if ((DefaultSession != null) && DefaultSession.Value.Equals(session))
        {
          return;
        }

        // The session must already belong to this item; unknown sessions are ignored without
        // error.
        if (!SessionItems.Any(session.Equals))
        {
          return;
        }

        // If children are not loaded, defaultItem stays null, so the assignment below uses the
        // chosen session directly.
        DataReviewerSessionItem defaultItem = null;
        // Clears the flag on every child currently marked default and remembers the child matching
        // the new session. If no child matches, nothing is flagged.
        if (_blnChildrenLoaded)
        {
          foreach (var child in InternalGetChildren())
          {
            if (child.IsDefault)
              ((IProjectItemEdit)child).SetDefault(false);

            if (child.Session.Equals(session))
              defaultItem = child;
          }

          ((IProjectItemEdit)defaultItem)?.SetDefault(true);
        }

        // Setting the property rewrites the XML when the value changes and publishes
        // DefaultSessionChangedEvent.
        DefaultSession = defaultItem?.Session ?? session;

        Project.Current.SetDirty(true);
      }
    }

    #endregion public API
    #region internal

    internal bool HasValidPath => !IsInvalid;
    internal string DataPath => Path;

    /// <summary>
    /// Reads from the child items once they are loaded, and otherwise parses the stored XML on each
    /// read.
    /// </summary>
    internal IEnumerable<Session> SessionItems
    {
      get
      {
        if (_blnChildrenLoaded)
        {
          var sessions =
            InternalGetChildren().Select(x => x.Session).ToList();

          return sessions ?? Enumerable.Empty<Session>();
        }

        return GetSessionsFromXML(SessionsXML);
      }
    }

    internal Session? DefaultSession
    {
      // Lazily reads the default from the XML; an explicitly set value takes precedence.
      get => _defaultSession ??= GetDefaultSession(SessionsXML);
      set
      {
        // Read through the getter, so this may parse the XML when nothing is cached yet.
        var oldValue = DefaultSession;
        SetProperty(ref _defaultSession, value, () => DefaultSession);
        // Rewrites the XML only on a real change, for example none to S, S to none, or S to T.
        // force is passed so that the rewrite happens even before children are loaded.
        if (oldValue.HasValue != value.HasValue ||
            (oldValue.HasValue && value.HasValue && !value.Value.Equals(oldValue.Value)))
        {
          RefreshSessionsXml(true);
        }

        // Published on every assignment, including one that leaves the value unchanged.
        DefaultSessionChangedEvent.Publish(new DefaultSessionChangedEventArgs(_defaultSession));
      }
    }

    /// <summary>
    /// The session XML lives in the item's generic properties XML, which is what the project saves
    /// for this item.
    /// </summary>
    internal string SessionsXML
    {
      get => ((IItemInternal)this).PropertiesXml;
      private set => ((IItemInternal)this).PropertiesXml = value;
    }

    internal void SetIsInvalid(bool isInvalid) => IsInvalid = isInvalid;

    /// <summary>
    /// Internal method used for adding session items when loading a project
    /// Keeps the project from becoming dirty
    /// </summary>
    internal async Task<DataReviewerSessionItem> AddSession(Session session, bool isInvalidSession = false)
    {
      // Children must be loaded so that the duplicate check sees existing items.
      await FetchRefreshAsync();

      // An already present session returns its existing item and leaves the project clean. Only a
      // newly created child rewrites the XML and dirties the project.
      var (item, needsXMlUpdate) = InternalAddSessionOnLoad(session, isInvalidSession);
      if (needsXMlUpdate)
      {
        RefreshSessionsXml();
        Project.Current.SetDirty(true);
      }

      return item;
    }

    #endregion internal

    #region Protected

    /// <summary>
    /// Add all the children that belong to this data source.
    /// </summary>
    protected override void Fetch(BrowseConcerns concerns)
    {
      //Fetch is getting called more than one time so only fetch the first time.
      if (_blnChildrenLoaded)
      {
        // Later calls are no-ops once loading has succeeded.
        return;
      }

      //Clear the schema locks on the reviewer workspace
      if (!_blnLocksCleared)
      {
        // A failure here is swallowed so that loading sessions can still go ahead.
        try
        {
          DataReviewerModule.ReviewerWorkspaceManager.ClearWorkspaceSchemaLocks2(Path);
          _blnLocksCleared = true;
        }
        catch
        {
          //drop silently
        }
      }

      try
      {
        // Null-conditional because the XML may be empty, as in a newly created project.
        List<Session> sessions = GetSessionsFromXML(SessionsXML)?.ToList();

        // If the project is just created sessions will be
        // null so we don't get duplicates
        if (sessions?.Count > 0)
        {
          // Check each session for validity (if it doesn't exist on disk)
          IList<int> validSessionIDs = Array.Empty<int>();
          // Asks the workspace which of the stored session IDs still exist. For example, if the
          // XML holds 3, 5 and 7 and the workspace returns 3 and 7, session 5 is added as invalid.
          // If the query throws, the list stays empty and every session is marked invalid.
          try
          {
            int[] sessionIDs = new int[sessions.Count];
            for (int i = 0; i < sessionIDs.Length; i++)
            {
              sessionIDs[i] = sessions[i].ID;
            }

            var validSessions =
              DataReviewerModule.ReviewerWorkspaceManager.GetSessions(Path, sessionIDs);
            validSessionIDs = new int[validSessions.Count];
            for (int i = 0; i < validSessionIDs.Count; i++)
            {
              validSessionIDs[i] = validSessions[i].ID;
            }
          }
          catch
          {
            // silently ignore this
          }


          // Sessions that already exist as children are skipped. The XML is not rewritten here
          // because it is the source being loaded.
          foreach (var session in sessions)
          {
            InternalAddSessionOnLoad(session, !validSessionIDs.Contains(session.ID));
          }

          // Update newly add session items to represent the saved default state from the project
          var defaultSession = DefaultSession;
          // Applies the saved default to the matching new child so the UI shows it.
          if (defaultSession.HasValue)
          {
            InternalGetChildren()
              .FirstOrDefault(x => x.Session.Equals(defaultSession.Value))
              ?.SetDefault(true);
          }
        }

        _blnChildrenLoaded = true;
      }
      catch (Exception)
      {
        // Leaves the flag false so the next Fetch tries again, then rethrows to the caller.
        _blnChildrenLoaded = false;
        throw;
      }
    }

    /// <summary>
    /// The getter always returns this fixed menu ID, so a value stored through the setter is never
    /// read back from here.
    /// </summary>
    protected override string ContextMenuID
    {
      get => "esri_dataReviewer_ReviewResultsContextMenu";
      set => base.ContextMenuID = value;
    }

    /// <summary>
    /// Opens a browse dialog filtered to reviewer geodatabases. It returns the first selected path,
    /// or an empty string when the dialog is cancelled or nothing is selected.
    /// </summary>
    protected override string GetRepairPath()
    {
      var browseEnv = new BrowseEnvironment("esri_browseDialogFilters_geodatabases_Reviewer")
      {
        Title = DataReviewerRes.RepairReviewerWorkspaceTitle
      };

      var result = BrowseDialog.ShowDialog(browseEnv);
      return !result.GetValueOrDefault() ? string.Empty : browseEnv.SelectedItems.FirstOrDefault()?.Path ?? string.Empty;
    }

    #endregion Protected

    #region Private Methods

    /// <summary>
    /// Returns at once if the children are already loaded. Otherwise it runs Fetch on the
    /// QueuedTask with a progressor, so a long load shows progress.
    /// </summary>
    private async Task FetchRefreshAsync()
    {
      if (_blnChildrenLoaded)
        return; // Data already fetched

      // Put in a progress dialog so that Pro doesn't think Fetch is hung
      using (var progSource = new ProgressorSource())
      {
        await QueuedTask.Run(() => Fetch(BrowseConcerns.Refresh), progSource.Progressor);
      }
    }

    /// <summary>
    /// Only children of the session item type are returned; other child types are filtered out.
    /// </summary>
    private IEnumerable<DataReviewerSessionItem> InternalGetChildren() =>
      GetChildren().OfType<DataReviewerSessionItem>() ?? Enumerable.Empty<DataReviewerSessionItem>();

    /// <summary>
    /// Builds the item info from the session's two string forms. The catalog path lies in the
    /// folder of the current project, so a project must be open. Returns null when the item cache
    /// yields an item of another type.
    /// </summary>
    private DataReviewerSessionItem CreateSessionItem(Session session, bool isInvalide)
    {
      var iiv = new ItemInfoValue
      {
        name = session.ToString(),
        catalogPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Project.Current.Path), session.ToString(true)),
        isContainer = "false",
        typeID = "SessionResources",
        type = "DataReviewerResources"
      };

      if (ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false) is not DataReviewerSessionItem item)
        return null;

      // Links the item to its session and to this parent, and records whether the session is
      // missing from the workspace.
      item.Init(session, this, isInvalide);
      return item;
    }

    /// <summary>
    /// The flag is true only when a new child was actually added, which tells callers whether the
    /// XML needs rewriting.
    /// </summary>
    private (DataReviewerSessionItem item, bool needsSessionXMLUpdate) InternalAddSessionOnLoad(Session session,
      bool isInvalidSession)
    {
      var existingItem = InternalGetChildren().FirstOrDefault(x => x.Session.Equals(session));
      if (existingItem != null)
      {
        return (existingItem, false);
      }

      DataReviewerSessionItem item = CreateSessionItem(session, isInvalidSession);
      if (item == null)
      {
        return (null, false);
      }

      ((IItemInternal)this).AddChild(item);
      return (item, true);
    }

    /// <summary>
    /// Returns false when no child holds an equal session. In that case nothing changes and the
    /// project is not dirtied.
    /// </summary>
    private bool InternalRemoveSession(DataReviewerSessionItem sessionItem)
    {
      if (!InternalGetChildren().Any(x => x.Session.Equals(sessionItem.Session)))
      {
        return false;
      }

      // If the session being removed is the one shown in the results pane, the pane is cleared.
      if (DataReviewerModule.CurrentSession != null)
      {
        var session = sessionItem.Session;
        if (session.Equals(DataReviewerModule.CurrentSession.Value))
        {
          DataReviewerModule.ClearResultsPane();
        }
      }

      ((IItemInternal)this).RemoveChild(sessionItem, false);
      // Called after RemoveChild so that the child can tear down its UI once it is detached.
      sessionItem.OnRemovedFromProject();
      Project.Current.SetDirty(true);

      // Runs after the child is removed, so the rebuilt XML no longer lists the session.
      RefreshSessionsXml();
      return true;
    }

    private void RefreshSessionsXml(bool force = false)
    {
      // Before loading, SessionItems would read back the same XML, so the rewrite is skipped
      // unless forced, as the DefaultSession setter does.
      if (!_blnChildrenLoaded && !force)
      {
        return; // don't update XML AS nothing has changed
      }

      var sessions = SessionItems.Select(x => x.ToXML()).ToList();

      var oldXML = SessionsXML ?? string.Empty;
      // Builds SessionResources containing SessionItems and an optional DefaultSession element.
      // With no sessions, the result is an empty string, which also drops any stored default.
      var xml = sessions.Count > 0 ? new XElement(
                  "SessionResources",
                  new XElement(
                    "SessionItems",
                    sessions),
                  DefaultSession != null ? new XElement("DefaultSession", DefaultSession.Value.ToXML()) : null).ToString(SaveOptions.DisableFormatting)
                              : string.Empty;

      // Identical XML means nothing is written and the project is not dirtied.
      if (oldXML == xml)
      {
        return; // no change
      }

      // The new XML is stored on the item and then sent to the project's item data. The update
      // call is not awaited.
      SessionsXML = xml;
      ((IInternalGISProjectItem)Project.Current).UpdateProjectItemDataAsync(
        "DataReviewerResources", Path, SessionsXML);
      Project.Current.SetDirty(true);
    }

    /// <summary>
    /// Returns null for blank XML and for XML without a DefaultSession/SessionItem element.
    /// </summary>
    private static Session? GetDefaultSession(string sessionXML)
    {
      if (string.IsNullOrWhiteSpace(sessionXML))
      {
        return null;
      }

      // Parse throws on malformed XML, and that exception reaches the caller.
      XDocument doc = XDocument.Parse(sessionXML);
      if ((doc.Root.Element("DefaultSession")?.Element("SessionItem")) is { } item)
      {
        return Session.FromXML(item);
      }

      return null;
    }

    private static IEnumerable<Session> GetSessionsFromXML(string sessionXML)
    {
      if (string.IsNullOrWhiteSpace(sessionXML))
      {
        return Enumerable.Empty<Session>();
      }

      XDocument doc = XDocument.Parse(sessionXML);
      // When there is no SessionItems wrapper, the root is used instead, so SessionItem elements
      // placed directly under the root are also read.
      var items = doc.Root.Element("SessionItems") ?? doc.Root;
      return items.Elements("SessionItem").Select(Session.FromXML);
    }

    #endregion Private Methods

    #region Overrides

    /// <summary>
    /// Do not make this method async, the order of invoking OnRemoveFromProject
    /// and OnHydrate is not the same, which leads to duplicated project items
    /// </summary>
    public override void OnRemoveFromProject()
    {
      // Synchronous so that children are cleared before any rehydration runs, and so the module
      // stops referencing this item.
      ClearChildren();
      FrameworkApplication.State.Deactivate(
        "esri_datareviewer_addReviewerWorkspaceSettingState");
      DataReviewerModule.ResultsProjectItem = null;
    }
    #endregion Overrides

    #region IProjectItemImage

    /// <summary>
    /// Each image is looked up in the application resources once and then cached. A missing
    /// resource gives null.
    /// </summary>
    ImageSource IProjectItemImage.LargeImage =>
      _imageLarge ??= Application.Current.Resources[
          "DataReviewerConnection32"] as ImageSource;

    Task<ImageSource> IProjectItemImage.SmallImage
      => Task.FromResult(_imageSmall ??= Application.Current.Resources["DataReviewerConnection16"] as ImageSource);

    #endregion

    #region IProjectItemWithData

    /// <summary>
    /// Called when the item's data changes in the project. It reconciles the children and the
    /// default with newData.
    /// </summary>
    async void IProjectItemWithData.OnDataChanged(string newData)
    {
      // Early out if there's no change to the data
      if (SessionsXML == newData)
      {
        return;
      }

      // Old values come from the children when loaded, otherwise from the current XML.
      var oldSessions = SessionItems.ToList();
      var oldDefaultSession = DefaultSession;
      var newSessions = GetSessionsFromXML(newData).ToList();
      var newDefaultSession = GetDefaultSession(newData);

      // check for change and early out if the list of sessions is the same
      if (oldSessions.Count == newSessions.Count &&
          !oldSessions.Except(newSessions).Any())
      {
        // Equal counts with nothing old missing from new means the same set, for example {1,2}
        // versus {2,1}. In that case only a change of default needs further work.
        if (oldDefaultSession == null && newDefaultSession == null)
        {
          return; // no change
        }

        if (oldDefaultSession != null && newDefaultSession != null &&
            oldDefaultSession.Value.Equals(newDefaultSession.Value))
        {
          return; // no change
        }
      }

      // if the session is changed - close the reviewer results pane to avoid
      // reading the wrong reviewer table
      if (DataReviewerModule.CurrentSession != null &&
          !newSessions.Contains(DataReviewerModule.CurrentSession.Value))
        DataReviewerModule.ClearResultsPane();

      // clear prior default from UI
      if (oldDefaultSession != null &&
          (newDefaultSession == null || !oldDefaultSession.Value.Equals(newDefaultSession.Value)))
      {
        (DefaultSessionItem as IProjectItemEdit)?.SetDefault(false);
      }

      // removed sessions
      var addedItems = newSessions.Except(oldSessions).ToList();
      // The sets differ. For example, old {1,2} and new {2,3} give added {3} and deleted {1}.
      var deletedSessions = oldSessions.Except(newSessions).ToList();
      // Child items are adjusted only when loaded; otherwise assigning the XML below is enough,
      // because views are parsed from it.
      if (_blnChildrenLoaded && deletedSessions.Count > 0)
      {
        foreach (var child in InternalGetChildren())
        {
          if (deletedSessions.Contains(child.Session))
          {
            ((IItemInternal)this).RemoveChild(child, false);

            // remove any UI associated with the child
            // This needs to be called after the child item has been removed
            child.OnRemovedFromProject();
          }
        }

      }

      // added sessions
      if (_blnChildrenLoaded && addedItems.Count > 0)
      {
        // As in Fetch, a failed existence check leaves this empty, so every added session becomes
        // an invalid item.
        int[] validSessionIDs = Array.Empty<int>();
        try
        {
          using (var progSource = new ProgressorSource())
          {
            var validSessions = await DataReviewerModule.ReviewerWorkspaceManager
              .GetSessionsAsync(Path,
                addedItems.Select(x => x.ID).ToList(), progSource.Progressor);
            validSessionIDs = new int[validSessions.Count];
            for (int i = 0; i < validSessionIDs.Length; i++)
            {
              validSessionIDs[i] = validSessions[i].ID;
            }
          }        
        }
        catch
        {
          // swallow exceptions
        }

        foreach (var session in addedItems)
        {
          InternalAddSessionOnLoad(session, !validSessionIDs.Contains(session.ID));
        }
      }

      // Stored after the children are updated. The DefaultSession assignment below may rebuild the
      // XML from the children.
      SessionsXML = newData;

      if (newDefaultSession != null)
      {
        // set new default
        if (oldDefaultSession == null || !newDefaultSession.Value.Equals(oldDefaultSession.Value))
        {
          // Flags the matching child only when children exist; otherwise only the stored default
          // changes.
          if (_blnChildrenLoaded)
          {
            ((IProjectItemEdit)InternalGetChildren().FirstOrDefault(x =>
              x.Session.Equals(newDefaultSession.Value)))?.SetDefault(true);
          }

          DefaultSession = newDefaultSession;
        }
      }
      else
      {
        // Assigning null publishes the change event even when the default was already null.
        DefaultSession = null;
      }

      // Any change that reaches this point marks the project dirty.
      Project.Current.SetDirty(true);
    }

    #endregion
  }
}
