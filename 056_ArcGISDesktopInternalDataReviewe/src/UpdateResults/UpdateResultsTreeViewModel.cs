using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
	class UpdateResultsTreeViewModel : ViewModelBase, IMultiSelectTreeViewModel
	{
		private bool _showSelection = false;
		private ObservableCollection<LifeCycleStatusGroupsViewModel> _reviewerResultsTree;

		internal UpdateResultsTreeViewModel(bool selectionOnly = false)
		{
			SelectionOnly = selectionOnly;			
			ItemSelection = new TreeViewSelection();

			// Set true first so the setter's change branch runs. A following false then clears the
			// selection and makes it read-only. Assigning false alone would equal the initial
			// field value and skip that branch.
			ShowSelection = true;
			
			if (selectionOnly)
			{
				ShowSelection = false;
			}
		}

		~UpdateResultsTreeViewModel()
		{
			Dispose();
		}

		#region IMultiSelectTreeViewModel Members

		/// <summary>
		/// Only suppresses finalization; nothing else is released here.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Answers whether the tree is class or item selection only
		/// </summary>
		public bool SelectionOnly { get; private set; }

		/// <summary>
		/// Gets or sets the list of items the selection tree
		/// </summary>
		public TreeViewSelection ItemSelection { get; private set; }

		/// <summary>
		/// Gets or sets whether the selection tree is visible
		/// </summary>
		public bool ShowSelection
		{
			get
			{
				return _showSelection;
			}
			set
			{
				if (SetProperty(ref _showSelection, value, () => ShowSelection))
				{
					if (ShowSelection == false)
					{
						ItemSelection.ClearSelection();

						// disable selecting and focus changes when selection is hidden
						ItemSelection.ReadOnly = true; 
						ItemSelection.HasFocus = false;

					}
					else
					{
						// enable only selection; don't set focus(HasFocus)
						ItemSelection.ReadOnly = false;
						ItemSelection.HasFocus = false;
					}
				}
			}
		}
		private bool _displayNoContentMessage = true;
		public bool DisplayNoContentMessage
		{
			get
			{
				return _displayNoContentMessage;
			}
			set
			{
				SetProperty(ref _displayNoContentMessage, value, () => DisplayNoContentMessage);
			}
		}
	

		/// <summary>
		/// Answers if the item is compatible with the current selection (if any)
		/// </summary>
		/// <param name="item">an item</param>
		/// <returns>true if item exactly same class or was no selection</returns>
		internal bool IsCompatibleWithSelection(ReviewerResultsTreeViewItemViewModel item)
		{
			// Only the first selected item is compared. A null item or an empty selection counts
			// as compatible.
			var selectedItem = ItemSelection.SelectedItems.FirstOrDefault() as ReviewerResultsTreeViewItemViewModel;
			if (item == null || selectedItem == null)
				return true;

			// Group name and runtime type must both match.
			return ((selectedItem.GroupName == item.GroupName) && (selectedItem.GetType() == item.GetType()));
		}

		#endregion

		public ObservableCollection<LifeCycleStatusGroupsViewModel> ReviewerResultsTree
		{
			get
			{
				return _reviewerResultsTree;
			}
			set
			{
				SetProperty(ref _reviewerResultsTree, value, () => ReviewerResultsTree);
			}
		}

		/// <summary>
		/// The selection is always cleared first. A null list shows the no-content message and
		/// publishes an empty tree.
		/// </summary>
		internal Task LoadTree(SelectedItems<IListItem> listSelectedItems)
		{
			ItemSelection.ClearSelection();

			if (listSelectedItems != null)
			{
				// An empty list still runs the grouping below, and every group stays empty.
				if (listSelectedItems.Count == 0)
				{
					DisplayNoContentMessage = true;
				}
				else 
				{
					DisplayNoContentMessage = false;
				}
				
				//Group the result items based on life cycle status:
				CollectionViewSource view = new CollectionViewSource();
				view.Source = listSelectedItems;

				StatusTooltipConverter sConv = new StatusTooltipConverter();
				// Group names come through StatusTooltipConverter and are compared with the
				// PagedDataGridViewRes status strings below.
				view.GroupDescriptions.Add(new PropertyGroupDescription("LIFECYCLESTATUS", sConv));

				ReadOnlyObservableCollection<object> collviewGroup = view.View.Groups;

				return QueuedTask.Run(() =>
				{
					ObservableCollection<LifeCycleStatusGroupsViewModel> statusGroups = new ObservableCollection<LifeCycleStatusGroupsViewModel>();
					LifeCycleStatusGroupsViewModel errorCorrGroup = new LifeCycleStatusGroupsViewModel(this, UpdateResultsRes.TreeGroupReview);
					LifeCycleStatusGroupsViewModel correctedGroup = new LifeCycleStatusGroupsViewModel(this, UpdateResultsRes.TreeGroupCorrected);
					LifeCycleStatusGroupsViewModel verifiedGroup = new LifeCycleStatusGroupsViewModel(this, UpdateResultsRes.TreeGroupVerfied);

					errorCorrGroup.Children.Clear();
					correctedGroup.Children.Clear();
					verifiedGroup.Children.Clear();

					foreach (var group in collviewGroup)
					{
						var collectioViewGroup = group as CollectionViewGroup;

						for (int i = 0; i < collectioViewGroup.Items.Count; i++)
						{
							IListItem row = (collectioViewGroup.Items[i] as IListItem);

							bool belongsToVerified = false;									
							int rcode = row.GetValue<int>("REVIEWERCODE");
							int life = row.GetValue<int>("LIFECYCLESTATUS");

							// Rows with REVIEWERCODE 750 to 753 and LIFECYCLESTATUS 1, 11 or 12
							// are flagged for the verified group, even when their status group is
							// error or unknown.
							if (rcode == 750 ||
								rcode == 751 ||
								rcode == 752 ||
								rcode == 753)
								{
									switch (life)
									{
										case 1:
										case 11:
										case 12:
										{
											belongsToVerified = true;
											break;
										}
									}
								}

							ReviewerResultViewModel rResult = null;

							// Error and unknown rows go to review unless flagged. Flagged rows
							// fall through to the verified branch below.
							if (collectioViewGroup.Name.ToString() == PagedDataGridViewRes.ErrorStatus ||
								collectioViewGroup.Name.ToString() == PagedDataGridViewRes.UnknownStatus)
								{
									//Need to specially handle suppressed items because
									//a suppressed item can have a lifecycle status of "Open"
									//which may group it with corrected.  We need suppressed
									//items to group into the same lifecycle status group as the
									//errors from which they were generated
									if (!belongsToVerified)
									{
										rResult = new ReviewerResultViewModel(errorCorrGroup, row, false);
										errorCorrGroup.Children.Add(rResult);
										rResult.GroupName = UpdateResultsRes.TreeGroupReview;
										continue;
									}
								}

							// A row whose group name matches none of these statuses, and is not
							// flagged, gets no tree node.
							if (collectioViewGroup.Name.ToString() == PagedDataGridViewRes.CorrectedStatus)
							{
								rResult = new ReviewerResultViewModel(correctedGroup, row, false);
								correctedGroup.Children.Add(rResult);
								rResult.GroupName = UpdateResultsRes.TreeGroupCorrected;
							}
							else if (collectioViewGroup.Name.ToString() == PagedDataGridViewRes.VerifiedStatus ||
									collectioViewGroup.Name.ToString() == PagedDataGridViewRes.ExceptionStatus ||
									belongsToVerified)
							{
								rResult = new ReviewerResultViewModel(verifiedGroup, row, false);
								verifiedGroup.Children.Add(rResult);
								rResult.GroupName = UpdateResultsRes.TreeGroupVerfied;
							}
						}    // foreach item
            
					}  //foreach group

					// Groups are added only when they have children, always in the order review,
					// corrected, verified. ReloadTree's insert indexes rely on this order.
					if (errorCorrGroup.Children.Count > 0)
					{
						errorCorrGroup.IsExpanded = true;
						statusGroups.Add(errorCorrGroup);
					}

					if (correctedGroup.Children.Count > 0)
					{
						correctedGroup.IsExpanded = true;
						statusGroups.Add(correctedGroup);
					}

					if (verifiedGroup.Children.Count > 0)
					{
						verifiedGroup.IsExpanded = true;
						statusGroups.Add(verifiedGroup);
					}

					// select 1 item
					if (statusGroups.Count > 0)
						if (statusGroups[0].Children.Count > 0)
							if (statusGroups[0].Children[0] is ReviewerResultsTreeViewItemViewModel)
								ItemSelection.SelectItem((statusGroups[0].Children[0] as ReviewerResultsTreeViewItemViewModel), true);

					// The whole collection is replaced in one step after the first item is
					// selected.
					ReviewerResultsTree = statusGroups;
				});
			}

			DisplayNoContentMessage = true;
			return QueuedTask.Run(() => { ReviewerResultsTree = new ObservableCollection<LifeCycleStatusGroupsViewModel>(); });
		}

		/// <summary>
		/// Moves the listed results into the group matching their new status. Returns -1 for a null
		/// list or when the first entry is not a ReviewerResultViewModel. Returns the old group's
		/// index unchanged when the status group is unchanged. Otherwise it returns the old group's
		/// index after any insertions.
		/// </summary>
		internal int ReloadTree(List<TreeViewItemViewModel> resultsToUpdate)
		{
			if (resultsToUpdate == null)
				return -1;

			string oldGroupName = "";			//group where the selected item will be moved
			string strTargetGroupName = "";

			//locate the tree item to update
			ReviewerResultViewModel revResult = resultsToUpdate.FirstOrDefault() as ReviewerResultViewModel;
			
			if (revResult == null)
				return -1;

			//locate the matching group of the selected item
			int oldGroup = -1;
			// Finds the index of the first root group holding a child with the same OID as the
			// first result, or -1 when none does.
			oldGroup = ReviewerResultsTree.Select(i => i.Children.Where(j => (j as ReviewerResultViewModel).OID == revResult.OID && i.Children.Count > 0).FirstOrDefault()).ToList().FindIndex(k => k != null);

			LifeCycleStatusGroupsViewModel existingGroup = null;
			if (oldGroup > -1 && oldGroup < 5)
			{
				existingGroup = ReviewerResultsTree[oldGroup];
				oldGroupName = existingGroup.GroupName;
			}

			ObservableCollection<LifeCycleStatusGroupsViewModel> newgroups = new ObservableCollection<LifeCycleStatusGroupsViewModel>();
			List<ReviewerResultViewModel> itemsToUpdate = new List<ReviewerResultViewModel>();

			foreach (var item in resultsToUpdate)
			{
				ReviewerResultViewModel updatedResult = item as ReviewerResultViewModel;

				if (updatedResult != null)
				{
					//check if the group exists
					LifeCycleStatusGroupsViewModel targetGroup;

					targetGroup = ReviewerResultsTree.Where(i => i.GroupName == updatedResult.StatusName).FirstOrDefault();

					// new group needs to be added
                    targetGroup = new LifeCycleStatusGroupsViewModel(this, updatedResult.StatusName);
                    targetGroup.Children.Clear();

                    // Results sharing a status produce one new group, not one per result.
                    var sameGroup = newgroups.FirstOrDefault(i => i.GroupName == targetGroup.GroupName);
                    if (sameGroup == null)
						newgroups.Add(targetGroup);

					//remove the child
					strTargetGroupName = updatedResult.StatusName;

					//no need to move the child if the parent group is not changing
					if (oldGroupName.ToUpper() == strTargetGroupName.ToUpper())
						continue;

					// GroupName is rewritten from Status here. The insert step below places a
					// child in a new group only when its GroupName equals that group's name.
					itemsToUpdate.Add(UpdateGroupName(updatedResult));

				}   // if
			}    // for each


			// Children leave the old group before being added to their target, so no child sits in
			// two groups.
			if (existingGroup != null)
			{
				foreach (var child in itemsToUpdate)
				{
					existingGroup.Children.Remove(child);
				}
			}

			// Add new groups if needed (e.g. existing was verified and now group is error)
			foreach (var grp in newgroups)
			{
				strTargetGroupName = grp.GroupName;

				LifeCycleStatusGroupsViewModel oldgroup = ReviewerResultsTree.Where(i => i.GroupName == strTargetGroupName).FirstOrDefault();

				//no need to move the child if the parent group is not changing
				if (oldGroupName.ToUpper() == strTargetGroupName.ToUpper() || oldgroup != null)
				{
					// When the target group already exists, moved items whose GroupName matches it
					// are appended to it.
					foreach (var child in itemsToUpdate)
					{
						if (oldgroup != null && child.GroupName == oldgroup.GroupName)
							oldgroup.Children.Add(child);
					}

					continue;
				}


				//Otherwise we need to add the new group

				//Build the new tree maintaining proper sort order of root node groups
				List<string> rootnodekeys = ReviewerResultsTree.Select(i => i.GroupName).ToList();

				// The insert index keeps the root order review, corrected, verified. With only
				// verified present, corrected goes to 0. With review and verified present,
				// corrected goes to 1.
				int index = -1;

				if (strTargetGroupName == UpdateResultsRes.TreeGroupReview)
				{
					index = 0;
				}
				else if (strTargetGroupName == UpdateResultsRes.TreeGroupCorrected)
				{
					if (rootnodekeys.Contains(UpdateResultsRes.TreeGroupReview))
						index = 1;
					else
						index = 0;
				}
				else if (strTargetGroupName == UpdateResultsRes.TreeGroupVerfied)
				{
					if (rootnodekeys.Contains(UpdateResultsRes.TreeGroupReview) && rootnodekeys.Contains(UpdateResultsRes.TreeGroupCorrected))
						index = 2;
					else if (rootnodekeys.Contains(UpdateResultsRes.TreeGroupReview) ||
						rootnodekeys.Contains(UpdateResultsRes.TreeGroupCorrected))
						index = 1;
					else
						index = 0;
				}                           
        
				ReviewerResultsTree.Insert(index, grp);
				ReviewerResultsTree[index].IsExpanded = true;

				foreach (var child in itemsToUpdate)
					if (child.GroupName == grp.GroupName)
						grp.Children.Add(child);

			}  // for each

			// Groups inserted before the old group shift its position, so the index is looked up
			// again here. It is -1 when no old group was found.
			int newSelection = -1;

			if(existingGroup != null)
				newSelection = ReviewerResultsTree.IndexOf(existingGroup);
			
			return newSelection;
		}

		/// <summary>
		/// Puts the result in the tree group of its lifecycle status (its StatusName). The same
		/// instance is returned.
		/// </summary>
		private ReviewerResultViewModel UpdateGroupName(ReviewerResultViewModel item)
		{
			item.GroupName = item.StatusName;

			return item;
		}
	}   // class

}   // namespace
