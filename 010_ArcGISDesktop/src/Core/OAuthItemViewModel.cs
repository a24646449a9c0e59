/*
 * Holds one OAuth connection as a bindable list entry, filled from a stored connection item,
 * copied from another instance, or given defaults for a new Azure connection. The display texts
 * Type, SignedInfo and SignInOutName are computed from Provider and IsSignedIn, and setting
 * IsSignedIn raises change notices for the two sign-in texts. Four lazily created commands hand
 * the work to OAuthConnectionManager.Current (sign in or out, remove, refresh) or open an
 * OAuthConnectionViewModel dialog (edit). When the sign-in or remove call returns a false flag
 * with a message, that message appears in an error box, while a failed refresh passes the item to
 * the manager's UpdateItem.
 */
using System;
using System.Windows.Input;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Core
{
    public class OAuthItemViewModel : PropertyChangedBase
    {
        private string _username;
        private string _email;
        private bool _isSignedIn;
        /// <summary>
        /// The command fields stay null until their property getter first runs, after which the
        /// same RelayCommand instance is returned on every read.
        /// </summary>
        private RelayCommand _signInOAuthCmd;
        private RelayCommand _removeOAuthCmd;
        private RelayCommand _editOAuthCmd;
        private RelayCommand _refreshOAuthCmd;

        /// <summary>
        /// Serves as the key when the manager is asked to remove or refresh this connection.
        /// </summary>
        public string ConnectionName { get; set; }

        public string ClientID { get; set; }

        public string Provider { get; set; }

        public string ProviderEnvironment { get; set; }

        public string TenantID { get; set; }

        /// <summary>
        /// Only the copy constructor sets this; the constructor taking an OAuthConnectionItem
        /// leaves it null.
        /// </summary>
        public string ClientSecret { get; set; }

        public string AuthorizeURL { get; set; }

        public string TokenURL { get; set; }

        /// <summary>
        /// The copy constructor assigns the same array reference, so both instances share one set
        /// of elements.
        /// </summary>
        public string[] Scopes { get; set; }

        /// <summary>The local port that receives the provider's answer (Google connections).</summary>
        public int PortNumber { get; set; }

        /// <summary>The cloud drive the connection serves (OAuthConnectionViewModel.TypeOneDrive), else empty.</summary>
        public string CloudDriveType { get; set; }

        /// <summary>The cloud drive account (its e-mail) of a cloud drive connection.</summary>
        public string OneDriveUser { get; set; }

        private bool _firstItem;
        private bool _lastItem;

        /// <summary>First in the manager's list (set by the manager's UpdateItemsPosition).</summary>
        public bool FirstItem
        {
            get { return _firstItem; }
            set { SetProperty(ref _firstItem, value, () => FirstItem); }
        }

        /// <summary>Last in the manager's list.</summary>
        public bool LastItem
        {
            get { return _lastItem; }
            set { SetProperty(ref _lastItem, value, () => LastItem); }
        }

        /// <summary>
        /// C# string equality is ordinal and case-sensitive, so only an exact match with the
        /// OneDrive constant counts.
        /// </summary>
        public bool IsOneDriveConnection() => CloudDriveType == OAuthConnectionViewModel.TypeOneDrive;

        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value, () => Username); }
        }

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value, () => Email); }
        }

        /// <summary>
        /// A plain auto-property, so later changes raise no PropertyChanged and bound views are not
        /// told of them.
        /// </summary>
        public bool IsEditable { get; set; }

        public bool IsSignedIn
        {
            get { return _isSignedIn; }
            set 
            { 
                // SignedInfo and SignInOutName both read IsSignedIn, so they are announced after
                // every set, even when SetProperty finds the value unchanged.
                SetProperty(ref _isSignedIn, value, () => IsSignedIn); 
                NotifyPropertyChanged(() => SignedInfo);
                NotifyPropertyChanged(() => SignInOutName);
            }
        }

        public bool FromAdmin { get; set; }

        #region Display properties and methods

        public string Type 
        { 
            get 
            {
                // Both the ProviderAzure constant and the literal "AzureAD" map to one localized
                // label; any other provider string, including null, is shown as it is.
                if (Provider == OAuthConnectionViewModel.ProviderAzure || Provider == "AzureAD")
                    return OAuthConnectionsRes.MicrosoftAzureAD;
                else
                    return Provider;
            }
        }

        public string SignedInfo
        {
            get
            {
                // A signed-in item shows its Email, which is empty for a new default item;
                // otherwise a fixed not-signed-in message is shown.
                if (IsSignedIn)
                    return Email;
                else
                    return ArcGIS.Desktop.Internal.Core.Properties.Resources.AGOLNotSingedInStatusMsg;
            }
        }

        public string SignInOutName
        {
            get
            {
                if (IsSignedIn)
                    return ArcGIS.Desktop.Internal.Core.Properties.Resources.AGOLSignOutCmdName;
                else
                    return ArcGIS.Desktop.Internal.Core.Properties.Resources.AGOLSignInCmdName;
            }
        }

        #endregion Display properties and methods

        #region Constructors

        /// <summary>
        /// Without an item, this builds an editable, signed-out Azure connection in the global
        /// environment, leaving Scopes, PortNumber, CloudDriveType and OneDriveUser at their
        /// defaults of null or 0.
        /// </summary>
        public OAuthItemViewModel(OAuthConnectionItem item = null)
        {
            if (item != null)
            {
                ConnectionName = item.connectionName;
                Provider = item.provider;
                ProviderEnvironment = item.environment;
                TenantID = item.tenantid;
                ClientID = item.clientid;
                AuthorizeURL = item.authorizeURL;
                TokenURL = item.tokenURL;
                Username = item.username;
                Email = item.email;
                IsEditable = item.isEditable;
                IsSignedIn = item.isSignedIn;
                FromAdmin = item.fromAdmin;
                Scopes = item.scopes;
                PortNumber = item.portNumber;
                CloudDriveType = item.cloudDriveType;
                OneDriveUser = item.onedriveUser;
            }
            else
            {
                ConnectionName = string.Empty; ;
                Provider = OAuthConnectionViewModel.ProviderAzure;
                ProviderEnvironment = OAuthConnectionViewModel.AzureGlobalEnv;
                TenantID = string.Empty;
                ClientID = string.Empty;
                AuthorizeURL = string.Empty;
                TokenURL = string.Empty;
                Username = string.Empty;
                Email = string.Empty;
                IsEditable = true;
                IsSignedIn = false;
                FromAdmin = false;
            }
        }

        /// <summary>
        /// This is a field-by-field copy, and a null item throws NullReferenceException on the
        /// first read.
        /// </summary>
        public OAuthItemViewModel(OAuthItemViewModel item)
        {
            ConnectionName = item.ConnectionName;
            ClientID = item.ClientID;
            Provider = item.Provider;
            ProviderEnvironment = item.ProviderEnvironment;
            TenantID = item.TenantID;
            ClientSecret = item.ClientSecret;
            AuthorizeURL = item.AuthorizeURL;
            TokenURL = item.TokenURL;
            Username = item.Username;
            Email = item.Email;
            IsEditable = item.IsEditable;
            IsSignedIn = item.IsSignedIn;
            FromAdmin = item.FromAdmin;
            Scopes = item.Scopes;
            PortNumber = item.PortNumber;
            CloudDriveType = item.CloudDriveType;
            OneDriveUser = item.OneDriveUser;
        }

        #endregion Constructors

        #region Commands

        public ICommand SignInOAuthCmd
        {
            get
            {
                if (_signInOAuthCmd == null)
                    _signInOAuthCmd = new RelayCommand((p) => SignInToOAuth(p), () => { return true; }, false, true);

                return _signInOAuthCmd;
            }
        }

        public ICommand RemoveOAuthCmd
        {
            get
            {
                if (_removeOAuthCmd == null)
                    _removeOAuthCmd = new RelayCommand(() => RemoveOAuthConnection(), () => { return true; }, true, true);

                return _removeOAuthCmd;
            }
        }

        public ICommand EditOAuthConnectionCmd
        {
            get
            {
                if (_editOAuthCmd == null)
                    _editOAuthCmd = new RelayCommand(() => EditOAuthConnection(), () => { return true; }, true, true);

                return _editOAuthCmd;
            }
        }

        public ICommand RefreshOAuthConnectionCmd
        {
            get
            {
                if (_refreshOAuthCmd == null)
                    _refreshOAuthCmd = new RelayCommand(() => RefreshOAuthConnection(), () => { return true; }, true, true);

                return _refreshOAuthCmd;
            }
        }

        #endregion Commands

        #region Support methods 

        /// <summary>
        /// The method acts as a toggle: a signed-in item is signed out, otherwise it is signed in,
        /// and in both cases the manager receives this instance.
        /// </summary>
        private async void SignInToOAuth(object parameter)
        {
            if (IsSignedIn)
            {
                var signOutResults = await OAuthConnectionManager.Current.SignOutOAuthItemInternalAsync(this);
                // An error box appears only when the flag is false and the message is non-empty; a
                // false flag with no text ends silently.
                if (!signOutResults.Item1 && !string.IsNullOrEmpty(signOutResults.Item2))
                {
                    ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(signOutResults.Item2, SignOnRes.PortalManagerMessageBoxCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return;
                }

                // Without this return, a sign-out would fall through to the sign-in call below and
                // start a new sign-in at once.
                return;
            }

            var signInResults = await OAuthConnectionManager.Current.SignInToOAuthItemInternalAsync(this);
            if (!signInResults.Item1 && !string.IsNullOrEmpty(signInResults.Item2))
            {
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(signInResults.Item2, SignOnRes.PortalManagerMessageBoxCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return;
            }
        }

        private async void RemoveOAuthConnection()
        {
            // The manager is given only the name, so the removal is matched by ConnectionName and
            // not by this instance.
            var results = await OAuthConnectionManager.Current.RemoveOAuthItem(ConnectionName);
            if (!results.Item1 && !string.IsNullOrEmpty(results.Item2))
            {
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(results.Item2, SignOnRes.PortalManagerMessageBoxCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return;
            }
        }

        private void EditOAuthConnection()
        {
            // The dialog's view model is built around this instance.
            OAuthConnectionViewModel oAuthItem = new OAuthConnectionViewModel(this);
            DialogManager.ShowDialog(oAuthItem);
        }

        private async void RefreshOAuthConnection()
        {
            var results = await OAuthConnectionManager.Current.RefreshOAuthItem(this.ConnectionName);
            if (!results.Item1 && !string.IsNullOrEmpty(results.Item2))
            {
                // A refresh failure that carries a message is not shown to the user; instead this
                // item is passed to the manager's UpdateItem, whose result is not checked.
                await OAuthConnectionManager.Current.UpdateItem(this);
            }
        }

        #endregion Support methods
    }
}
