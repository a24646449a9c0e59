/*
 * Runs the group connectivity sub-page. It shows the parent page's group connectivity sources
 * through a sorted and filtered view and keeps a group count that is written back to the schema
 * properties, resizes every source's group position flags and bounds an upper limit. UpdateStatus
 * checks the visible sources' flags, first for errors and then, if no error was set, for
 * connectivity warnings. InitializeSubPage must follow construction: it loads GroupCount from the
 * schema, resets edit status and selects the first source. In test mode no view or command is
 * built, so every view-dependent step is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal sealed class SourceSettingsGroupConnectivitySubPage : SourceSettingsSubPageOfItemCollectionBase<GroupConnectivityNetworkSourceViewModel>
  {
    #region Variables

    /// <summary>
    /// Opens the parent page's subtype usage dialog. It can run only while the collection may
    /// change and at least one visible source can use or is a subtype. It stays null in test mode.
    /// </summary>
    private readonly RelayCommand _manageGroupConnectivityNetworkSourcesSubtypeUsageCmd;

    /// <summary>
    /// Set by RefreshHasAnyItems and read by the command's can-execute check.
    /// </summary>
    private bool _hasAnyCanUseSubtypesItems;
    /// <summary>
    /// Highest group position in use, mirrored into
    /// NetworkDatasetSchemaProps.MaxUsedConnectivityGroupPos once the parent page is initialized.
    /// </summary>
    private int _groupCount;
    /// <summary>
    /// Limit derived by RefreshUpperBoundGroupCount from the group count, the edge source count and
    /// the system bounds.
    /// </summary>
    private int _upperBoundGroupCount;

    #endregion

    #region Constructor

    public SourceSettingsGroupConnectivitySubPage(SourceSettingsPropertyPage parentPage) :
      base(SourceSettingsItemType.GroupConnectivity, parentPage, SourceSettingsPropertyPageViewRes.GroupConnectivitySubPageHeaderWithAccessKey)
    {
      if (!FrameworkApplication.TestMode)
      {
        // The view wraps the parent's collection, so sorting and filtering here leave the
        // collection itself unchanged.
        this.ItemsView = new System.Windows.Data.CollectionViewSource { Source = parentPage.GroupConnectivitySources }.View;
        this.ItemsView.CurrentChanged += GroupConnectivitySources_ItemsView_CurrentChanged;
        this.InitializeItemsViewSortGroupFilterDescriptions();

        this._manageGroupConnectivityNetworkSourcesSubtypeUsageCmd = new RelayCommand(() =>
        {
          parentPage.ShowManageGroupConnectivityNetworkSourcesSubtypeUsageDialog();
        }, () =>
        {
          return CanChangeItemsCollection && HasAnyCanUseSubtypesItems;
        });
      }
      // Runs in test mode too; with no view, the current item counts as absent.
      NavigateItemRefresh();
    }
    #endregion

    #region SubPage Functions

    internal override void ResetSubPageSchemaEditStatus()
    {
      this.CanEditItems = false;
      this.CanChangeItemsCollection = false;

      // Items are editable only when schema updates are unrestricted. The collection may change
      // only when items are editable and no layer in an opened map uses the dataset.
      this.CanEditItems = this.NetworkDatasetSchemaProps.IsSchemaUpdateUnrestricted;
      this.CanChangeItemsCollection = this.CanEditItems && !this.NetworkDatasetSchemaProps.IsUsedByOpenedLayers;

      // Reset status message
      this.ShowMessageLabel = false;

      // Rebuilds the status message under the new permissions after the label was hidden.
      this.UpdateStatus();
    }

    internal override void InitializeSubPage()
    {
      base.InitializeSubPage();

      // Set GroupCount to MaxUsedConnectivityGroupPos
      this.GroupCount = this.NetworkDatasetSchemaProps.MaxUsedConnectivityGroupPos;

      // Runs after GroupCount is loaded, so UpdateStatus inspects flags sized to that count.
      this.ResetSubPageSchemaEditStatus();

      this.NavigateInitialize();
    }

    internal override void UninitializeSubPage()
    {
      if (!FrameworkApplication.TestMode)
      {
        this.ItemsView.CurrentChanged -= GroupConnectivitySources_ItemsView_CurrentChanged;
        // Both were created only outside test mode, hence the same guard.
        this._manageGroupConnectivityNetworkSourcesSubtypeUsageCmd.Disconnect();
      }
    }

    #endregion

    #region Properties and Public Members

    public ICommand ManageGroupConnectivityNetworkSourcesSubtypeUsageCmd { get { return this._manageGroupConnectivityNetworkSourcesSubtypeUsageCmd; } }

    public bool HasAnyCanUseSubtypesItems
    {
      get { return this._hasAnyCanUseSubtypesItems; }
      set { this.SetProperty(ref this._hasAnyCanUseSubtypesItems, value); }
    }

    public int GroupCount
    {
      get { return this._groupCount; }
      set
      {
        // The value is validated before comparison, so an out-of-range request is stored as its
        // validated form.
        value = GroupConnectivityNetworkSource.ValidateGroupPos(value);
        // Side effects run only when the stored value actually changed and the parent page is
        // initialized. Earlier sets only store the number.
        if (this.SetProperty(ref this._groupCount, value) && this.ParentPage.IsInitialized)
        {
          this.NetworkDatasetSchemaProps.MaxUsedConnectivityGroupPos = value;
          // SourceCollection is the unfiltered collection, so sources hidden by the filter are
          // resized too.
          foreach (GroupConnectivityNetworkSourceViewModel gcs in this.ItemsView.SourceCollection)
            gcs.GroupPosFlags.ResizeValues(value);
          this.RefreshUpperBoundGroupCount();
        }
      }
    }

    public int UpperBoundGroupCount
    {
      get { return this._upperBoundGroupCount; }
      set
      {
        // Validated the same way as GroupCount so both share one range.
        value = GroupConnectivityNetworkSource.ValidateGroupPos(value);
        this.SetProperty(ref this._upperBoundGroupCount, value);
      }
    }

    #endregion

    #region Private Functions

    internal override void RefreshHasAnyItems()
    {
      base.RefreshHasAnyItems();
      // Counted through ItemsView with a predicate that accepts sources that can use subtypes or
      // are subtypes.
      this.HasAnyCanUseSubtypesItems = this.GetMatchingItemCount(gcs => gcs.CanUseSubtypes || gcs.IsSubtype) > 0;
      this.RefreshUpperBoundGroupCount();
    }

    private void RefreshUpperBoundGroupCount()
    {
      // Refresh reapplies the filter and sort so the edge count below sees current item state.
      this.ItemsView?.Refresh();

      // If GroupCount is 0, try to initialize it to MaxUsedConnectivityGroupPos first
      if (this.GroupCount == 0)
        this.GroupCount = this.NetworkDatasetSchemaProps.MaxUsedConnectivityGroupPos;

      // Worked example: with GroupCount 2 and five edge sources, the bound is first the larger of
      // 2 and GroupPosSystemLowerBound, then at least 5, then capped at GroupPosSystemUpperBound.
      int edgeSourceCount = this.ItemsView.ConvertAll<GroupConnectivityNetworkSourceViewModel>().Count(gcs => gcs.NetworkElementType == esriNetworkElementType.esriNETEdge);
      int upperBound = Math.Max(this.GroupCount, GroupConnectivityNetworkSource.GroupPosSystemLowerBound);
      upperBound = Math.Max(upperBound, edgeSourceCount);
      upperBound = Math.Min(upperBound, GroupConnectivityNetworkSource.GroupPosSystemUpperBound);
      this.UpperBoundGroupCount = upperBound;
    }

    /// <summary>
    /// Selects the given item, or the first one when none is given, then refreshes the current-item
    /// flags. An exception discards the rest, skipping that refresh.
    /// </summary>
    internal void NavigateInitialize(NetworkSourceViewModel navigateItem = null)
    {
      try
      {
        if (!FrameworkApplication.TestMode)
        {
          if (navigateItem == null)
            this.ItemsView?.MoveCurrentToFirst();
          else
            this.ItemsView.SafeMoveCurrentTo(navigateItem);
          this.NavigateItemRefresh();
        }
      }
      catch { }
    }

    /// <summary>
    /// Keeps HasCurrentItem and CurrentItemHasDependencies in step with the view's selection.
    /// </summary>
    private void GroupConnectivitySources_ItemsView_CurrentChanged(object sender, EventArgs eargs)
    {
      this.NavigateItemRefresh();
    }

    #endregion

    #region Overrides

    internal override void UpdateStatus()
    {
      base.UpdateStatus();

      if (!FrameworkApplication.TestMode && (this.ItemsView != null))
      {
        string listDelimiter = StringUtility.DefaultListDelimiter(true, true);

        // Error checks run only when no message is set or the current type is numerically above
        // Error.
        if (string.IsNullOrWhiteSpace(this.MessageLabel) || (int)this.MessageType > (int)ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error)
        {
          bool invalidJunctionGroup = false;
          bool invalidEdgeGroup = false;
          foreach (object o in this.ItemsView)
          {
            if (o is GroupConnectivityNetworkSourceViewModel gcs)
            {
              // An edge source must have exactly one group flag set. Once one fails, later edge
              // sources are not checked.
              if ((gcs.NetworkElementType == esriNetworkElementType.esriNETEdge) && !invalidJunctionGroup)
              {
                int sum = gcs.GroupPosFlags.Count(f => f.Value);
                if (sum != 1)
                  invalidJunctionGroup = true;
              }
              else if ((gcs.NetworkElementType == esriNetworkElementType.esriNETJunction) && !invalidEdgeGroup)
              {
                // A junction source with no group flag set fails this check.
                bool allFalse = gcs.GroupPosFlags.All(f => !f.Value);
                if (allFalse)
                  invalidEdgeGroup = true;
              }
            }
          }

          // The junction error is reported ahead of the edge error when both apply.
          if (invalidEdgeGroup)
          {
            this.MessageLabel = Catalog.PropertyPages.NetworkDataset.Res.SourceSettingsPropertyPageViewRes.GroupConnectivity_Error_JunctionSourceNotInAnyGroups;
            this.MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error;
          }
          else if (invalidJunctionGroup)
          {
            this.MessageLabel = Catalog.PropertyPages.NetworkDataset.Res.SourceSettingsPropertyPageViewRes.GroupConnectivity_Error_EdgeSourceNotInExactlyOneGroup;
            this.MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error;
          }
        }

        // Warning checks run only when no message is set or the current type is numerically above
        // Warning, so an error set above is kept.
        if (string.IsNullOrWhiteSpace(this.MessageLabel) || (int)this.MessageType > (int)ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning)
        {
          // DisjointSets stuff

          List<HashSet<int>> disjointSets = new List<HashSet<int>>();

          // Union of the groups used by any junction source, compared against the groups used by
          // edge sources.
          var groupsHavingJunction = new HashSet<int>();
          var groupsHavingEdges = new HashSet<int>();

          // Initialize a set for each element, which contains a position flag
          foreach (object o in this.ItemsView)
          {
            if (o is GroupConnectivityNetworkSourceViewModel gcs)
            {
              // Positions of the flags that are set for this source become its group set.
              HashSet<int> groups = new HashSet<int>(ViewModelOfBoolValue.ViewModelsToPosArray(gcs.GroupPosFlags.ToArray()));
              if (gcs.NetworkElementType == esriNetworkElementType.esriNETJunction)
                groupsHavingJunction.UnionWith(groups);
              else if (gcs.NetworkElementType == esriNetworkElementType.esriNETEdge)
                groupsHavingEdges.UnionWith(groups);

              // Create a new set for a source group
              var set = new HashSet<int>(groups);

              // Check if a new set has any intersection between a set containing position flags
              // of a source group with previously added sets
              // If there are intersections, add all sets to a new set of disjoint sets and remove them from disjointSets list
              for (int i = disjointSets.Count - 1; i >= 0; i--)
              {
                // Merges every earlier set that shares a group with this source. Example: sources
                // with {1,2}, {3} and {2,4} end as {3} and {1,2,4}, since the third overlaps the
                // first.
                if (groups.Intersect(disjointSets[i]).Any())
                {
                  set.UnionWith(disjointSets[i]);
                  disjointSets.RemoveAt(i);
                }
              }

              // If disjoint set is bigger than 0 (i.e. actually contains position flag), add set to disjointSets list
              if (set.Any())
                disjointSets.Add(set);
            }
          }

          {
            // Groups used by junction sources but by no edge source. Example: junctions in {1,3,5}
            // and edges in {1} give groups 3 and 5, sorted and joined by the list delimiter.
            var exceptGroupsHavingEdges = groupsHavingJunction.Except(groupsHavingEdges);
            if (exceptGroupsHavingEdges.Any())
            {
              var orderedExceptGroupsHavingEdges = exceptGroupsHavingEdges.ToList();
              orderedExceptGroupsHavingEdges.Sort();
              var groupsString = string.Join(listDelimiter, orderedExceptGroupsHavingEdges);
              this.MessageLabel = string.Format(Catalog.PropertyPages.NetworkDataset.Res.SourceSettingsPropertyPageViewRes.GroupConnectivity_Warning_GroupsHavingJunctionButNoEdgeFormat1Arg, groupsString);
              this.MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning;
            }
            else if (disjointSets.Count == 0)
            {
              this.MessageLabel = Catalog.PropertyPages.NetworkDataset.Res.SourceSettingsPropertyPageViewRes.GroupConnectivity_Warning_NoJunctionOrEdgeSourceInAnyGroup;
              this.MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning;
            }
            else if (disjointSets.Count > 1)
            {
              // Sort the disjoint sets by their smallest position group
              // (so that the smallest element set is first, the biggest one is last)
              var sortedSets = disjointSets.OrderBy(a => a.Min());

              // String representation of a set is its sorted position groups in parentheses,
              // separated from each other with the list delimiter
              string[] setStrings = sortedSets.Select(a => a.OrderBy(b => b).ToArray()).Select(a => "(" + string.Join(listDelimiter, a) + ")").ToArray();

              // Represent the disjoint set data as a string, where
              // sets are ordered according to the smallest position group flag location and are separated from each other with a space
              // and each disjoint set (bracketed) contains its position flags sorted in ascending order, separated from each other with the list delimiter
              string setStringsConcatenated = string.Join(" ", setStrings);
              string message = string.Format(Catalog.PropertyPages.NetworkDataset.Res.SourceSettingsPropertyPageViewRes.GroupConnectivity_Warning_DisconnectedGroupsDetectedFormat1Arg, setStringsConcatenated);
              // The message is adorned for bidirectional punctuation before display.
              this.MessageLabel = StringUtility.AdornBidirectionalPunctuation(message);
              this.MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning;
            }
          }
        }
      }

      // Shown whenever any level of the status produced text.
      this.ShowMessageLabel = !string.IsNullOrWhiteSpace(this.MessageLabel);
    }

    internal override bool Item_Filter(object item)
    {
      if (!base.Item_Filter(item))
        return false;

      if (!(item is GroupConnectivityNetworkSourceViewModel itemViewModel))
        return false;

      // Sources that can use subtypes and currently use them are hidden from this list.
      if (itemViewModel.CanUseSubtypes && itemViewModel.UsesSubtypes)
        return false;

      return true;
    }

    internal override void InitializeItemsViewSortGroupFilterDescriptions()
    {
      if (FrameworkApplication.TestMode)
        return;

      // Always sort/group descriptions at the same time
      var orderedSortPropertyNames = GroupConnectivityNetworkSourceViewModel.OrderedSortPropertyNames;
      var orderedGroupPropertyNames = GroupConnectivityNetworkSourceViewModel.OrderedGroupPropertyNames;
      // Sorting and grouping are set up in one call, then the filter is attached together with its
      // property names.
      this.ItemsView.InitializeSortGroupDescriptions(orderedSortPropertyNames, orderedGroupPropertyNames, true);

      Predicate<object> filterPred = this.Item_Filter;
      string[] orderedFilterPropertyNames = GroupConnectivityNetworkSourceViewModel.OrderedFilterPropertyNames;
      this.ItemsView.InitializeFilterDescriptions(filterPred, orderedFilterPropertyNames);
    }
    #endregion
  }
}
