/*
 * Shows a job's activity history in a job-pane panel and lets the user add a comment to it.
 * InitializeAsync stores the parent, sets visibility from a UI-element permission, enables
 * cross-thread binding on the rows collection, looks up the id of the "Comment" activity type and
 * builds the save-comment command. SetJobAsync then records the job, works out whether comments
 * may be entered and reloads the history, so it needs InitializeAsync to have set the parent
 * first. The shown code keeps a single rows collection, clearing and refilling it on refresh and
 * appending to it when a comment is saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.JobPane.JobPanels;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
	internal class HistoryViewModel : PropertyChangedBase, IJobPanelViewModel
	{
		#region Private Data Members
		private IJobViewModel parentViewModel = null;
		private Job _job = null;
		private bool isOffline = false;
		private bool isVisible;
		private RelayCommand _saveCommentCommand;
		#endregion Private Data Members

		public HistoryViewModel() { }

		public string Name
		{
			get { return Resources.History; }
		}

		/// <summary>
		/// Always false: comments are written to the server as soon as they are saved, so nothing
		/// is left pending.
		/// </summary>
		public bool IsDirty
		{
			get { return false; }
		}

		public bool IsVisible
		{
			get { return isVisible; }
			set { SetProperty(ref isVisible, value, () => IsVisible); }
		}

		private bool _isJobClosed;
		public bool IsJobClosed
		{
			get { return _isJobClosed; }
			set { SetProperty(ref _isJobClosed, value, () => IsJobClosed); }
		}

		private bool canEnterComment;
		public bool CanEnterComment
		{
			get { return canEnterComment; }
			set { SetProperty(ref canEnterComment, value, () => CanEnterComment); }
		}
		private string _commentEntered;
		public string CommentEntered
		{
			get { return _commentEntered; }
			set { SetProperty(ref _commentEntered, value, () => CommentEntered); }
		}

		public ObservableCollection<ActivityRecord> JobHistoryRows
		{
			get { return rows; }
			set { SetProperty(ref rows, value, () => JobHistoryRows); }
		}
		public RelayCommand SaveCommentCommand
		{
			get { return _saveCommentCommand; }
			set { SetProperty(ref _saveCommentCommand, value, () => SaveCommentCommand); }
		}

		public async Task InitializeAsync(IJobViewModel parent)
		{
			//Save a reference to the view model.
			parentViewModel = parent;

			//Determine if this panel is visible or not.
			ConfigurationManager configManager = WorkflowModule.GetManager<ConfigurationManager>(parent.Path);
			var user = WorkflowModule.GetUser(parent.Path);
			var canUserViewUIElement = await configManager.CanUserViewUIElementAsync(user, "8d0d7b33-4e6b-3812-95a0-ba22df89a425");

			IsVisible = canUserViewUIElement;

			//Bind the collection for job history
			BindingOperations.EnableCollectionSynchronization(rows, rowCollectionLock);

			//Get comment activity type id from configuration manager.
			await InitializeActivityTypesAsync(configManager);

			//Create a command to save new comments in history
			SaveCommentCommand = new RelayCommand(async () =>
			{
				// Blank or whitespace-only input is discarded and the box cleared without calling
				// the server.
				if (string.IsNullOrWhiteSpace(CommentEntered))
				{
					CommentEntered = null;
					return;
				}
				try
				{
					// The record returned by the server is appended instead of reloading the whole
					// history; the text is cleared only after success, so a failed save keeps it
					// for another try.
					var newRow = await _job.LogJobActionAsync(COMMENT_ACTIVITY_TYPE_ID, CommentEntered);
					CommentEntered = null;
					rows.Add(newRow);
				}
				catch (Exception ex)
				{
					DialogHelper.ShowDialog(Resources.Error, ex.Message, Internal.Framework.Controls.MessageType.OK);
				}
			}, () => _job != null, true, false);
		}

		public async Task SetJobAsync(Job job, bool bForceRefresh)
		{
			//Nothing to do if refreshing the same job, unless a refresh is forced.
			if (_job == job && !bForceRefresh)
			{
				return;
			}

			//Save a reference to the job
			_job = job;
			// The job is dereferenced here, so a non-null job is expected.
			IsJobClosed = job.IsJobClosed();

			//Read the current user's name
			UserDetails ud = WorkflowModule.GetUser(parentViewModel.Path);
			string userName = ud.UserName;

			//Determine if currently offline or not.
			isOffline = parentViewModel.IsOffline;

			//Can you enter comments?
			CanEnterComment = (!IsJobClosed && !isOffline);

			//Refresh Job History
			await UpdateJobHistoryAsync();
		}

		public Task ActivateAsync()
		{
			return Task.FromResult(0);
		}

		public Task WorkflowUpdatedAsync()
		{
			return Task.CompletedTask;
		}

		public Task JobExecutionStatusUpdatedAsync()
		{
			return Task.CompletedTask;
		}


		#region Private Data Members
		/// <summary>
		/// Stays -1 when configuration has no "Comment" activity type or the lookup fails, and that
		/// value is then passed to LogJobActionAsync.
		/// </summary>
		private int COMMENT_ACTIVITY_TYPE_ID = -1;
		/// <summary>
		/// Lock WPF takes when reading rows from other threads, registered in InitializeAsync.
		/// </summary>
		private object rowCollectionLock = new object();
		private ObservableCollection<ActivityRecord> rows = new ObservableCollection<ActivityRecord>();
		#endregion Private Data Members

		#region Private Methods
		//Refresh feature info from server
		private async Task UpdateJobHistoryAsync()
		{
			if (_job == null)
			{
				return;
			}

			try
			{
				// Cleared before the fetch, so when the fetch fails the grid is left empty and the
				// error dialog shown.
				rows.Clear();
				var activityRecords = await _job.GetJobHistoryAsync();
				foreach (var row in activityRecords)
				{
					rows.Add(row);
				}
			}
			catch (Exception)
			{
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorRetrievingHistory, Internal.Framework.Controls.MessageType.OK);

			}
		}

		private async Task InitializeActivityTypesAsync(ConfigurationManager configManager)
		{
			try
			{
				Dictionary<string, ActivityType> aTypes = await configManager.GetActivityTypesAsync(false);
				ActivityType commentART;
				// The id is taken only when a type keyed "Comment" is present; otherwise the
				// default is kept.
				if (aTypes.TryGetValue("Comment", out commentART))
				{
					COMMENT_ACTIVITY_TYPE_ID = commentART.ID;
				}
			}
			catch (Exception ex)
			{
				DialogHelper.ShowDialog(Resources.Error, ex.Message, Internal.Framework.Controls.MessageType.OK);

			}
		}

		#endregion Private Methods
	}
}
