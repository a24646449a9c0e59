/*
 * Carries one authorization request as public mutable fields: which software authorization option
 * was chosen, plus the authorization file path and password that option may need.
 */
namespace ArcGIS.Desktop.Core.Licensing.Configuration
{
    internal class AuthorizationInfo
    {
        /// <summary>
        /// A new instance starts at 0, SOFTWARE_AUTHORUZATION_UNKNOWN, until a caller sets this
        /// field.
        /// </summary>
        public SoftwareAuthorizationOption optionToAuthorize;
        public string authorizationFilePath;
        public string password;

        public enum SoftwareAuthorizationOption
        {
            SOFTWARE_AUTHORUZATION_UNKNOWN = 0,
            SOFTWARE_AUTHORUZATION_SIGN_ON = 1,
            SOFTWARE_AUTHORUZATION_AUTH_FILE = 2,
            SOFTWARE_AUTHORIZATION_SINGLE_USE = 3,
            SOFTWARE_AUTHORIZATION_CONCURRENT_USE = 4
        };

        /// <summary>
        /// The on-premises licence mode the engine reports (AuthConfiguration_GetOnPremMode); 0 is
        /// no on-premises mode.
        /// </summary>
        public enum OnPremiseLicenseMode
        {
            E4FA = 1
        };
    }
}
