/*
 * Carries HTTP request settings across the COM boundary in one struct. It holds a buffer size, a
 * timeout split into day, hour, minute and second fields, flags, list-valued headers and
 * single-valued headers. ComVisible exposes the struct to COM, and the fields use the default
 * sequential layout. The declared field order and each MarshalAs attribute together fix the native
 * layout, so reordering fields or changing an attribute shifts every field after it.
 */
namespace ArcGIS.Desktop.Internal.ForgeConnectionServiceContract
{
    using System.Runtime.InteropServices;

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public struct HttpParamInfo
    {

        public int buffer_size;

        /// <summary>
        /// The timeout is spread over four separate int fields, and this struct does not combine
        /// them into one duration.
        /// </summary>
        public int timeout_days;

        public int timeout_hours;

        public int timeout_minutes;

        public int timeout_seconds;

        /// <summary>
        /// VariantBool makes the flag a two-byte VARIANT_BOOL, where true is -1 and false is 0.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool allow_redirect;

        [MarshalAs(UnmanagedType.VariantBool)]
        public bool allow_overwrite;

        /// <summary>
        /// Each list-valued header crosses as a SAFEARRAY of BSTR, one string per element.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] accept_parameters;

        [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] accept_charsets;

        [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] accept_encodings;

        [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] accept_languages;

        [MarshalAsAttribute(UnmanagedType.BStr)]
        public string cache_control;

        [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] accept_connections;

        [MarshalAsAttribute(UnmanagedType.BStr)]
        public string host;

        [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] pragmas;

        [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] user_agents;

        [MarshalAs(UnmanagedType.VariantBool)]
        public bool show_dialogs;

        [MarshalAsAttribute(UnmanagedType.BStr)]
        public string content_disposition;

        [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] content_encoding;

        [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] content_language;

        /// <summary>
        /// The content length is a BSTR string rather than an integer.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.BStr)]
        public string content_length;

        [MarshalAsAttribute(UnmanagedType.BStr)]
        public string content_location;

        [MarshalAsAttribute(UnmanagedType.BStr)]
        public string content_md5;

        [MarshalAsAttribute(UnmanagedType.BStr)]
        public string content_range;

        [MarshalAsAttribute(UnmanagedType.BStr)]
        public string content_type;

        /// <summary>
        /// The add_token flag and the authorization string are separate fields, and nothing in this
        /// struct ties them together.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool add_token;

        [MarshalAsAttribute(UnmanagedType.BStr)]
        public string authorization;
    }
}
