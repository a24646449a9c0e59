/*
 * Holds the state of one validation run shown as a gallery item: its status, progress, result
 * text, native execution handle, session id and creation time. Every settable property raises a
 * change notification so bound views refresh. OnCancel lazily builds a command that calls
 * CancelExecution. CancelExecution asks the module to cancel the native run. For a queued or
 * not-started run it then marks the item Cancelled right away and posts a notification; for any
 * other status it marks the item Cancelling before cancelling. If an exception occurs before the
 * native cancel succeeds, it restores the earlier state.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Mapping;
using ValidationResultsContracts = ServiceContracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
	internal class ValidationResultGalleryItem : ViewModelBase
	{
		private ValidationResultsContracts.validationResultItemStatus _itemStatus;
		/// <summary>
		/// Shows the pending text until a cancel or a status update replaces it.
		/// </summary>
		private string _totalResults = LocalResources.ReviewerRulesRes.ValidationPending;
		private int _percentageCompleted;
		private bool _isCancelled;
		private ICommand _cancelCommand;
		private string _galleryItemId;
		/// <summary>
		/// Zero means no native handle has been assigned yet.
		/// </summary>
		private IntPtr _galleryItemHandle = IntPtr.Zero;
		private DateTime? _dateValue;
		private bool _isNotificationDisplayed;
		/// <summary>
		/// Stays -1 only until the constructor assigns the caller's session id.
		/// </summary>
		private int _iSessionID = -1;

		public ValidationResultGalleryItem(string ID, IntPtr executionHandle, Map sourceMap, int sessionID)
		{
			ItemStatus = ValidationResultsContracts.validationResultItemStatus.NotStarted;
			GalleryItemId = ID;
			GalleryItemHandle = executionHandle;
			SourceMap = sourceMap;
			// Captured in UTC at construction; DateValue converts it to local time only when
			// displayed.
			_dateValue = DateTime.UtcNow;
			SessionID = sessionID;
		}

		public Map SourceMap
		{
			get;
		}
		public string ResultItemDescription => LocalResources.ReviewerRulesRes.ValidationResults;
		/// <summary>
		/// The only constructor sets _dateValue and nothing here clears it, so reading Value does
		/// not throw.
		/// </summary>
		public string DateValue => " (" + _dateValue.Value.ToLocalTime().ToString() + ")";
		public ValidationResultsContracts.validationResultItemStatus ItemStatus
		{
			get { return _itemStatus; }
			set
			{
				_itemStatus = value;
				NotifyPropertyChanged("ItemStatus");
			}
		}
		public string GalleryItemId
		{
			get { return _galleryItemId; }
			set
			{
				_galleryItemId = value;
				NotifyPropertyChanged("GalleryItemId");
			}
		}
		public IntPtr GalleryItemHandle
		{
			get { return _galleryItemHandle; }
			set
			{
				_galleryItemHandle = value;
				NotifyPropertyChanged("GalleryItemHandle");
			}
		}
		public int SessionID
		{
			get { return _iSessionID; }
			set
			{
				_iSessionID = value;
				NotifyPropertyChanged("SessionID");
			}
		}
		public int PercentageCompleted
		{
			get { return _percentageCompleted; }
			set
			{
				_percentageCompleted = value;
				NotifyPropertyChanged("PercentageCompleted");
			}
		}
		public bool IsCancelled
		{
			get { return _isCancelled; }
			set
			{
				_isCancelled = value;
				NotifyPropertyChanged("IsCancelled");
			}
		}
		public string TotalResults
		{
			get { return _totalResults; }
			set
			{
				_totalResults = value;
				NotifyPropertyChanged("TotalResults");
			}
		}
		public ICommand OnCancel
		{
			get
			{
				if (_cancelCommand == null)
					_cancelCommand = new RelayCommand(() => CancelExecution(this), true);
				return _cancelCommand;
			}
		}
		public bool IsNotificationDisplayed
		{
			get { return _isNotificationDisplayed; }
			set
			{
				_isNotificationDisplayed = value;
				NotifyPropertyChanged("IsNotificationDisplayed");
			}
		}

		internal static async Task<bool> CancelExecution(ValidationResultGalleryItem item)
		{
			bool isCancelled = false;
			// Saved so the catch block can put the status back if cancelling fails.
			ValidationResultsContracts.validationResultItemStatus previousStatus = item.ItemStatus;
			try
			{
				// IsCancelled is set before any native call, and is cleared again if the cancel
				// request throws before it completes.
				item.IsCancelled = true;
				// If the status is queued when cancel is clicked, update the status to Cancelled and refresh the notification
				if (item.ItemStatus == ValidationResultsContracts.validationResultItemStatus.Queued 
					|| item.ItemStatus == ValidationResultsContracts.validationResultItemStatus.NotStarted)
				{
					// Cancel execution in the native side since the cancelled is referencing the gallery item handle
					isCancelled = await DataReviewerModule.CurrentModule.CancelNativeExecution(item._galleryItemId, item._galleryItemHandle);

					// Set after the native call returns, whether it reported true or false.
					item.ItemStatus = ValidationResultsContracts.validationResultItemStatus.Cancelled;
					item.TotalResults = LocalResources.ReviewerRulesRes.CancelledStatusNoResultsTooltip;

					// Show notification
					ValidationResultsContracts.RuleExecutionInfo ruleExecInfo = new ValidationResultsContracts.RuleExecutionInfo();
					ruleExecInfo.Cancelled = true;
					ruleExecInfo.ExecutionID = item._galleryItemId;
					ruleExecInfo.Handle = item._galleryItemHandle;
					ruleExecInfo.SessionID = item.SessionID;
					// A run cancelled before it started has no results to report.
					ruleExecInfo.TotalResultsCount = 0;
					ruleExecInfo.Status = item.ItemStatus;
					// Test mode skips the notification UI, but the status and result text are
					// still updated.
					if (!FrameworkApplication.TestMode)
					{
						ValidationResultNotification notification = new ValidationResultNotification(item.SourceMap, ruleExecInfo);
						FrameworkApplication.AddNotification(notification);
					}

				}
				else // Otherwise, send the native cancel execution and update the status as Cancelling
				{
					// Set before the native call, so the item shows Cancelling while the request
					// is pending.
					item.ItemStatus = ValidationResultsContracts.validationResultItemStatus.Cancelling;
					isCancelled = await DataReviewerModule.CurrentModule.CancelNativeExecution(item._galleryItemId, item._galleryItemHandle);
				}
				
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.TraceError(ex.ToString());
				// The state is kept once cancelling has succeeded. For example, if the native call
				// returns true and AddNotification then throws, the item stays Cancelled.
				if (!isCancelled)
				{
					item.IsCancelled = false;
					item.ItemStatus = previousStatus;
				}
				// Returns false when the failure happened before the native cancel succeeded.
				return isCancelled;
			}
			return isCancelled;
		}
	}
}
