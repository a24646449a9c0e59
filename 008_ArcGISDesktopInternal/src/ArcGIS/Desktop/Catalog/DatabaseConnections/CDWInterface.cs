/*
 * Wraps a BigQueryUtil.CDWBigQuery instance as a bindable view model. Callers set authentication,
 * credential, client and default dataset on it, then list projects or datasets, or load a parquet
 * file into a table. Every operation forwards to the same cdwpq instance, so state set by earlier
 * calls, such as DefaultDataset, governs later ones. Errors from the wrapped object come back as
 * message strings and are shown in error message boxes here rather than thrown.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;

namespace ArcGIS.Desktop.Catalog.DatabaseConnections
{
    public class CDWInterface : Framework.Contracts.ViewModelBase, ICDWInterface
    {
		private readonly BigQueryUtil.CDWBigQuery cdwpq;
		/// <summary>
		/// Used by the setter for change notification; the getter reads cdwpq instead, so the value
		/// returned is whatever cdwpq holds.
		/// </summary>
		private int _authenticationType = 5;

		private ObservableCollection<string> _bigQueryProjectIDList = new ObservableCollection<string>();

        public CDWInterface()
        {
			cdwpq = new BigQueryUtil.CDWBigQuery();
        }
        public ObservableCollection<string> BigQueryProjectIDs
        {
            get { return _bigQueryProjectIDList; }
            set
            {
                _bigQueryProjectIDList = value;
                NotifyPropertyChanged("BigQueryProjectIDs");
            }
        }
        /// <summary>
        /// AuthenticationType
        /// </summary>
        public int AuthenticationType
        {
            get
            {
				return cdwpq.AuthenticationType;
            }
            set
            {
				SetProperty(ref _authenticationType, value, () => AuthenticationType);
				cdwpq.AuthenticationType = value;
            }
        }
        /// <summary>
        /// Binary content of the credential file.
        /// </summary>
        public void SetCredential(string value)
        {
			cdwpq.SetCredential(value);
        }
        /// <summary>
        /// Set Google client
        /// </summary>
		public void SetClient(string projectId = null)
        {
            string errMessage = string.Empty;
            // A null projectId calls the parameterless SetClient overload; any other value,
            // including an empty string, is passed through.
            if (projectId == null)
            {
				errMessage = cdwpq.SetClient();
            }
            else
            {
				errMessage = cdwpq.SetClient(projectId);
            }
            // A blank error string means success. SetClient returns nothing, so this message box
            // is the only failure signal a caller gets.
            if (!string.IsNullOrWhiteSpace(errMessage))
            {
                ShowMessageBox(string.Concat(DatabaseConnectionViewRes.SettingGoogleClientError, "\n\n", errMessage), DatabaseConnectionViewRes.ConnectionError, MessageBoxButton.OK);
            }
        }
        /// <summary>
        /// SetRefreshToken
        /// </summary>
        public void SetRefreshToken(string defaultDataset = null)
        {
			cdwpq.DefaultDataset = defaultDataset;
        }

        /// <summary>
        /// SetDefaultDataset
        /// </summary>
		public void SetDefaultDataset(string defaultDataset = null)
		{
			cdwpq.DefaultDataset = defaultDataset;
		}

		/// <summary>
		/// Returns the list of project ID.
		/// </summary>
		public ObservableCollection<string> GetProjectList()
        {
            string errMessage = string.Empty;
            ObservableCollection<string> projectList = new ObservableCollection<string>();

			// The out argument replaces the list allocated above, and that list is returned even
			// when an error message was shown.
			errMessage = cdwpq.GetProjectList(out projectList);
            if (!string.IsNullOrWhiteSpace(errMessage))
            {
                ShowMessageBox(string.Concat(DatabaseConnectionViewRes.AddProjectIDListError, "\n\n", errMessage), DatabaseConnectionViewRes.ConnectionError, MessageBoxButton.OK);
            }

            return projectList;
        }

		/// <summary>
		/// Returns the list of datasets.
		/// </summary>
		public ObservableCollection<string> GetDatasetsList()
		{
			string errMessage = string.Empty;
			ObservableCollection<string> datasetList = new ObservableCollection<string>();

			errMessage = cdwpq.GetDatasetsList(out datasetList);
			if (!string.IsNullOrWhiteSpace(errMessage))
			{
				ShowMessageBox(string.Concat(DatabaseConnectionViewRes.AddProjectIDListError, "\n\n", errMessage), DatabaseConnectionViewRes.ConnectionError, MessageBoxButton.OK);
			}

			return datasetList;
		}

		/// <summary>
		/// Load parquet file.
		/// </summary>
		/// <param name="tableName">Table name in BigQuery</param>
		/// <param name="tablePath">Table path of parquet file on the client machine</param>
		/// <returns></returns>
		public int LoadFromParquetFile(string tableName, string tablePath)
        {
            int status = -1;
            string errMessage = string.Empty;

            // A missing table name, file path or default dataset returns 1 without calling cdwpq.
            // DefaultDataset comes from an earlier SetDefaultDataset or SetRefreshToken call.
            if (string.IsNullOrWhiteSpace(tableName) ||
                string.IsNullOrWhiteSpace(tablePath) ||
                string.IsNullOrWhiteSpace(cdwpq.DefaultDataset))
            {
                ShowMessageBox(string.Concat(DatabaseConnectionViewRes.LoadParquetFileError, "\n\n", DatabaseConnectionViewRes.LoadParquetFileMissingParameterError), DatabaseConnectionViewRes.ConnectionError, MessageBoxButton.OK);
                return 1;
            }

			status = cdwpq.LoadFromParquetFile(tableName, tablePath, out errMessage);
            // An error is shown only when a message exists and the status is non-zero. The status
            // from cdwpq is returned unchanged, and a non-zero status with an empty message shows
            // nothing.
            if (!string.IsNullOrWhiteSpace(errMessage) && status != 0)
            {
                ShowMessageBox(string.Concat(DatabaseConnectionViewRes.LoadParquetFileError, "\n\n", errMessage), DatabaseConnectionViewRes.ConnectionError, MessageBoxButton.OK);
            }

            return status;
        }
		/// <summary>
		/// Always shows an OK button with the error icon through DialogManager, whatever button
		/// value is passed.
		/// </summary>
		internal static void ShowMessageBox(string message, string caption, MessageBoxButton button)
		{
			ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
				message,
				caption,
				MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
		}
	}

}
