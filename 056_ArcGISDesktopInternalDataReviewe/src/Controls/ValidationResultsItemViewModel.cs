using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ValidationResultsContracts = ServiceContracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
	/// <summary>
	/// View model for the validation results drop-down. It receives execution and progress
	/// callbacks for rule runs and keeps one gallery item per run, newest first.
	/// </summary>
	internal class ValidationResultsItemViewModel
		: CustomControl,
		  ValidationResultsContracts.IRulesExecutionCallback,
		  ValidationResultsContracts.IRulesProgressCallback
	{
		private bool _isDropdownOpen = false;
		private ObservableCollection<ValidationResultGalleryItem> _itemCollection
			= new ObservableCollection<ValidationResultGalleryItem>();
		private ICollectionView _validationResultsView;
		private ValidationResultGalleryItem _selectedGalleryItem;
		private bool _isBusy;

		#region "Properties"

		public ObservableCollection<ValidationResultGalleryItem> ItemCollection
		{
			get { return _itemCollection; }
			set
			{
				_itemCollection = value;
				NotifyPropertyChanged("ItemCollection");
				// Drop the cached view so the next read of ValidationResultsView builds a view
				// over the new collection instead of the old one.
				_validationResultsView = null;
				NotifyPropertyChanged("ValidationResultsView");
			}
		}

		public ICollectionView ValidationResultsView
		{
			get
			{
				if (_validationResultsView == null)
				{
					// Built lazily and cached. A filter set on it in OnDropDownOpenedImpl stays in
					// force until ItemCollection is replaced.
					_validationResultsView = CollectionViewSource.GetDefaultView(_itemCollection);
				}
				return _validationResultsView;
			}
		}

		public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				_isBusy = value;
				NotifyPropertyChanged("IsBusy");
			}
		}

		public ValidationResultGalleryItem SelectedGalleryItem
		{
			get { return _selectedGalleryItem; }
			set
			{
				_selectedGalleryItem = value;
				NotifyPropertyChanged("SelectedGalleryItem");
			}
		}
		#endregion "Properties"

		#region "Initialize"

		public ValidationResultsItemViewModel()
		{
			// Registers this instance with the module, so later runs can reach this view model
			// through it.
			DataReviewerModule.CurrentModule.customControlViewModel = this;
			ReviewerRulesRunClickedEvent.Subscribe(AddValidationResultItem);

			ProjectClosedEvent.Subscribe(OnProjectClosed);
			MapRemovingInternalEvent.Subscribe(OnMapRemoved);
			ActiveMapViewChangedEvent.Subscribe(OnMapChanged);
			ProjectOpenedEvent.Subscribe(OnProjectOpened);

		}

		/// <summary>
		/// Unsubscribing from a finalizer only runs once the object is collected. Until then every
		/// subscription stays live.
		/// </summary>
		~ValidationResultsItemViewModel()
		{
			ReviewerRulesRunClickedEvent.Unsubscribe(AddValidationResultItem);
			ProjectClosedEvent.Unsubscribe(OnProjectClosed);
			MapRemovingInternalEvent.Unsubscribe(OnMapRemoved);
			ActiveMapViewChangedEvent.Unsubscribe(OnMapChanged);
			ProjectOpenedEvent.Unsubscribe(OnProjectOpened);
		}
		#endregion "Initialize"

		#region "Wire Up Events"

		/// <summary>
		/// When the project is opened, clear the item collection to start fresh
		/// </summary>
		/// <param name="obj"></param>
		private void OnProjectOpened(ProjectEventArgs obj)
		{
			// In test mode the collection is kept across project opens, so tests can inspect items
			// added earlier.
			if (!FrameworkApplication.TestMode)
				_itemCollection.Clear();
		}

		/// <summary>
		/// When a map is selected, display the warning icon if there are notifications (completed with results/completed with warnings/cancelled)
		/// </summary>
		/// <param name="obj"></param>
		private void OnMapChanged(ActiveMapViewChangedEventArgs obj)
		{
			if (obj == null)
				return;

			var incomingMap = obj.IncomingView?.Map;
			if (incomingMap != null)
			{
				// Counts only finished or cancelled runs for the incoming map that the user has
				// not yet seen in the open drop-down. CompletedWithWarnings and Error are not
				// included here.
				List<ValidationResultGalleryItem> allItemsWithNotifications = _itemCollection.Where(x =>
					x.SourceMap.URI == incomingMap.URI && 
					!x.IsNotificationDisplayed &&
					(x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.Completed ||
					x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.Cancelled ||
					x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.CompletedWithResults)).ToList();

				if (allItemsWithNotifications != null && allItemsWithNotifications.Count > 0)
				{
					// Display warning on the gallery items
					LargeImage = Application.Current.Resources["DataReviewerNotificationWarning32"] as System.Windows.Media.ImageSource;
					
				}
				else
					LargeImage = Application.Current.Resources["Geodatabase32"] as System.Windows.Media.ImageSource;

				// Every item for this map is listed. IsBusy stays true while any of them is not
				// started, queued or in progress.
				var inProgressItems = _itemCollection.Where(x => x.SourceMap.URI == incomingMap.URI).ToList();
				if (inProgressItems != null)
				{
					if (inProgressItems.Where(x => 
						x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.InProgress || 
						x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.NotStarted || 
						x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.Queued).Count() > 0)
					{
						IsBusy = true;
					}
					else
						IsBusy = false;
				}
			}
		}

		/// <summary>
		/// If the map is closed, cancel all executions for that map
		/// </summary>
		/// <param name="arg"></param>
		/// <returns></returns>
		private async Task OnMapRemoved(MapRemovingInternalEventArgs arg)
		{
			// Items are matched by the map's URI against the removed map's path. Each match is
			// cancelled one after another, awaiting each before the next.
			var validationResultGalleryItemList = _itemCollection.Where(x => x.SourceMap.URI == arg.MapPath).ToList();
			if (validationResultGalleryItemList != null && validationResultGalleryItemList.Count > 0)
			{
				foreach (var validationResultGalleryItem in validationResultGalleryItemList)
				{
					bool isCancelled = await ValidationResultGalleryItem.CancelExecution(validationResultGalleryItem);
				}
			}
			}
		
		/// <summary>
		/// Close all executions when the project is closed.  This is done separately from the OnMapRemoved() method event since the ItemCollection clears after this event
		/// </summary>
		/// <param name="obj"></param>
		private async void OnProjectClosed(ProjectEventArgs obj)
		{
			// The snapshot is taken with ToList so the count is not disturbed if the collection
			// changes. If _itemCollection is null the count is 0.
			int runningItemCount = _itemCollection?.ToList()
				.Where(x => x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.InProgress || 
				x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.NotStarted ||
				x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.Queued).ToList().Count ?? 0;
			if (runningItemCount > 0)
			{
				bool isCancelled = false;
				try
				{
					// One call cancels every execution at once, run on the QueuedTask thread.
					// Exceptions are swallowed so project close is not interrupted.
					isCancelled = await QueuedTask.Run(() => { return DataReviewerModule.CurrentModule.CancelAllExecutions(); });
				}
				catch (Exception ex)
				{
				}
			}
		}
		#endregion "Wire Up Events"

		#region "Gallery Item Utilities"
		private void AddValidationResultItem(ReviewerRulesRunTaskEventArgs obj)
		{
			// Inserting at index 0 keeps the newest run at the top of the list.
			ItemCollection.Insert(0, new ValidationResultGalleryItem(obj.ExecutionID, obj.ExecutionHandle, obj.SourceMap, obj.SessionID));
			// Refresh re-applies any filter set when the drop-down was opened, so the new item is
			// shown or hidden according to the current map.
			ValidationResultsView.Refresh();
		}

		/// <summary>
		/// Update the status message for the Rule execution gallery item
		/// Display yellow warning icon next to the Gallery item when there are unread notifications
		/// </summary>
		/// <param name="ruleExecutionInfo"></param>
		private void UpdateItemStatus(ValidationResultsContracts.RuleExecutionInfo ruleExecutionInfo)
		{
			// Searches a snapshot, so a callback that arrives while the collection changes does
			// not enumerate the live collection.
			var itemCollectionSnapshot = _itemCollection.Cast<ValidationResultGalleryItem>().ToList();
			var item = itemCollectionSnapshot.FirstOrDefault(x => x.GalleryItemId == ruleExecutionInfo.ExecutionID);
			
			var map = ReviewerRulesUtilities.GetCurrentActiveMap();
			
			if (item != null)
			{
				// The status from the callback overwrites any local status, including Cancelling.
				item.ItemStatus = ruleExecutionInfo.Status;
				if (!_isDropdownOpen)
				{
					if (item.SourceMap.URI == map?.URI)
					{
						// Display warning icon if the dropdown is not open and the notification is for the active map
						LargeImage = Application.Current.Resources["DataReviewerNotificationWarning32"] as System.Windows.Media.ImageSource;
					}
				}
				// Check if the validation run was cancelled
				if (ruleExecutionInfo.Cancelled)
				{
					// A cancelled run shows a different message depending on whether any results
					// were found before cancelling. For example, 3 results gives the cancelled
					// tooltip followed by "3" and the results label.
					if (ruleExecutionInfo.TotalResultsCount == 0)
						item.TotalResults = LocalResources.ReviewerRulesRes.CancelledStatusNoResultsTooltip;
					else
						item.TotalResults = LocalResources.ReviewerRulesRes.CancelledStatusTooltip + ruleExecutionInfo.TotalResultsCount.ToString() + " " + LocalResources.ReviewerRulesRes.ErrorResults;
				}
				else if (ruleExecutionInfo.Status == ValidationResultsContracts.validationResultItemStatus.CompletedWithResults)
				{
					item.TotalResults = LocalResources.ReviewerRulesRes.CompletedWithResultsStatus + ruleExecutionInfo.TotalResultsCount.ToString() + " " + LocalResources.ReviewerRulesRes.ErrorResults;
				}
				else if (ruleExecutionInfo.Status == ValidationResultsContracts.validationResultItemStatus.CompletedWithWarnings)
				{
					if (ruleExecutionInfo.TotalResultsCount > 0)
					{
						item.TotalResults = LocalResources.ReviewerRulesRes.CompletedWithWarningsStatus + ruleExecutionInfo.TotalResultsCount.ToString() + " " + LocalResources.ReviewerRulesRes.ErrorResults;
					}
					else
					{
						item.TotalResults = LocalResources.ReviewerRulesRes.ValidationError;
					}
				}
				else if (ruleExecutionInfo.Status == ValidationResultsContracts.validationResultItemStatus.Error)
				{
					if (ruleExecutionInfo.TotalResultsCount > 0)
					{
						item.TotalResults = LocalResources.ReviewerRulesRes.ErrorAndWarnings + System.Environment.NewLine + ruleExecutionInfo.TotalResultsCount.ToString() + " " + LocalResources.ReviewerRulesRes.ErrorResults;
					}
					else
					{
						item.TotalResults = LocalResources.ReviewerRulesRes.ValidationError;
					}
				}
				else
				{
					item.TotalResults = LocalResources.ReviewerRulesRes.CompletedStatus;
				}

				// No notification is raised in test mode.
				if (!FrameworkApplication.TestMode)
				{
					// Display completed notification
					ValidationResultNotification notification = new ValidationResultNotification(item.SourceMap, ruleExecutionInfo);
					FrameworkApplication.AddNotification(notification);
				}

				// Reset the galleryitemhandle to clear the native handle
				item.GalleryItemHandle = IntPtr.Zero;
			}
			// Update the map gallery items to display yellow warning icon
			if (map != null)
			{
				// IsBusy reflects the active map, not the map of the item that was just updated.
				var inProgressItems = _itemCollection.Where(x => x.SourceMap.URI == map.URI).ToList();
				if (inProgressItems != null)
				{
					if (inProgressItems.Where(x => 
						x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.InProgress ||
						x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.NotStarted || 
						x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.Queued).Count() > 0)
					{
						IsBusy = true;
					}
					else
						IsBusy = false;
				}
			}
		}

		protected override void OnDropDownOpened()
		{
			OnDropDownOpenedImpl();
			}

		protected override void OnDropDownClosed() 
		{
			OnDropDownClosedImpl();
		}

		/// <summary>
		/// Logic for the dropdown opened event is moved to an OnDropDownOpenedImpl() method for unit testing purposes
		/// Filter the items to show only for the current map and remove the highlight
		/// </summary>
		internal void OnDropDownOpenedImpl()
		{
			// When the drop down is opened, filter the items to show only for this map and remove highlights
			var currentMap = ReviewerRulesUtilities.GetCurrentActiveMap();

			// Refresh the view on selected map
			ValidationResultsView.Filter = item =>
			{
				var runRuleItem = item as ValidationResultGalleryItem;
				// currentMap is captured once, when the drop-down opens. If no map is active,
				// no item matches.
				return (runRuleItem.SourceMap.URI == currentMap?.URI);
			};

			// Remove the warning from the button
			LargeImage = Application.Current.Resources["Geodatabase32"] as System.Windows.Media.ImageSource;

			// Remove highlight from the gallery items once the drop down is opened
			var openedItems = _itemCollection.Where(x => x.SourceMap.URI == currentMap?.URI && 
				(x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.Completed ||
				x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.CompletedWithResults ||
				x.ItemStatus == ValidationResultsContracts.validationResultItemStatus.Cancelled)).ToList();

			// Items are marked as seen so OnMapChanged stops showing the warning icon for them.
			if (openedItems != null)
				openedItems.ForEach(x => x.IsNotificationDisplayed = true);

			// While this flag is true, UpdateItemStatus leaves the button icon unchanged.
			_isDropdownOpen = true;
		}

		/// <summary>
		/// Moved the code to a method for unit testing purposes
		/// </summary>
		internal void OnDropDownClosedImpl()
		{
			_isDropdownOpen = false;
		}


		#endregion "Gallery Item Utilities"

		#region "Implement Interface ValidationResultsContracts.IRulesExecutionCallback"
		
		public void OnExecutionStarted(ValidationResultsContracts.RuleExecutionInfo ruleExecutionInfo) => UpdateItemStatus(ruleExecutionInfo);

		public async void OnExecutionCompleted(ValidationResultsContracts.RuleExecutionInfo ruleExecutionInfo)
		{
			// The item status is updated before the results refresh and before the log write, so
			// the UI shows completion first.
			UpdateItemStatus(ruleExecutionInfo);
			// If there are errors, refresh results
			if (ruleExecutionInfo.TotalResultsCount > 0)
				await DataReviewerModule.CurrentModule.RefreshResults();

			// Write to log
			var ruleExeclogInfo = RuleExecutionLogUtilities.CreateRuleExecutionLogInfo(ruleExecutionInfo);
			var logText = RuleExecutionLogUtilities.ConvertRuleExecutionInfoToText(ruleExeclogInfo);
			// Only completed runs are logged. Cancelled runs and errors are not written to this
			// log.
			RuleExecutionLogUtilities.UpdateLog(logText, DataReviewerModule.RuleExecutionLogFilePath);

		}

		public async void OnExecutionCancelled(ValidationResultsContracts.RuleExecutionInfo ruleExecutionInfo)
		{
			// Only cancellations the callback marks as cancelled update the item and raise a
			// notification.
			if (ruleExecutionInfo.Cancelled)
				UpdateItemStatus(ruleExecutionInfo);

			// If there are errors, refresh results
			if (ruleExecutionInfo.TotalResultsCount > 0)
				await DataReviewerModule.CurrentModule.RefreshResults();
		}
			

		/// <summary>
		/// Update Execution Status Progress
		/// Set the gallery item nativeHandle to be used by the cancel execution
		/// </summary>
		/// <param name="runRulesProgressInfo"></param>
		public void OnProgressChanged(ValidationResultsContracts.RunRulesProgressInfo runRulesProgressInfo)
		{
			var itemCollectionSnapshot = _itemCollection.Cast<ValidationResultGalleryItem>().ToList();
			var item = itemCollectionSnapshot.FirstOrDefault(x => x.GalleryItemId == runRulesProgressInfo.ExecutionID);
			if (item != null)
			{
				// Pass the native handle to the Gallery item to be used for canceling
				if (item.GalleryItemHandle == IntPtr.Zero)
					item.GalleryItemHandle = runRulesProgressInfo.Handle;

				// Update the status of the execution to in progress
				if (runRulesProgressInfo.PercentComplete > 0 && item != null)
				{
					item.PercentageCompleted = runRulesProgressInfo.PercentComplete;
					if (item.ItemStatus != ValidationResultsContracts.validationResultItemStatus.InProgress)
					{
						// The status text and IsBusy are set only on the first move to InProgress,
						// not on every progress report.
						item.TotalResults = LocalResources.ReviewerRulesRes.ValidationInProgress;
						item.ItemStatus = ValidationResultsContracts.validationResultItemStatus.InProgress;
						IsBusy = true;
					}
				}
			}
		}

		public async void OnError(ValidationResultsContracts.RuleExecutionInfo ruleExecutionInfo)
		{
			UpdateItemStatus(ruleExecutionInfo);
			// If there are errors, refresh results
			if (ruleExecutionInfo.TotalResultsCount > 0)
				await DataReviewerModule.CurrentModule.RefreshResults();

		}

		#endregion "Implement Interface ValidationResultsContracts.IRulesExecutionCallback"
	}
}
