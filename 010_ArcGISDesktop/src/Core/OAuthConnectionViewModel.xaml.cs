/*
 * Backs the dialog that adds or edits an OAuth connection for Azure, Google or a custom provider,
 * wrapping an OAuthItemViewModel and exposing its fields for binding. In edit mode the constructor
 * snapshots the item's original values, and EditEnabled compares current values against them so OK
 * stays disabled until something relevant changes. Each provider keeps its own scope list, guarded
 * by a shared lock and filled by InitialScopes, while GetScopes reads only the selected provider's
 * list and skips empty names. Every editable setter re-raises OKEnabled. OnOK rechecks the name,
 * writes the scopes into the item and passes it to OAuthConnectionManager to add or edit it.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Core
{
	internal class OAuthConnectionViewModel : ViewModelBase
	{
		/// <summary>
		/// Values captured when editing starts; EditEnabled and IsSameScopes compare against them.
		/// _origClientSecret starts as "" so the ClientSecret getter's Equals call has a non-null
		/// receiver in add mode.
		/// </summary>
		private string _origTenantID;
		private string _origClientID;
		private string _origProviderEnvironment;
		private string _origAuthorizationURL;
		private string _origTokenURL;
		private int _origPortNumber;
		private string _origClientSecret = "";

		private bool _azureScopesLoaded;
		private bool _customScopesLoaded;
		/// <summary>
		/// Each provider has its own list, so in add mode switching provider keeps what was typed
		/// for another provider; only the selected provider's list reaches the saved item.
		/// </summary>
		private ObservableCollection<ScopeInfo> _azureScopes;
		private ObservableCollection<ScopeInfo> _customScopes;
		private ObservableCollection<ScopeInfo> _googleScopes;
		/// <summary>
		/// Non-empty scopes of the item being edited. An Azure item with none gets
		/// AzureDefaultScope here, matching what InitialScopes shows, so an untouched default list
		/// compares as unchanged.
		/// </summary>
		private List<string> _origScopes = new List<string>();

		internal static string ProviderAzure = "Azure";
		internal static string AzureGlobalEnv = "AzureCloud";
		internal static string AzureChinaEnv = "AzureChinaCloud";
		internal static string AzureUSGovtEnv = "AzureUSGovernment";

		internal static string ProviderCustom = "Custom";
		internal static string ProviderGoogle = "Google";
		internal static string TypeOneDrive = "OneDrive";
		internal static string IPV4Localhost = "http://127.0.0.1:";
		internal static string AzureDefaultScope = "https://storage.azure.com/.default";
		internal static string GoogleDefaultScope = " https://www.googleapis.com/auth/devstorage.read_write";
		/// <summary>
		/// Shared by every scope-list access here; EnableCollectionSynchronization makes WPF
		/// binding take the same lock when it reads these collections.
		/// </summary>
		private object _lock = new object();
		internal static int GoogleDefaultPortNumber = 8088;
		/// <summary>
		/// Returned by the ClientSecret getter in place of the stored secret while it still equals
		/// the original.
		/// </summary>
		private static string EditModeMaskedClientSecret = "***";

		/// <summary>
		/// Static list shared by all instances. Order matters: SelectedProvider falls back to index
		/// 0, which is Azure.
		/// </summary>
		internal static ObservableCollection<OAuthProviderInfo> _providerInfos = new ObservableCollection<OAuthProviderInfo>(new List<OAuthProviderInfo>()
		{
			new OAuthProviderInfo(ProviderAzure, OAuthConnectionsRes.MicrosoftAzureAD),
			new OAuthProviderInfo(ProviderGoogle, OAuthConnectionsRes.GoogleOAuthConnectionType),
			new OAuthProviderInfo(ProviderCustom, OAuthConnectionsRes.CustomType)
		});

		/// <summary>
		/// With no item the dialog is in add mode; a provider key that matches an entry preselects
		/// it and locks the selector through IsForSingleType, while an unknown key is ignored and
		/// the default applies.
		/// </summary>
		public OAuthConnectionViewModel(OAuthItemViewModel item = null, string provider = "")
		{
			_invalidName = false;
			IsAddingOAuth = false;
			IsForSingleType = false;

			if (item != null)
			{
				OAuthItem = new OAuthItemViewModel(item);
				IsEditMode = true;

				_origTenantID = item.TenantID;
				_origClientID = item.ClientID;
				_origAuthorizationURL = item.AuthorizeURL;
				_origTokenURL = item.TokenURL;
				if (item.Scopes != null)
				{
					foreach (var scope in item.Scopes)
					{
						if (!string.IsNullOrEmpty(scope))
						{
							_origScopes.Add(scope);
						}
					}
				}
				// SelectedProvider reads OAuthItem, so it must run after OAuthItem is assigned; an
				// empty provider is turned into Azure by the getter.
				if (SelectedProvider.KeyValue == ProviderAzure)
				{
					if (_origScopes.Count == 0)
					{
						_origScopes.Add(AzureDefaultScope);
					}
				}
				// An empty environment is set to the global one in both the snapshot and the item,
				// so EditEnabled does not see a change caused only by this defaulting.
				if (string.IsNullOrEmpty(item.ProviderEnvironment))
				{
					_origProviderEnvironment = AzureGlobalEnv;
					OAuthItem.ProviderEnvironment = AzureGlobalEnv;
				}
				else
				{
					_origProviderEnvironment = item.ProviderEnvironment;
				}
				_origPortNumber = item.PortNumber;
				_origClientSecret = item.ClientSecret;
			}
			else
			{
				OAuthItem = new OAuthItemViewModel();
				IsEditMode = false;
				// Google's default port is set regardless of provider; only the Google branch of
				// OKEnabled and EditEnabled reads it.
				PortNumber = GoogleDefaultPortNumber;
				if (!string.IsNullOrEmpty(provider))
				{
					var providerInfo = ProviderInfos.FirstOrDefault(x => x.KeyValue == provider);
					if (providerInfo != null)
					{
						this.SelectedProvider = providerInfo;
						IsForSingleType = true;
					}
				}
			}
			// InitialScopes fills these lists, so they must be created and synchronized before it
			// runs.
			_azureScopes = new ObservableCollection<ScopeInfo>();
			_customScopes = new ObservableCollection<ScopeInfo>();
			_googleScopes = new ObservableCollection<ScopeInfo>();
			BindingOperations.EnableCollectionSynchronization(_azureScopes, _lock);
			BindingOperations.EnableCollectionSynchronization(_customScopes, _lock);
			BindingOperations.EnableCollectionSynchronization(_googleScopes, _lock);
			InitialScopes();
		}
		public string RedirectURLLocalhost
		{
			get { return IPV4Localhost; }
		}

		#region Binding Properties

		public bool IsEditMode
		{ get; set; }

		public bool IsAddingOAuth
		{ get; set; }
		public bool IsForSingleType
		{ get; set; }
		/// <summary>
		/// The provider can only be changed for a new connection not restricted to a single type.
		/// </summary>
		public bool IsEnableProviders
		{
			get { return !IsEditMode && !IsForSingleType; }
		}

		/// <summary>
		/// Example: Google in add mode with port 8088, a client id, a secret and one named scope
		/// gives true; the same values in edit mode with nothing changed give false because
		/// EditEnabled returns false. Custom requires no scopes.
		/// </summary>
		public bool OKEnabled
		{
			get
			{
				if (InvalidName || string.IsNullOrEmpty(ConnectionName))
					return false;

				if (SelectedProviderAZure)
				{
					return !string.IsNullOrEmpty(TenantID) && !string.IsNullOrEmpty(ClientID) && ValidScopes() && EditEnabled();
				}
				else if (SelectedProviderCustom)
				{
					return !string.IsNullOrEmpty(AuthorizationURL) && !string.IsNullOrEmpty(TokenURL) && !string.IsNullOrEmpty(ClientID) && EditEnabled();
				}
				else if (SelectedProviderGoogle)
				{
					return PortNumber > 0 && !string.IsNullOrEmpty(ClientID) && !string.IsNullOrEmpty(ClientSecret) && ValidScopes() && EditEnabled();
				}

				return false;
			}
		}

		public string OAuthConnectionUITitle
		{
			get
			{
				if (!IsEditMode)
					return OAuthConnectionsRes.AddConnection;

				return OAuthConnectionsRes.EditConnection;
			}
		}

		public OAuthItemViewModel OAuthItem { get; set; }
		public string ConnectionName
		{
			get
			{
				return OAuthItem.ConnectionName;
			}
			set
			{
				OAuthItem.ConnectionName = value;
				ValidateName(value);
				NotifyPropertyChanged("ConnectionName");
				NotifyPropertyChanged("OKEnabled");
			}
		}

		public string TenantID
		{
			get
			{
				return OAuthItem.TenantID;
			}
			set
			{
				OAuthItem.TenantID = value;
				NotifyPropertyChanged("TenantID");
				NotifyPropertyChanged("OKEnabled");
			}
		}

		public string ClientID
		{
			get
			{
				return OAuthItem.ClientID;
			}
			set
			{
				OAuthItem.ClientID = value;
				NotifyPropertyChanged("ClientID");
				NotifyPropertyChanged("OKEnabled");
			}
		}

		/// <summary>
		/// In edit mode, while the secret is unchanged the UI sees "***" rather than the stored
		/// value. EditEnabled reads OAuthItem.ClientSecret directly so the mask is never compared.
		/// </summary>
		public string ClientSecret
		{
			get
			{
				if (IsEditMode && _origClientSecret.Equals(OAuthItem.ClientSecret))
				{
					return EditModeMaskedClientSecret;
				}
				return OAuthItem.ClientSecret;
			}
			set
			{
				OAuthItem.ClientSecret = value;
				NotifyPropertyChanged("ClientSecret");
				NotifyPropertyChanged("OKEnabled");
			}
		}

		public int PortNumber
		{
			get
			{
				return OAuthItem.PortNumber;
			}
			set
			{
				OAuthItem.PortNumber = value;
				NotifyPropertyChanged("PortNumber");
				NotifyPropertyChanged("OKEnabled");
			}
		}

		/// <summary>
		/// The authorization URL to connect your application to your on-premise authorization server or identity provider.
		/// </summary>
		public string AuthorizationURL
		{
			get
			{
				return OAuthItem.AuthorizeURL;
			}
			set
			{
				OAuthItem.AuthorizeURL = value;
				NotifyPropertyChanged(() => AuthorizationURL);
				NotifyPropertyChanged(() => OKEnabled);
			}
		}

		/// <summary>
		/// The token URL to connect your application to your on-premise authorization server or identity provider.
		/// </summary>
		public string TokenURL
		{
			get
			{
				return OAuthItem.TokenURL;
			}
			set
			{
				OAuthItem.TokenURL = value;
				NotifyPropertyChanged(() => TokenURL);
				NotifyPropertyChanged(() => OKEnabled);
			}
		}

		public ObservableCollection<ScopeInfo> AzureScopes
		{
			get
			{
				return _azureScopes;
			}
		}

		public ObservableCollection<ScopeInfo> CustomScopes
		{
			get
			{
				return _customScopes;
			}
		}

		public ObservableCollection<ScopeInfo> GoogleScopes
		{
			get
			{
				return _googleScopes;
			}
		}

		/// <summary>
		/// Keeps at least one entry in the selected list: a count of 1 disables removal.
		/// </summary>
		public bool AllowRemoveScope
		{
			get
			{
				if (SelectedProviderAZure)
				{
					return AzureScopes.Count > 1;
				}
				else if (SelectedProviderCustom)
				{
					return CustomScopes.Count > 1;
				}
				else if (SelectedProviderGoogle)
				{
					return GoogleScopes.Count > 1;
				}
				return false;
			}
		}

		/// <summary>
		/// The getter has a side effect: a missing environment is written back as the global one.
		/// Unrecognized environment strings map to global through GetAzureEnvironment.
		/// </summary>
		public AzureEnvironment SelectedAzureEnvironment
		{
			get
			{
				if (OAuthItem == null)
				{
					OAuthItem = new OAuthItemViewModel();
					OAuthItem.ProviderEnvironment = AzureGlobalEnv;
				}
				else if (string.IsNullOrEmpty(OAuthItem.ProviderEnvironment))
				{
					OAuthItem.ProviderEnvironment = AzureGlobalEnv;
				}

				return GetAzureEnvironment(OAuthItem.ProviderEnvironment);
			}
			set
			{
				if (OAuthItem == null)
				{
					OAuthItem = new OAuthItemViewModel();
				}

				if (value == AzureEnvironment.AzureEnvironment_AzureGlobal)
				{
					OAuthItem.ProviderEnvironment = AzureGlobalEnv;
				}
				else if (value == AzureEnvironment.AzureEnvironment_AzureChina)
				{
					OAuthItem.ProviderEnvironment = AzureChinaEnv;
				}
				else if (value == AzureEnvironment.AzureEnvironment_AzureUSGovt)
				{
					OAuthItem.ProviderEnvironment = AzureUSGovtEnv;
				}
				NotifyPropertyChanged("SelectedAzureEnvironment");
				NotifyPropertyChanged("OKEnabled");
			}
		}

		private bool? _dialogResult;
		/// <summary>
		/// Gets or sets the result of the dialog.
		/// </summary>
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		public ObservableCollection<OAuthProviderInfo> ProviderInfos
		{
			get
			{
				return _providerInfos;
			}
		}

		/// <summary>
		/// An empty Provider is written back as Azure; an unknown key falls back to the first entry
		/// without overwriting Provider. The setter also raises the three provider flags that the
		/// XAML uses to switch panels.
		/// </summary>
		public OAuthProviderInfo SelectedProvider
		{
			get
			{
				if (string.IsNullOrEmpty(OAuthItem.Provider))
				{
					OAuthItem.Provider = ProviderAzure;
				}
				var provider = ProviderInfos.FirstOrDefault(x => x.KeyValue == OAuthItem.Provider);
				if (provider == null)
					provider = ProviderInfos[0];

				return provider;
			}
			set
			{
				OAuthItem.Provider = value.KeyValue;
				NotifyPropertyChanged("SelectedProvider");
				NotifyPropertyChanged("SelectedProviderAZure");
				NotifyPropertyChanged("SelectedProviderCustom");
				NotifyPropertyChanged("SelectedProviderGoogle");
				NotifyPropertyChanged("OKEnabled");
			}
		}

		public bool SelectedProviderAZure
		{
			get { return SelectedProvider != null && this.SelectedProvider.KeyValue == ProviderAzure; }
		}

		public bool SelectedProviderCustom
		{
			get { return SelectedProvider != null && this.SelectedProvider.KeyValue == ProviderCustom; }
		}

		public bool SelectedProviderGoogle
		{
			get { return SelectedProvider != null && this.SelectedProvider.KeyValue == ProviderGoogle; }
		}

		bool _invalidName;
		string _invalidNameMessage;

		public bool InvalidName
		{
			get { return _invalidName; }
			set { SetProperty(ref _invalidName, value, () => InvalidName); }
		}

		public string InvalidNameMessage
		{
			get { return _invalidNameMessage; }
			set { SetProperty(ref _invalidNameMessage, value, () => InvalidNameMessage); }
		}

		/// <summary>
		/// Inverse of ValidScopes, so it is always false for Custom.
		/// </summary>
		public bool EmptyScopes
		{
			get { return !ValidScopes(); }
		}

		#endregion

		#region Commands
		private RelayCommand _addScopeCmd;
		public RelayCommand AddScopeCmd
		{
			get
			{
				if (_addScopeCmd == null)
				{
					_addScopeCmd = new RelayCommand(() => AddNewScope(), true);
				}
				return _addScopeCmd;
			}
		}
		#endregion

		#region Internal/Overriden Methods

		/// <summary>
		/// Adds an empty entry to the selected list. GetScopes skips empty names, so a new entry
		/// counts toward ValidScopes only once it is given a name.
		/// </summary>
		private void AddNewScope()
		{
			lock (_lock)
			{
				if (SelectedProviderAZure)
				{
					AzureScopes.Add(new ScopeInfo(this, ""));
					NotifyPropertyChanged(() => AzureScopes);
				}
				else if (SelectedProviderCustom)
				{
					CustomScopes.Add(new ScopeInfo(this, ""));
					NotifyPropertyChanged(() => CustomScopes);
				}
				else if (SelectedProviderGoogle)
				{
					GoogleScopes.Add(new ScopeInfo(this, ""));
					NotifyPropertyChanged(() => GoogleScopes);
				}
			}

			NotifyPropertyChanged(() => AllowRemoveScope);
			NotifyPropertyChanged(() => OKEnabled);
		}

		/// <summary>
		/// Name validation is repeated against the manager's current connections before saving.
		/// Item1 of the manager's result is the success flag and Item2 the message shown on
		/// failure; DialogResult is set only after success.
		/// </summary>
		public async void OnOK()
		{
			if (!OKEnabled)
				return;

			//validate again
			ValidateName(ConnectionName);
			if (InvalidName)
			{
				MessageBox.Show(InvalidNameMessage, SignOnRes.PortalManagerMessageBoxCaption);
				return;
			}

			UpdateItemInfo();
			if (IsEditMode)
			{
				var result = await OAuthConnectionManager.Current.EditOAuthItem(OAuthItem);
				if (!result.Item1)
				{
					MessageBox.Show(result.Item2, SignOnRes.PortalManagerMessageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
			}
			else
			{
				var addResult = await OAuthConnectionManager.Current.AddOAuthItemAsync(this.OAuthItem);
				if (!addResult.Item1)
				{
					MessageBox.Show(addResult.Item2, SignOnRes.PortalManagerMessageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
			}
			DialogResult = true;
		}

		/// <summary>
		/// Removes only from the selected provider's list, so a ScopeInfo held by another list is
		/// left in place.
		/// </summary>
		public void RemoveScope(ScopeInfo scope)
		{
			lock (_lock)
			{
				if (SelectedProviderAZure)
				{
					AzureScopes.Remove(scope);
				}
				else if (SelectedProviderCustom)
				{
					CustomScopes.Remove(scope);
				}
				else if (SelectedProviderGoogle)
				{
					GoogleScopes.Remove(scope);
				}
			}

			NotifyPropertyChanged(() => EmptyScopes);
			NotifyPropertyChanged(() => AllowRemoveScope);
			NotifyPropertyChanged(() => EmptyScopes);
			NotifyPropertyChanged(() => OKEnabled);
		}

		/// <summary>
		/// Raises the two scope-dependent notifications without changing any list; public so code
		/// outside this class can trigger it.
		/// </summary>
		public void NotifyScopes()
		{
			NotifyPropertyChanged(() => EmptyScopes);
			NotifyPropertyChanged(() => OKEnabled);
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Edit mode skips the checks, so an existing connection is not flagged as a duplicate of
		/// itself. Both checks run: a name containing a backslash that also exists ends with the
		/// "exists" message.
		/// </summary>
		private void ValidateName(string connectionName)
		{
			InvalidName = false;
			if (IsEditMode || string.IsNullOrEmpty(connectionName))
				return;

			if (connectionName.Contains('\\'))
			{
				InvalidName = true;
				InvalidNameMessage = OAuthConnectionsRes.OAuthConnectionNameInValidCharMsg;
			}

			var conn = OAuthConnectionManager.Current.OAuthItems.FirstOrDefault(x => x.ConnectionName == connectionName);
			if (conn != null)
			{
				InvalidName = true;
				InvalidNameMessage = OAuthConnectionsRes.OAuthConnectionNameExistMsg;
			}
		}

		/// <summary>
		/// Any unrecognized or null string maps to global, the same default the constructor and
		/// SelectedAzureEnvironment use.
		/// </summary>
		private AzureEnvironment GetAzureEnvironment(string environment)
		{
			if (environment == AzureGlobalEnv)
			{
				return AzureEnvironment.AzureEnvironment_AzureGlobal;
			}
			else if (environment == AzureChinaEnv)
			{
				return AzureEnvironment.AzureEnvironment_AzureChina;
			}
			else if (environment == AzureUSGovtEnv)
			{
				return AzureEnvironment.AzureEnvironment_AzureUSGovt;
			}
			return AzureEnvironment.AzureEnvironment_AzureGlobal;
		}

		/// <summary>
		/// Always true in add mode. In edit mode only fields relevant to the provider count: Azure
		/// ignores secret and port, while Custom ignores environment, secret and port.
		/// </summary>
		private bool EditEnabled()
		{
			if (IsEditMode)
			{
				if (SelectedProviderAZure)
				{
					return _origTenantID != TenantID || _origClientID != ClientID || SelectedAzureEnvironment != GetAzureEnvironment(_origProviderEnvironment) || !IsSameScopes();
				}
				if (SelectedProviderCustom)
				{
					return _origClientID != ClientID || _origAuthorizationURL != AuthorizationURL || _origTokenURL != TokenURL || !IsSameScopes();
				}
				if (SelectedProviderGoogle)
				{
					return _origClientID != ClientID || !IsSameScopes() || _origClientSecret != OAuthItem.ClientSecret || _origPortNumber != PortNumber;
				}
			}
			return true;
		}

		/// <summary>
		/// The selected provider's list gets the item's scopes or its default entry, and the other
		/// two lists get their defaults. Every list therefore starts non-empty, and
		/// SelectedProvider always resolves to one of the three branches.
		/// </summary>
		private void InitialScopes()
		{
			lock (_lock)
			{
				if (SelectedProviderAZure)
				{
					if (OAuthItem.Scopes == null || OAuthItem.Scopes.Count() == 0)
					{
						_azureScopes.Add(new ScopeInfo(this, AzureDefaultScope));
					}
					else
					{
						foreach (string s in OAuthItem.Scopes)
						{
							_azureScopes.Add(new ScopeInfo(this, s));
						}
					}

					_customScopes.Add(new ScopeInfo(this, ""));
					_googleScopes.Add(new ScopeInfo(this, GoogleDefaultScope));
				}
				else if (SelectedProviderCustom)
				{
					if (OAuthItem.Scopes == null || OAuthItem.Scopes.Count() == 0)
					{
						_customScopes.Add(new ScopeInfo(this, ""));
					}
					else
					{
						foreach (string s in OAuthItem.Scopes)
						{
							_customScopes.Add(new ScopeInfo(this, s));
						}
					}

					_azureScopes.Add(new ScopeInfo(this, AzureDefaultScope));
					_googleScopes.Add(new ScopeInfo(this, GoogleDefaultScope));
				}
				else if (SelectedProviderGoogle)
				{
					if (OAuthItem.Scopes == null || OAuthItem.Scopes.Count() == 0)
					{
						_googleScopes.Add(new ScopeInfo(this, GoogleDefaultScope));//set google storage as default, but it is required to input scopes.
					}
					else
					{
						foreach (string s in OAuthItem.Scopes)
						{
							_googleScopes.Add(new ScopeInfo(this, s));
						}
					}

					_azureScopes.Add(new ScopeInfo(this, AzureDefaultScope));
					_customScopes.Add(new ScopeInfo(this, ""));
				}
			}
		}

		/// <summary>
		/// Custom and Google connections are saved with an empty environment; the constructor maps
		/// an empty environment back to global when such an item is edited.
		/// </summary>
		private void UpdateItemInfo()
		{
			OAuthItem.Scopes = GetScopes().ToArray();
			if (SelectedProviderCustom || SelectedProviderGoogle)
			{
				OAuthItem.ProviderEnvironment = string.Empty;
			}
		}

		private List<string> GetScopes()
		{
			List<string> scopes = new List<string>();
			lock (_lock)
			{
				if (SelectedProviderAZure)
				{
					foreach (var scope in AzureScopes)
					{
						if (!string.IsNullOrEmpty(scope.Name))
						{
							scopes.Add(scope.Name);
						}
					}
				}
				else if (SelectedProviderCustom)
				{
					foreach (var scope in CustomScopes)
					{
						if (!string.IsNullOrEmpty(scope.Name))
						{
							scopes.Add(scope.Name);
						}
					}
				}
				else if (SelectedProviderGoogle)
				{
					foreach (var scope in GoogleScopes)
					{
						if (!string.IsNullOrEmpty(scope.Name))
						{
							scopes.Add(scope.Name);
						}
					}
				}
			}
			return scopes;
		}

		/// <summary>
		/// Compares by count and membership, so order is ignored: original [a, b] and current [b,
		/// a] count as the same.
		/// </summary>
		private bool IsSameScopes()
		{
			if (!IsEditMode)
				return true;

			var newScopes = GetScopes();

			if (_origScopes.Count != newScopes.Count)
				return false;

			foreach (var item in newScopes)
			{
				if (_origScopes.Find(x => x == item) == null)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Azure and Google need at least one non-empty scope; any other provider passes.
		/// </summary>
		private bool ValidScopes()
		{
			if (SelectedProviderAZure)
			{
				return GetScopes().Count > 0;
			}
			else if (SelectedProviderGoogle)
			{
				return GetScopes().Count > 0;
			}
			return true;
		}
		#endregion
	}
}
