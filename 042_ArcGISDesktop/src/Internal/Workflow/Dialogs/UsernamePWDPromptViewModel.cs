using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
    /// <summary>
    /// Backs the prompt for a database user name and password that the job service asks for when
    /// it connects to a geodatabase (IJobSync.SDEPromptUser). The platform, instance and database
    /// are shown; DialogResult tells whether the user confirmed.
    /// </summary>
    internal class UsernamePWDPromptViewModel : ViewModelBase, IDisposable
    {
        private bool? _dialogResult;
        private string _username = string.Empty;
        private string _password = string.Empty;

        public string DatabasePlatform { get; set; }

        public string Instance { get; set; }

        public string Database { get; set; }

        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value, () => Username); }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value, () => Password); }
        }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        public ICommand OnOK => new RelayCommand(() => DialogResult = true);

        public ICommand OnCancel => new RelayCommand(() => DialogResult = false);

        /// <summary>Drops the password once the answer has been read.</summary>
        public void Dispose()
        {
            _password = string.Empty;
        }
    }
}
