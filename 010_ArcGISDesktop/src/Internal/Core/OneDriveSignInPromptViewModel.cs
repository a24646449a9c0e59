/*
 * View model for a prompt asking the user to sign in to the OneDrive account for a given email
 * before a resource can be used. The OK command looks for an existing OAuth item of the OneDrive
 * type whose user matches the email, ignoring case. If one exists it signs into it; otherwise it
 * reads the service's OneDrive connections and opens the add-connection dialog for the matching
 * account. Only a successful sign-in or an added connection sets DialogResult to true, and every
 * failure leaves it unset. The learn-more command opens a help topic.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Core.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;



namespace ArcGIS.Desktop.Internal.Core
{
    internal class OneDriveSignInPromptViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Stays null until sign-in succeeds, then becomes true; nothing here sets it to false.
        /// </summary>
        private bool? _dialogResult;

        private readonly string _oAuthConnectionUserEmail;
		private readonly string _resourcePath;

		private RelayCommand _learnMoreAboutOneDriveIntegrationCommand;
        private RelayCommand _onOKCommand;

        #endregion Fields


        #region Properties

        public OAuthConnectionManager ElraVoOAuthManager => OAuthConnectionManager.Current;

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        /// <summary>
        /// Inserts the resource path into the localized prompt text.
        /// </summary>
        public string SignInToMicrosoftOneDriveToProceedText => string.Format(OAuthConnectionsRes.SignInToMicrosoftOneDriveToProceedText, _resourcePath);

        public bool OptInOneDriveAdminLock => ElraVoOAuthManager.OptInOneDriveAdminLock;

        public bool OptInOneDrive => Settings.Default.OptInOneDrive;

        #endregion Properties

        #region Commands

        public ICommand LearnMoreAboutOneDriveIntegrationCommand
        {
            get
            {
                if (_learnMoreAboutOneDriveIntegrationCommand == null)
                {
                    _learnMoreAboutOneDriveIntegrationCommand = new RelayCommand(() => {
                        LearnMoreAboutOneDriveIntegration();  }, true);
                }
                return _learnMoreAboutOneDriveIntegrationCommand;
            }
        }

        public ICommand OnOKCommand
        {
            get
            {
                if (_onOKCommand == null)
                {
                    _onOKCommand = new RelayCommand(() =>  {
                         OnOK();  }, false);
                }
                return _onOKCommand;
            }
        }


        #endregion Commands

        #region Constructors

        /// <summary>
        /// The email selects both the existing OAuth item and the account offered for a new
        /// connection; the resource path only feeds the prompt text.
        /// </summary>
        public OneDriveSignInPromptViewModel(string oAuthConnectionUserEmail, string resourcePath)
        {
            _oAuthConnectionUserEmail = oAuthConnectionUserEmail;
			_resourcePath = resourcePath;
		}

        #endregion Constructors

        #region Actions

        /// <summary>
        /// Returns null for a null or empty email without scanning. Otherwise it returns the first
        /// OneDrive-type OAuth item whose user equals the email ignoring case, or null if none
        /// matches.
        /// </summary>
        internal static OAuthItemViewModel FindMatchingOneDriveItem(string oAuthConnectionUserEmail)
        {
            if (string.IsNullOrEmpty(oAuthConnectionUserEmail))
            {
              return null;
            }
            return OAuthConnectionManager.Current.OAuthItems.FirstOrDefault((item) =>
                item.CloudDriveType == OAuthConnectionViewModel.TypeOneDrive
                && string.Equals(item.OneDriveUser, oAuthConnectionUserEmail, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns false when the service lists no account with the prompt's email. Otherwise it
        /// returns the add-connection dialog's result, with null counted as false.
        /// </summary>
        private bool AddOneDriveDriveConnection()
        {
            // see if there is a matching OneDrive connection, and if not, create one.
            OneDriveItem curOD = GetOneDriveAccountToSignIn();
            if (curOD == null)
            {
                return false;
            }

            // Display the Add Connection dialog
            AddOneDriveConnectionViewModel addConn = new AddOneDriveConnectionViewModel(new List<OneDriveItem> { curOD }, false);
            // This view model is passed as the dialog's owner, and the dialog's DialogResult is
            // read after this call returns.
            DialogManager.ShowDialog(addConn, this);

            return addConn.DialogResult.GetValueOrDefault();
        }

        // Get Account that matches the one we are trying to sign in
        private OneDriveItem GetOneDriveAccountToSignIn()
        {
            string errMsg = string.Empty;
            string connsJSon = ElraVoOAuthManager.OAuthManagerService.ListOneDriveConn(ref errMsg);

            // The service returns its OneDrive connections as JSON, which is deserialized and
            // matched on UserEmail, ignoring case.
            List<OneDriveItem> items = JsonConvert.DeserializeObject<List<OneDriveItem>>(connsJSon);

            return items.FirstOrDefault(item => string.Equals(item.UserEmail, _oAuthConnectionUserEmail, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Any early return leaves DialogResult unset, so the prompt stays open. An exception also
        /// leaves DialogResult unset.
        /// </summary>
        private async Task SignInToOneDriveConnectionAsync()
        {
            try
            {
				OAuthItemViewModel matchItem = FindMatchingOneDriveItem(_oAuthConnectionUserEmail);
				if (matchItem == null)
				{
					// no item so we need to add it

					bool connAdded = AddOneDriveDriveConnection();
					if (connAdded == false)
					{
						return;
					}
				}
				else
				{
					// item exists so sign into it (should refresh the token)

                    var result = await OAuthConnectionManager.Current.SignInToOAuthItemInternalAsync(matchItem);
                    // Item1 is the success flag and Item2 an error message; an empty message skips
                    // the message box but still aborts.
                    if (result.Item1 == false)
                    {
                        if (!string.IsNullOrEmpty(result.Item2))
                        {
                            MessageBox.Show(result.Item2, SignOnRes.PortalManagerMessageBoxCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }
                        return;
                    }
                }
            }
            catch (Exception)
            {
                return;
            }

            // Reached only after a connection was added or an existing item was signed into.
            DialogResult = true;
        }

		#endregion Actions

		#region Commands

		/// <summary>
		/// Invoked by OnOKCommand and returns to its caller at the first await. The sign-in
		/// method's own catch keeps exceptions from reaching this point.
		/// </summary>
		public async void OnOK()
        {
            await SignInToOneDriveConnectionAsync();
        }

        public void LearnMoreAboutOneDriveIntegration()
        {
            FrameworkApplication.ShowHelpTopic("120005478");
        }
    }

    #endregion Commands
}
