/*
 * Backs the dialog that picks a version of a data workspace for a job, or creates a new version.
 * InitializeAsync stores the job and workspace, loads the workspace's versions into a sorted row
 * list and an owner list, and then creates the commands. Every change to the name or owner filter
 * rebuilds VersionRows from the full list and updates the count text. OK or a successful create
 * sets JobVersion and ParentVersion before DialogResult becomes true. Dispose disconnects the
 * commands and makes later initialization throw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.Models;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
	internal class SelectVersionDialogViewModel : ViewModelBase, IDisposable
	{
		private bool disposed;
		/// <summary>
		/// Job the version is for, set by InitializeAsync and read by the create command.
		/// </summary>
		Job job;
		string dataWorkspaceID;
		private string title;
		private bool createEnabled;
		private bool hasCreate;
		private string versionNameFilter;
		private string versionOwnerFilter;
		/// <summary>
		/// Raw version list from the server, where OK looks up the selected row to get its parent.
		/// </summary>
		private IReadOnlyList<JobVersionInfo> jobVersions;

		public string Title
		{
			get { return title; } set { SetProperty(ref title, value, () => Title); }
		}

		/// <summary>
		/// Gets / sets the create enabled
		/// </summary>
		public bool CreateEnabled
		{
			get { return createEnabled; } set { SetProperty(ref createEnabled, value, () => CreateEnabled); }
		}

		/// <summary>
		/// Gets / sets the has create enabled
		/// </summary>
		public bool HasCreate
		{
			get { return hasCreate; } set { SetProperty(ref hasCreate, value, () => HasCreate); }
		}

		public string VersionNameFilter
		{
			get { return versionNameFilter; }
			set
			{
				SetProperty(ref versionNameFilter, value, () => VersionNameFilter);
				// Each change to a filter rebuilds the visible rows at once.
				FilterSelection();
			}
		}

		public string VersionOwnerFilter
		{
			get { return versionOwnerFilter; }
			set
			{
				SetProperty(ref versionOwnerFilter, value, () => VersionOwnerFilter);
				FilterSelection();
			}
		}

		public string JobVersion { get; private set; }

		public string ParentVersion { get; private set; }

		ObservableCollection<VersionRow> versionRows = new ObservableCollection<VersionRow>();
		public ObservableCollection<VersionRow> VersionRows
		{
			get { return versionRows; }
			set { SetProperty(ref versionRows, value, () => VersionRows); }
		}

		private string versionCount;
		public string VersionCount
		{
			get { return versionCount; }
			set { SetProperty(ref versionCount, value, () => VersionCount); }
		}

		private System.ComponentModel.ICollectionView _versionsView;
		public System.ComponentModel.ICollectionView VersionsView
		{
			get { return _versionsView; }
			set { SetProperty(ref _versionsView, value, () => VersionsView); }
		}

		private VersionRow _selectedItem;
		public VersionRow SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				SetProperty(ref _selectedItem, value, () => SelectedItem);
			}
		}

		private ObservableCollection<string> versionOwners = new ObservableCollection<string>();
		public ObservableCollection<string> VersionOwners
		{
			get
			{
				return versionOwners;
			}
			set
			{
				SetProperty(ref versionOwners, value, () => VersionOwners);
			}
		}

		private bool? dialogResult;
		public bool? DialogResult
		{
			get { return dialogResult; }
			set
			{
				SetProperty(ref dialogResult, value, () => this.DialogResult);
			}
		}

		public RelayCommand ClearFiltersCommand { get; set; }

		public RelayCommand CreateVersionCommand { get; set; }

		public RelayCommand CancelCommand { get; set; }

		public RelayCommand OKCommand { get; set; }

		#region Constructor
		public SelectVersionDialogViewModel()
		{

		}

		/// <summary>
		/// Initializes the specified job.
		/// </summary>
		/// <param name="job">The job.</param>
		public async Task InitializeAsync(Job job, string dataWorkspaceID, string dialogTitle, bool hasCreateVersion = false, bool canUserCreateVersion = false)
		{
			if (disposed)
				throw new ObjectDisposedException("SelectVersionDialogViewModel");

			Logger.Log(() => "Initializing select version dialog", 5, "InitializeAsync");

			this.job = job;
			this.dataWorkspaceID = dataWorkspaceID;

			this.Title = dialogTitle;
			this.HasCreate = hasCreateVersion;
			this.CreateEnabled = canUserCreateVersion;

			// Versions load before the commands exist, so a load failure leaves this method with
			// the commands still null.
			await InitializeVersions();

			InitializeCommands();
		}

		/// <summary>
		/// This holds a deferred query. Each enumeration reruns the projection below, which builds
		/// new VersionRow objects and checks the owners again, so the Contains test keeps owners
		/// from being added twice.
		/// </summary>
		IEnumerable<VersionRow> allVersionRows = null;
		private async Task InitializeVersions()
		{
			try
			{
				// This is thrown here to be caught below. Every failure leaves the method as one
				// plain exception that carries the ErrorLoadingVersions text.
				if (string.IsNullOrEmpty(dataWorkspaceID))
					throw new ArgumentNullException(nameof(dataWorkspaceID));

				jobVersions = await WorkflowModule.GetManager<ConfigurationManager>(WorkflowModule.Path).GetDataWorkspaceVersionsAsync(dataWorkspaceID);

				// Empty first entry in the owner list. FilterSelection treats a blank owner filter
				// as unset, so choosing it shows every owner.
				VersionOwners.Add(string.Empty);

				var versionRows = jobVersions.Select(version =>
				{
					// Each owner is added once, ignoring case, so "SDE" and "sde" give a single
					// entry.
					if (!VersionOwners.Contains(version.Owner, StringComparer.CurrentCultureIgnoreCase))
						VersionOwners.Add(version.Owner);

					return new VersionRow(version.Name, version.Owner, version.FullName);
				});

				allVersionRows = versionRows.OrderBy(v => v.DisplayName);
				this.VersionRows = new ObservableCollection<VersionRow>(allVersionRows);
				UpdateVersionCount(VersionRows.Count);
				// Default view over the collection built just above.
				VersionsView = CollectionViewSource.GetDefaultView(this.versionRows);
			}
			catch (Exception)
			{
				throw new Exception(Resources.ErrorLoadingVersions);
			}
		}

		protected void InitializeCommands()
		{
			ClearFiltersCommand = new RelayCommand(() =>
			{
				VersionNameFilter = null;
				VersionOwnerFilter = null;
			}, () => true, false, false);


			CreateVersionCommand = new RelayCommand(async () =>
			{
				// The command needs a job, plus a workspace ID on either the job or the dialog.
				if (job == null || (string.IsNullOrEmpty(this.job.DataWorkspaceID) && string.IsNullOrEmpty(this.dataWorkspaceID)))
					return;

				try
				{
					string jobVersion = GetVersionNameWithoutOwner(this.job.VersionName);

					// When the job's workspace is empty or differs from this dialog's (ignoring
					// case), the suggested name comes from the job's version in this workspace, if
					// the server returns a non-blank one.
					if (string.IsNullOrEmpty(this.job.DataWorkspaceID) || !this.job.DataWorkspaceID.Equals(dataWorkspaceID, StringComparison.InvariantCultureIgnoreCase))
					{
						var versionResult = await WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path).GetVersionInfoAsync(this.job.ID, dataWorkspaceID);
						if (!string.IsNullOrWhiteSpace(versionResult.Item2))
						{
							jobVersion = GetVersionNameWithoutOwner(versionResult.Item2);
						}
					}

					using (var vm = new ArcGIS.Desktop.Internal.Workflow.Dialogs.CreateVersionViewModel())
					{
						vm.Initialize(jobVersion);

						// Invoke returns only after ShowDialog returns, so the dialog's result can
						// be read below.
						Application.Current.Dispatcher.Invoke(() =>
						{
							DialogManager.ShowDialog(vm);
						});

						if (vm.DialogResult.HasValue && vm.DialogResult.Value)
						{
							// Only the bare name is sent, so "sde.MyEdits" becomes "MyEdits".
							var version = GetVersionNameWithoutOwner(vm.JobVersion);

							var result = await WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path).CreateVersionAsync(this.job.ID, this.dataWorkspaceID, version);

							// Item1 of the result is stored as the new version's name and Item2 as
							// its parent.
							JobVersion = result.Item1;

							ParentVersion = result.Item2;

							DialogResult = true;
						}
					}
				}
				catch (Exception e)
				{
					// Failures from the lookup or the creation are shown with the exception text
					// inside the ErrorCreatingVersion message.
					string message = string.Format(Resources.ErrorCreatingVersion, e.Message);

					DialogHelper.ShowDialog(Resources.Error, message, MessageType.Error);
				}
			}, () => true, false, false);

			CancelCommand = new RelayCommand(() =>
			{
				DialogResult = false;
			}, () => true, false, false);

			OKCommand = new RelayCommand(() =>
			{
				// The can-execute check below also keeps OK disabled until a row is selected.
				if (SelectedItem == null)
				{
                    DialogHelper.ShowDialog(Resources.SelectVersion, Resources.SelectVersionFromList, MessageType.Warning);
					return;
				}

				// Matches on name and owner, so versions that share a name under different owners
				// stay apart.
				var item = jobVersions.FirstOrDefault(version => version.Name == SelectedItem.Name && version.Owner == SelectedItem.Owner);

				// The name is qualified with its owner, so owner "sde" and name "Edits" give
				// "sde.Edits".
				JobVersion = $"{item.Owner}.{item.Name}";
				ParentVersion = item.Parent;
				DialogResult = true;
			}, () => { return SelectedItem != null; }, true, false);
		}

		public void FilterSelection()
		{
			// A filter that holds only whitespace counts as unset.
			bool hasVersionName = !string.IsNullOrWhiteSpace(VersionNameFilter);
			bool hasOwner = !string.IsNullOrWhiteSpace(VersionOwnerFilter); 

            // The name filter matches any case-insensitive substring, while the owner filter needs
            // a whole case-insensitive match. For example, name "edit" keeps "MyEdits", and owner
            // "SDE" keeps "sde" but not "sde2". With both filters set, a row must pass both.
            if (hasVersionName && hasOwner)
            {
                VersionRows = new ObservableCollection<VersionRow>(allVersionRows
																		.Where(v => !string.IsNullOrWhiteSpace(v.Name)
																		&& v.Name.IndexOf(VersionNameFilter, StringComparison.InvariantCultureIgnoreCase) >= 0
																		&& !string.IsNullOrWhiteSpace(v.Owner)
																		&& VersionOwnerFilter.Equals(v.Owner, StringComparison.InvariantCultureIgnoreCase)));
            }
            else if (hasVersionName)
            {
                VersionRows = new ObservableCollection<VersionRow>(allVersionRows
                                                    .Where(v => !string.IsNullOrWhiteSpace(v.Name) && v.Name.IndexOf(VersionNameFilter, StringComparison.InvariantCultureIgnoreCase) >= 0));
            }
            else if (hasOwner)
            {
                VersionRows = new ObservableCollection<VersionRow>(allVersionRows
                                                    .Where(v => !string.IsNullOrWhiteSpace(v.Owner) && VersionOwnerFilter.Equals(v.Owner, StringComparison.InvariantCultureIgnoreCase)));
            }
            else
            {
                this.VersionRows = new ObservableCollection<VersionRow>(allVersionRows);
            }

            // The count text follows the filtered rows, not the full list.
            UpdateVersionCount(VersionRows.Count);
        }

		private string GetVersionNameWithoutOwner(string versionName)
		{
			// Null or blank input is returned unchanged.
			if (string.IsNullOrWhiteSpace(versionName))
				return versionName;

			// Only the text after the last dot is kept, so "a.b.c" gives "c" and a name without
			// dots is returned whole.
			var parts = versionName.Split('.');

			if (parts != null && parts.GetLength(0) > 0)
			{
				return parts[parts.GetLength(0) - 1];
			}

			return (versionName);
		}

		private void UpdateVersionCount(int count)
		{
			VersionCount = string.Format(Resources.VersionCount, count);
		}
		#endregion

		#region IDisposable
		public void Dispose()
		{
			if (this.ClearFiltersCommand != null)
			{
				this.ClearFiltersCommand.Disconnect();
				this.ClearFiltersCommand = null;
			}

			if (this.CreateVersionCommand != null)
			{
				this.CreateVersionCommand.Disconnect();
				this.CreateVersionCommand = null;
			}

			if (this.CancelCommand != null)
			{
				this.CancelCommand.Disconnect();
				this.CancelCommand = null;
			}

			if (this.OKCommand != null)
			{
				this.OKCommand.Disconnect();
				this.OKCommand = null;
			}

			// InitializeAsync checks this flag and throws once it is set.
			disposed = true;
		}
		#endregion
	}
}
