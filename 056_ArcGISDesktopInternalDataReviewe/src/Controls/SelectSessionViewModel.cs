/*
 * Supplies the sessions a user can pick. OnLoad finds the review results item in the current
 * project's reviewer resources, fetches that item's sessions from the reviewer workspace, and
 * keeps only those the item does not already list. Setting Sessions attaches the collection's
 * default view, which filters by the search text and sorts by ID. SearchText and Search refresh
 * that view so the filter runs again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows.Data;
using System.Linq;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  internal class SelectSessionViewModel : ViewModelBase
  {
    public SelectSessionViewModel() { }

    private ICollectionView _listSessionView;

    private IList<Session> _listSessions;
    public IList<Session> Sessions
    {
      get { return _listSessions; }
      internal set
      {
        if (value != null)
        {
          // GetDefaultView returns the one shared default view for this collection, so the filter
          // and sort set here apply wherever that default view is used.
          _listSessionView = CollectionViewSource.GetDefaultView(value);
          // DeferRefresh holds back the refresh until the block ends, so the filter and sort are
          // applied in a single pass.
          using (_listSessionView.DeferRefresh())
          {
            _listSessionView.Filter = session => IncludeSession(session);

            _listSessionView.SortDescriptions.Clear();
            _listSessionView.SortDescriptions.Add(new SortDescription("ID", ListSortDirection.Ascending));
          }
        }
        // A null value clears the list but leaves _listSessionView pointing at the previous
        // collection's view.
        SetProperty(ref _listSessions, value, () => Sessions);
      }
    }

    private string _searchText = string.Empty;
    public string SearchText
    {
      get { return _searchText; }
      set
      {
        SetProperty(ref _searchText, value, () => SearchText);

        if (_listSessionView != null)
          _listSessionView.Refresh();
      }
    }

    /// <summary>
    /// Writes the field directly, so unlike the SearchText setter it raises no change notification
    /// and only refreshes the view.
    /// </summary>
    public void Search(string searchText)
    {
      _searchText = searchText;

      if (_listSessionView != null)
        _listSessionView.Refresh();
    }

    internal async Task OnLoad()
    {
      //Find the review results project item
      if (DataReviewerProjectItemContainerExtensions.GetReviewerResources(Project.Current) is DataReviewerResourcesContainer resourcesContainer)
      {
        foreach (var item in resourcesContainer)
        {
          // Only the item with the review results name is used. Other resource items are skipped.
          if (item is ReviewerResultsProjectItem dataReviewerItem && item.Name == Constants.ReviewResultsProjectItemName)
          {
            IList<Session> listAvailableSessions;
            using (ProgressorSource progSource = new ProgressorSource())
            {
              listAvailableSessions = await (DataReviewerModule.ReviewerWorkspaceManager.GetSessionsAsync(dataReviewerItem.DataPath, null, progSource.Progressor));
            }

            //Filter existing sessions listed in the Results project item
            IEnumerable<Session> listExistingSessions = dataReviewerItem.SessionItems;
            // Contains relies on Session equality to decide which sessions the item already holds.
            if (listExistingSessions != null)
              Sessions = new List<Session>(listAvailableSessions.Where(s => !listExistingSessions.Contains(s)));
            else
              Sessions = new List<Session>(listAvailableSessions);

            // Stops after the first matching item, so at most one item's sessions are loaded.
            break;
          }
        }
      }
    }

    private bool IncludeSession(object _session)
    {
      // An empty or null search text lets every session through.
      if (string.IsNullOrEmpty(_searchText))
        return true;

      if (!(_session is Session))
        return false;

      Session session = (Session)_session;

      // A session matches if the search text appears, ignoring case, in its ID or its Name. For
      // example, "12" matches ID 112 or the name "Run12".
      if (!((session.ID.ToString().IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) < 0) &&
          (session.Name.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) < 0)))
        return true;

      return false;
    }
  }
}
