namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Field names are lower-case to match the service's JSON keys, and renaming one changes the
    /// JSON that is stored and exchanged.
    /// </summary>
    public class OAuthConnectionItem
    {
        // struct for the elements in 'connections' key of json returned by ListOAuthConnections
        // used for serializing and deserializing connection items to/from json
        public string connectionName;
        public string clientid;
        public string provider;
        public string environment;
        public string tenantid;
        public string authorizeURL;
        public string tokenURL;
        public string username;
        public string email;
        public bool isEditable;
        public bool isSignedIn;
        public bool fromAdmin;
        public string authenticationType;
        public string[] scopes;
        public int portNumber;
        public string cloudDriveType;
        public string onedriveUser;
        public string userPrincipalName;

        /// <summary>
        /// The parameterless form is used for deserialization. When built from a view model,
        /// isSignedIn and authenticationType are not copied and keep their default values.
        /// </summary>
        public OAuthConnectionItem(OAuthItemViewModel oauthItem = null)
        {
            if (oauthItem != null)
            {
                connectionName = oauthItem.ConnectionName;
                clientid = oauthItem.ClientID.Trim();
                provider = oauthItem.Provider;
                environment = oauthItem.ProviderEnvironment;
                tenantid = oauthItem.TenantID.Trim();
                authorizeURL = oauthItem.AuthorizeURL;
                tokenURL = oauthItem.TokenURL;
                username = oauthItem.Username;
                email = oauthItem.Email;
                isEditable = oauthItem.IsEditable;
                fromAdmin = oauthItem.FromAdmin;
                scopes = oauthItem.Scopes;
                portNumber = oauthItem.PortNumber;
                cloudDriveType = oauthItem.CloudDriveType;
                onedriveUser = oauthItem.OneDriveUser;
            }
                
        }
    }
}
