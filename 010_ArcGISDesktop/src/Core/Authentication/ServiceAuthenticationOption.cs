/*
 * Describes how a service connection authenticates. An abstract base holds a display name and an
 * authentication type. Basic server authentication is one shared object, while each OAuth option
 * carries provider, client, tenant, endpoint and user details, and its three flags go through a
 * custom JSON converter.
 */
using DialogsRes = ArcGIS.Desktop.Internal.Core.Properties.Resources;
using System;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Core.Authentication
{
    internal abstract class ServiceAuthenticationOption
    {
        public string Name { get; protected set; }
        public AuthenticationType AuthType { get; protected set; }
    }

    internal class BasicOption : ServiceAuthenticationOption
    {
        private static BasicOption _instance = null;
        /// <summary>
        /// Private, so the only instance comes from Instance.
        /// </summary>
        private BasicOption()
        {
            Name = DialogsRes.ServerAuthentication;
            AuthType = AuthenticationType.Basic;
        }

        /// <summary>
        /// Built on first read and reused afterwards, so the resource name is read once.
        /// </summary>
        public static BasicOption Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new BasicOption();
                return _instance;
            }
        }
    }

    internal class OAuthOption : ServiceAuthenticationOption
    {
        public string Provider { get; set; }

        public string Clientid { get; set; }

        public string TokenURL { get; set; }

        public string AuthorizeURL { get; set; }

        public string AuthenticationType { get; set; }

        public string Tenantid { get; set; }

        public string UniqueId { get; set; }

        public string Environment { get; set; }

        public string GrantType { get; set; }

        public string Username { get; set; }

        public string Email { get; set; }

        public string LoginHint { get; set; }

        [JsonConverter(typeof(JsonConverterStringToBool))]
        public bool FromAdmin { get; set; }

        [JsonConverter(typeof(JsonConverterStringToBool))]
        public bool IsSignedIn { get; set; }

        [JsonConverter(typeof(JsonConverterStringToBool))]
        public bool IsEditable { get; set; }

        /// <summary>
        /// Name is an alias for ConnectionName which is used in AGS AuthenticationManager
        /// </summary>
        public string ConnectionName { get { return Name; } set { Name = value; } }

        public OAuthOption()
        {
            // The enum is named in full because this class's string property AuthenticationType
            // hides the enum type inside its members.
            AuthType = ArcGIS.Desktop.Core.Authentication.AuthenticationType.OAuth2;
        }
    }
}
