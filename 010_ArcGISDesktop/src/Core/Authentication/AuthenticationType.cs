namespace ArcGIS.Desktop.Core.Authentication
{
    /// <summary>
    /// ArcGIS Server authentication types
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Username and password based authentication
        /// </summary>
        Basic,

        /// <summary>
        /// Open Authorization Framework version 2.0
        /// </summary>
        OAuth2,
    }
}
