/*
 * Backs dialog content that collects an output database and a new feature class name. Changing the
 * name or picking a database each re-runs validation. Validation writes its result into the
 * hosting dialog's IsValid flag, but only once ContainerDialog has been assigned.
 */
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	public class NewFeatureClassViewModel : ViewModelBase
	{
		private RelayCommand _browseDatabaseCmd;

		private ItemInfoValue _outputDatabase;

		private CustomContentDialogViewModel _containerDialog;

		private string _featureClassName = string.Empty;

		public RelayCommand BrowseDatabaseCmd => _browseDatabaseCmd;

		public ItemInfoValue OutputDatabase => _outputDatabase;

		public string DatabasePath => OutputDatabase.catalogPath;

		public string FeatureClassName
		{
			get
			{
				return _featureClassName;
			}
			set
			{
				SetProperty(ref _featureClassName, value, () => FeatureClassName);
				ValidateContent();
			}
		}

		public NewFeatureClassViewModel()
		{
			_browseDatabaseCmd = new RelayCommand(delegate
			{
				OnBrowseDatabaseCmd();
			}, () => true, refreshOnUIThread: true, canExecuteOnUIThread: true);
		}

		~NewFeatureClassViewModel()
		{
			Dispose(garbageCollection: true);
		}

		/// <summary>
		/// Only an explicit call, with the default false, disconnects the browse command; the
		/// finalizer passes true, so nothing is released during garbage collection.
		/// </summary>
		internal void Dispose(bool garbageCollection = false)
		{
			if (!garbageCollection)
			{
				_browseDatabaseCmd?.Disconnect();
			}
		}

		private void OnBrowseDatabaseCmd()
		{
			BrowseEnvironment browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_databases");
			browseEnvironment.Title = DeviceLocationRes.LogDataSelectOutputDatabaseBrowseDialogTitle;
			browseEnvironment.IsSaveMode = false;
			browseEnvironment.SaveLocation = true;
			browseEnvironment.IsMultipleSelect = false;
			bool? dialogResult = BrowseDialog.ShowDialog(browseEnvironment);
			// A null or false result, or a selection count other than one, leaves the current
			// database unchanged.
			if (dialogResult.HasValue && dialogResult.Value && browseEnvironment.SelectedItems.Count() == 1)
			{
				_outputDatabase = ((IItemInternal)browseEnvironment.SelectedItems.FirstOrDefault()).ItemInfoValue;
				ValidateContent();
				// DatabasePath is computed from OutputDatabase, so bindings need this manual
				// change notification.
				NotifyPropertyChanged("DatabasePath");
			}
		}

		internal CustomContentDialogViewModel ContainerDialog
		{
			get
			{
				return _containerDialog;
			}
			set
			{
				SetProperty(ref _containerDialog, value, () => ContainerDialog);
				// Re-validates so a newly attached dialog gets the current state at once, since
				// earlier checks found no dialog and were skipped.
				ValidateContent();
			}
		}

		private void ValidateContent()
		{
			if (_containerDialog != null)
			{
				// Valid only when the name has a non-whitespace character and the database's
				// catalog path is nonempty; a name of three spaces fails.
				_containerDialog.IsValid = !string.IsNullOrWhiteSpace(_featureClassName) && !string.IsNullOrEmpty(_outputDatabase.catalogPath);
			}
		}
	}
}
