using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Sharing.Properties;

namespace ArcGIS.Desktop.Sharing.ViewModels
{
    /// <summary>
    /// ViewModel for dialog to register shared data store
    /// </summary>
    internal class RegisterDataStoreViewModel : ViewModelBase
    {
        internal RegisterDataStoreViewModel()
        {
            // OK starts disabled until both Path and Name hold non-whitespace text.
            this.OKEnabled = false;
            this.ShowAnimation = false;
        }

        internal void Initialize(bool registeringDB, string displayConnString, string actualConnString, int serverConnID)
        {
            if (registeringDB)
            {
                this.WindowTitle = Resources.WindowTitleRegisterDatabase;
                this.Description = Resources.RegisterDatabaseDescription;
                this.PathLabel = Resources.RegisterDatabasePathLabel;
                // Database paths are shown read-only; folder paths can be edited.
                this.IsPathReadOnly = true;
            }
            else
            {
                this.WindowTitle = Resources.WindowTitleRegisterFolder;
                this.Description = Resources.RegisterFolderDescription;
                this.PathLabel = Resources.RegisterFolderPathLabel;
                this.IsPathReadOnly = false;
            }
            // Setting Path here re-evaluates OKEnabled, but Name is still unset, so OK stays
            // disabled.
            this.Path = displayConnString;

            this.registeringDatabase = registeringDB;
            this.displayConnectionString = displayConnString;
            this.actualConnectionString = actualConnString;
            this.serverConnectionID = serverConnID;
        }

        public async void OnOK()
        {
            // This guard stops a second OK while a registration is still running.
            if (!this.OKEnabled) return;

            // OK is disabled and the animation shown before the await, so the dialog stays locked
            // during registration.
            this.OKEnabled = false;
            this.ShowAnimation = true;

            int projectID = ArcGIS.Desktop.Core.Project.Current.GetID();
            // For a database the hidden actual connection string is sent, not the displayed one;
            // for a folder the path as edited is sent.
            string connectionString = this.registeringDatabase ? this.actualConnectionString : this.Path;
            var result = await SharingModule.RegisterSharedDataStore(projectID, this.serverConnectionID, this.registeringDatabase, this.Name, connectionString);
            // Item1 reports success and Item2 holds the error message shown on failure.
            if (!result.Item1)
            {
                MessageBox.Show(result.Item2, ArcGIS.Desktop.Sharing.Properties.Resources.RegisterDataStoreMessageTitle);
                // On failure OK is re-enabled and the animation hidden, so the user can correct
                // the input and try again.
                this.OKEnabled = true;
                this.ShowAnimation = false;
            }
            else
            {
                // Only success sets DialogResult; on failure it remains null.
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// True if the OK button is enabled
        /// </summary>
        public bool OKEnabled
        {
            get { return _okEnabled; }
            set { SetProperty(ref _okEnabled, value, () => OKEnabled); }
        }

        /// <summary>
        /// True if the animation should be shown
        /// </summary>
        public bool ShowAnimation
        {
            get { return _showAnimation; }
            set { SetProperty(ref _showAnimation, value, () => ShowAnimation); }
        }

        /// <summary>
        /// Gets/sets the dialog result, null if not yet determined
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        #region Dialog control binding items

        /// <summary>
        /// Gets/sets the title of the window
        /// </summary>
        public string WindowTitle
        {
            get { return _windowTitle; }
            set { SetProperty(ref _windowTitle, value, () => WindowTitle); }
        }

        /// <summary>
        /// Gets/sets the text describing the data store
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, () => Description); }
        }

        /// <summary>
        /// Gets/sets the label for the text box showing the path, could be "Database" or "Folder"
        /// </summary>
        public string PathLabel
        {
            get { return _pathLabel; }
            set { SetProperty(ref _pathLabel, value, () => PathLabel); }
        }

        /// <summary>
        /// Gets/sets the path for the data store
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { SetProperty(ref _path, value, () => Path);
                //check if OK button should be enabled
                OKEnabled = (!string.IsNullOrWhiteSpace(Path) && !string.IsNullOrWhiteSpace(Name));
            }
        }

        /// <summary>
        /// Gets/sets the name for the data store
        ///  If name is changed and path  is already set (through registered or explorer).the  ok button  should be enabled.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, () => Name);
                //check if OK button should be enabled
                OKEnabled = (!string.IsNullOrWhiteSpace(Path) && !string.IsNullOrWhiteSpace(Name));
            }
        }

        /// <summary>
        /// True if the path text box is read only
        /// </summary>
        public bool IsPathReadOnly 
        {
            get { return _isPathReadOnly; }
            set { SetProperty(ref _isPathReadOnly, value, () => IsPathReadOnly); }
        }

        #endregion

        #region private members

        private bool registeringDatabase;
        private string displayConnectionString;
        private int serverConnectionID;
        private string actualConnectionString;

        private bool _okEnabled;
        private bool _showAnimation;
        private bool? _dialogResult;
        private string _windowTitle;
        private string _description;
        private string _pathLabel;
        private string _path;
        private string _name;
        private bool _isPathReadOnly;

        #endregion
    }
}
