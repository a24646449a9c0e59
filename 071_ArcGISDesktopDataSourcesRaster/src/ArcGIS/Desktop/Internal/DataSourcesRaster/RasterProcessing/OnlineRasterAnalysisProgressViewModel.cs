/*
 * Keeps a list of raster analysis jobs sent to the active portal and tracks which one is active
 * and being polled. The constructor builds the Previous/Next toolbar commands and subscribes to
 * the job-creation and portal-change events. Publishing CreateRemoteProcessingJobEvent runs
 * SubmitRemoteJobAsync, which submits the current JobParameters, wraps the returned job, adds it
 * to the list and makes it active. Changing the active job stops polling on the old one and may
 * start polling on the new one. JobParameters must be set before the event is published, and
 * Dispose undoes both subscriptions and disposes every job.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using System.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
	/// <summary>
	/// A VM class to handle communication between the OnlimeRasterOperation UI and OnlineRasterAnalysis Job tasks.
	/// </summary>
	public sealed class OnlineRasterAnalysisProgressViewModel : ViewModelBase, IDisposable
	{
		#region Fields

		/// <summary>
		/// Written on each submit from SignOn and on every portal-change event; the
		/// ActiveRasterAnalysisJob setter passes it to CanJobPollForStatus.
		/// </summary>
		private string ActivePortalURL { get; set; } = string.Empty;
		private IReadOnlyDictionary<string, object> _toolbarOptions;
		/// <summary>
		/// Created on the first successful submit, so it stays null until then; Dispose, the
		/// toolbar CanExecute checks and AllRasterAnalysisJobs callers must allow for null.
		/// </summary>
		private Collection<RasterAnalysisJobViewModel> _allAnalyisJobVMs;
		private RasterAnalysisJobViewModel _activeJobVM;
		private object _jobParameters;
		private bool _disposed;
		private bool _showProgress;
		private bool _showJobInfo;

		#endregion
		#region Initialization

		public OnlineRasterAnalysisProgressViewModel()
		{
			// Initialize the toolbar options
			InitializeToolbarOptions();

			// Both subscriptions are undone in Dispose, so every instance should be disposed.
			CreateRemoteProcessingJobEvent.Subscribe(OnCreateRemoteProcessingJob);
			ActivePortalChangeEvent.Subscribe(OnActivePortalChanged);

		}

		/// <summary>   
		/// Implement IDisposable.
		/// Do not make this method virtual.
		/// A derived class should not be able to override this method.
		/// </summary>
		public void Dispose()
		{
			// check if already called
			if (_disposed)
				return;

			//Cleanup
			CreateRemoteProcessingJobEvent.Unsubscribe(OnCreateRemoteProcessingJob);
			ActivePortalChangeEvent.Unsubscribe(OnActivePortalChanged);

			// cleanup all jobs
			if (_allAnalyisJobVMs != null)
				foreach (var job in _allAnalyisJobVMs)
					job?.Dispose();


			// indicate that we are finished
			_disposed = true;
		}

		#endregion

		#region Async tasks
		internal async Task SubmitRemoteJobAsync()
		{
			// When no parameters have been set, nothing is submitted and the job list is left
			// unchanged.
			if ((dynamic)_jobParameters == null)
				return;

			try
			{
				var portal = await SignOn.GetActivePortalAsync();
				ActivePortalURL = portal;
                // The dynamic argument makes the SubmitRasterAnalysisJobAsync overload be chosen
                // at run time from the actual type of the parameters object; a failed submit goes
                // to the catch block below.
                RasterAnalysisJobViewModel activeRasterAnalysisJobViewModel = new RasterAnalysisJobViewModel(await DataSourcesRasterModule.SubmitRasterAnalysisJobAsync((dynamic)_jobParameters));

				// Initialization is awaited before the job is listed, so a job whose
				// InitializeAsync throws is neither added nor made active.
				await activeRasterAnalysisJobViewModel.InitializeAsync();
				if (_allAnalyisJobVMs == null)
					_allAnalyisJobVMs = new Collection<RasterAnalysisJobViewModel>();
				_allAnalyisJobVMs.Add(activeRasterAnalysisJobViewModel);
				// Going through the property setter, not the field, is what stops polling on the
				// old job and starts it on the new one.
				ActiveRasterAnalysisJob = activeRasterAnalysisJobViewModel;

			}
			catch (Exception ex)
            {
				// Errors are traced and shown in a message box, not rethrown, so the event
				// handler's task still completes normally.
				Trace.WriteLine("Begin: Submit job");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("End: Submit job");
				DataSourcesRasterUtils.ShowErrorMessageBox(RasterResources.RasterGeoAnalytics, RasterResources.FailedToApply, MessageType.Error);
			}
		}
        #endregion
        #region Properties

        public IReadOnlyDictionary<string, object> ToolbarOptions
		{
			get { return _toolbarOptions; }
			private set
			{
				SetProperty(ref _toolbarOptions, value, () => ToolbarOptions);
			}
		}

		public RasterAnalysisJobViewModel ActiveRasterAnalysisJob
		{
			get { return _activeJobVM; }
			private set
			{
				RasterAnalysisJobViewModel previousJob = _activeJobVM;
				// SetProperty returns true only when the value changes, so setting the job that is
				// already active does not restart polling.
				if (SetProperty(ref _activeJobVM, value, () => ActiveRasterAnalysisJob))
				{
					if (previousJob != null)
					{
						previousJob.IsActive = false;
						// The job that loses focus stops polling, so at most one job that was set
						// through this property is polled at a time.
						previousJob.StopPolling();
					}

					if (_activeJobVM != null)
					{
						_activeJobVM.IsActive = true;
						// Polling depends on the portal URL held now; if the job cannot poll
						// there, a warning is logged and it is not polled.
						if (_activeJobVM.CanJobPollForStatus(ActivePortalURL))
						{
							_activeJobVM.StartPolling(true);
						}
						else
						{
							_activeJobVM.LogPollingStoppedWarning();
						}
					}
				}
			}
		}

		public bool ShowProgress
		{
			get
			{
				return _showProgress;
			}
			set
			{
				SetProperty(ref _showProgress, value, () => ShowProgress);
			}
		}

		public bool ShowJobInfo
		{
			get
			{
				return _showJobInfo;
			}
			set
			{
				SetProperty(ref _showJobInfo, value, () => ShowJobInfo);
			}
		}

		public Object JobParameters
		{
			get
			{
				return _jobParameters;
			}

			set
			{
				// No change notification is raised; the value is only read on the next submit.
				_jobParameters = value;
			}
		}

		/// <summary>
		/// Returns the live collection, or null if no job has been submitted yet.
		/// </summary>
		internal ICollection<RasterAnalysisJobViewModel> AllRasterAnalysisJobs
		{
            get { return _allAnalyisJobVMs; }
		}
        #endregion
		#region Event Handlers

		/// <summary>
		/// Track the current active portal
		/// </summary>
		/// <param name="obj"></param>
		private void OnActivePortalChanged(ArcGIS.Desktop.Internal.Core.Events.ActivePortalChangeEventArgs obj)
        {
			// Null event arguments are ignored, so the last known portal URL is kept.
			if(obj != null)
            {
				ActivePortalURL = obj.ActivePortalURL;
            }
        }

		/// <summary>
		/// Creates the Toolbar Options
		/// </summary>
		private void InitializeToolbarOptions()
		{
			// Makes the method run only once, because it returns when the options are already set.
			if (ToolbarOptions != null)
				return;

			var options = new Dictionary<string, object>();
			// Both commands can run only when more than one job exists; the icon comes from the
			// application resources and is null if that resource is not an ImageSource.
			options.Add("PreviousJob", new CommandInfo((ICommand)new RelayCommand((Action)(() => OnSwitchToPreviousJob()), (Func<bool>)(() => AllRasterAnalysisJobs != null && AllRasterAnalysisJobs.Count > 1), true, true), RasterResources.PreviousJobCmd, RasterResources.PreviousJobCmdDesc, Application.Current.Resources["GenericBlackLeftArrowNoTail32"] as ImageSource, "", ""));
			options.Add("NextJob", new CommandInfo((ICommand)new RelayCommand((Action)(() => OnSwitchToNextJob()), (Func<bool>)(() => AllRasterAnalysisJobs != null && AllRasterAnalysisJobs.Count > 1), true, true), RasterResources.NextJobCmd, RasterResources.NextJobCmdDesc, Application.Current.Resources["GenericBlackRightArrowNoTail32"] as ImageSource, "", ""));

			ToolbarOptions = options;
		}

		/// <summary>
		/// Trigger the Job submission event
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		private async Task OnCreateRemoteProcessingJob(CreateRemoteProcessingJobEventArgs obj)
		{
			await SubmitRemoteJobAsync();
		}

		/// <summary>
		/// Toolbar command handler that switches the active job to the one before this one in the queue
		/// </summary>
		private void OnSwitchToPreviousJob()
		{
			// If the list is null, IndexOf throws; the catch only traces it, although CanExecute
			// normally keeps the command disabled in that case.
			try
			{
				var currentIndex = _allAnalyisJobVMs.IndexOf(ActiveRasterAnalysisJob);
				// IndexOf returns -1 when the active job is not in the list, and then nothing
				// changes.
				if (currentIndex >= 0)
				{
					// Wraps around; with 3 jobs, index 0 becomes -1 and goes to 2, while index 2
					// goes to 1.
					var prevIndex = --currentIndex < 0 ? _allAnalyisJobVMs.Count - 1 : currentIndex;
					ActiveRasterAnalysisJob = _allAnalyisJobVMs[prevIndex];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Begin: Switch to previous job");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("End: Switch to previous job");
			}

		}

		/// <summary>
		/// Toolbar commanhd handler that switches the active job to the one after this one in the queue
		/// </summary>
		private void OnSwitchToNextJob()
		{
			try
			{
				var currentIndex = _allAnalyisJobVMs.IndexOf(ActiveRasterAnalysisJob);
				if (currentIndex >= 0)
				{
					// Wraps around; with 3 jobs, index 2 becomes 3, which is not less than 3, so
					// it goes to 0.
					var nextIndex = ++currentIndex >= _allAnalyisJobVMs.Count ? 0 : currentIndex;
					ActiveRasterAnalysisJob = _allAnalyisJobVMs[nextIndex];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Begin: Switch to next job");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("End: Switch to next job");
			}
		}

		#endregion
	}

	/// <summary>
	/// Carries no data; subscribers use their own state, as SubmitRemoteJobAsync reads
	/// JobParameters.
	/// </summary>
	public class CreateRemoteProcessingJobEventArgs : EventArgs
    {
        public CreateRemoteProcessingJobEventArgs()
        {
        }
    }

    /// <summary>
    /// Static helpers that resolve this event from FrameworkApplication.EventAggregator, so callers
    /// never handle the event instance directly.
    /// </summary>
    public sealed class CreateRemoteProcessingJobEvent : AsyncPresentationEvent<CreateRemoteProcessingJobEventArgs>
    {
        /// <summary>
        /// The returned token can be passed to the token overload of Unsubscribe.
        /// </summary>
        public static ArcGIS.Core.Events.SubscriptionToken Subscribe(Func<CreateRemoteProcessingJobEventArgs,Task> func, bool keepSubscriberAlive = false)
        { 
			return FrameworkApplication.EventAggregator.GetEvent<CreateRemoteProcessingJobEvent>().Register(func, keepSubscriberAlive);
        }

        public static void Unsubscribe( Func<CreateRemoteProcessingJobEventArgs, Task> func)
        {
            FrameworkApplication.EventAggregator.GetEvent<CreateRemoteProcessingJobEvent>().Unregister(func);
        }

        public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<CreateRemoteProcessingJobEvent>().Unregister(token);
        }

        internal static void PublishAsync(CreateRemoteProcessingJobEventArgs eventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<CreateRemoteProcessingJobEvent>().BroadcastAsync(eventArgs);
        }

		/// <summary>
		/// Broadcasts new empty arguments; the method returns void, so callers get no task to await
		/// the subscribers' work.
		/// </summary>
		public static void PublishAsync()
		{
			FrameworkApplication.EventAggregator.GetEvent<CreateRemoteProcessingJobEvent>().BroadcastAsync(new CreateRemoteProcessingJobEventArgs());
		}
	}
}
