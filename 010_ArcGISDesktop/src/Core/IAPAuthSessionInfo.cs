using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Each field crosses as a BSTR in declaration order, so the native side must list the same
    /// five strings in the same order. The struct is passed by ref, so the callee can write values
    /// back.
    /// </summary>
    internal struct IAPAuthSessionInfo
    {
        /// <summary>
        /// The relative path of an IAP web resource, when provided, will be appended to additionalHeaderServerUrl. Can be undefined or empty string if there is no path.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string iapResourceUrl;
        /// <summary>
        /// Key of an additional header to be used when requesting an access token.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string iapAdditionalHeaderKey;

        /// <summary>
        /// Value of an additional header to be used when requesting an access token.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string iapAdditionalHeaderValue;

        /// <summary>
        /// Key of a cookie to be used for requesting the tokens for reGis
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string iapAuthSessionCookieKey;

        /// <summary>
        /// Value of a cookie to be used for requesting the tokens for reGis
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string iapAuthSessionCookieValue;
    }
}
