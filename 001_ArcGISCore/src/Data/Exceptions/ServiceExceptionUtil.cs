/*
 * Translates COMException instances raised by native code into .NET exceptions, and gives them a
 * readable message when the error code is one of a fixed set of service and HTTP-style failures.
 * TranslateException extracts a code from the HResult through GeodatabaseExceptionUtil and looks
 * it up in a table that is built the first time ErrorCodeToMessageLookupTable is read. On a match
 * it constructs the mapped exception type from the mapped message and the original exception.
 * Codes that are not in the table are wrapped in a plain ServiceException when
 * GeodatabaseExceptionUtil reports a standard system HResult, and are otherwise handed to
 * GeodatabaseExceptionUtil.TranslateException. Any exception thrown along the way is swallowed,
 * and the input is then wrapped in a plain ServiceException; the static table field is the only
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data.Exceptions
{
    /// <summary>
    /// Helper Class used to create .NET Core exceptions 
    /// based on System.Runtime.InteropServices.COMException
    /// </summary>
    internal sealed class ServiceExceptionUtil
    {

        #region HResult processing
        
        /// <summary>
        /// These codes are matched against the value returned by
        /// GeodatabaseExceptionUtil.ParseSCodeFromHResult, not against the full HRESULT in the
        /// trailing comments. The 32 values run consecutively from 513 to 544, and each has a
        /// message constant below with the same name plus _ERROR_MSG. Adding a code takes a
        /// constant here, a message and an entry in InitializeErrorCodeToMessageLookupTable;
        /// without the entry the code takes the unmapped path in TranslateException.
        /// </summary>
        internal const int MESSAGESUPPORT_E_BAD_REQUEST = 513;//HRESULT _HRESULT_TYPEDEF_(0x80043001) 
        internal const int MESSAGESUPPORT_E_UNAUTHORIZED = 514;//HRESULT _HRESULT_TYPEDEF_(0x80043002) 
        internal const int MESSAGESUPPORT_E_FORBIDDEN = 515;//HRESULT _HRESULT_TYPEDEF_(0x80043003) 
        internal const int MESSAGESUPPORT_E_NOT_FOUND = 516;//HRESULT _HRESULT_TYPEDEF_(0x80043004) 
        internal const int MESSAGESUPPORT_E_METHOD_NOT_ALLOWED = 517;//HRESULT _HRESULT_TYPEDEF_(0x80043005) 
        internal const int MESSAGESUPPORT_E_PROXY_AUTHENTICATION_REQUIRED = 518;//HRESULT _HRESULT_TYPEDEF_(0x80043006) 
        internal const int MESSAGESUPPORT_E_REQUEST_TIMEOUT = 519;//HRESULT _HRESULT_TYPEDEF_(0x80043007) 
        internal const int MESSAGESUPPORT_E_INTERNAL_SERVER_ERROR = 520;//HRESULT _HRESULT_TYPEDEF_(0x80043008) 
        internal const int MESSAGESUPPORT_E_NOT_IMPLEMENTED = 521;//HRESULT _HRESULT_TYPEDEF_(0x80043009) 
        internal const int MESSAGESUPPORT_E_BAD_GATEWAY = 522;//HRESULT _HRESULT_TYPEDEF_(0x8004300a) 
        internal const int MESSAGESUPPORT_E_SERVICE_NOT_AVAILABLE = 523;//HRESULT _HRESULT_TYPEDEF_(0x8004300b) 
        internal const int MESSAGESUPPORT_E_UNSUPPORTED_PROTOCOL = 524;//HRESULT _HRESULT_TYPEDEF_(0x8004300c) 
        internal const int MESSAGESUPPORT_E_URL_MALFORMAT = 525;//HRESULT _HRESULT_TYPEDEF_(0x8004300d) 
        internal const int MESSAGESUPPORT_E_COULDNT_RESOLVE_PROXY = 526;//HRESULT _HRESULT_TYPEDEF_(0x8004300e) 
        internal const int MESSAGESUPPORT_E_COULDNT_RESOLVE_HOST = 527;//HRESULT _HRESULT_TYPEDEF_(0x8004300f) 
        internal const int MESSAGESUPPORT_E_COULDNT_CONNECT = 528;//HRESULT _HRESULT_TYPEDEF_(0x80043010) 
        internal const int MESSAGESUPPORT_E_REQUEST_TOLARGE = 529;//HRESULT _HRESULT_TYPEDEF_(0x80043011) 
        internal const int MESSAGESUPPORT_E_NO_CONTENT = 530;//HRESULT _HRESULT_TYPEDEF_(0x80043012u) 
        internal const int MESSAGESUPPORT_E_SSL_CACERT = 531;//HRESULT _HRESULT_TYPEDEF_(0x80043013u) 
        internal const int MESSAGESUPPORT_E_SSL_CONNECT_ERROR = 532;//HRESULT _HRESULT_TYPEDEF_(0x80043014) 
        internal const int MESSAGESUPPORT_E_SSL_PEER_CERTIFICATE = 533;//HRESULT _HRESULT_TYPEDEF_(0x80043015) 
        internal const int MESSAGESUPPORT_E_INVALID_GET_FILE = 534;//HRESULT _HRESULT_TYPEDEF_(0x80043016) 
        internal const int MESSAGESUPPORT_E_OPERATION_TIMEDOUT = 535;//HRESULT _HRESULT_TYPEDEF_(0x80043017) 
        internal const int MESSAGESUPPORT_E_MEM_ALLOC_FAILED = 536;//HRESULT _HRESULT_TYPEDEF_(0x80043018) 
        internal const int MESSAGESUPPORT_E_AUTH_TOKEN_FAILURE = 537;//HRESULT _HRESULT_TYPEDEF_(0x80043019) 
        internal const int MESSAGESUPPORT_E_AUTH_TOKEN_REQUIRED = 538;//HRESULT _HRESULT_TYPEDEF_(0x8004301a) 
        internal const int MESSAGESUPPORT_E_GET_TOKEN_FAILED = 539;//HRESULT _HRESULT_TYPEDEF_(0x8004301b) 
        internal const int MESSAGESUPPORT_E_PROXY_GATEWAY_ERROR = 540;//HRESULT _HRESULT_TYPEDEF_(0x8004301c) 
        internal const int MESSAGESUPPORT_E_NOT_ACCEPTABLE = 541;//HRESULT _HRESULT_TYPEDEF_(0x8004301d) 
        internal const int MESSAGESUPPORT_E_NOTFEDERATEDWITHACTIVEPORTAL = 542;//HRESULT _HRESULT_TYPEDEF_(0x8004301e) 
        internal const int MESSAGESUPPORT_E_CONNECTION_CANCELLED = 543;//HRESULT _HRESULT_TYPEDEF_(0x8004301f) 
        internal const int MESSAGESUPPORT_E_SLOW_DOWN = 544;//HRESULT _HRESULT_TYPEDEF_(0x80043020)

        /// <summary>
        /// Lazily built cache that stays null until the ErrorCodeToMessageLookupTable getter first
        /// runs, and is assigned only by InitializeErrorCodeToMessageLookupTable. Read it through
        /// the property rather than directly, because the field itself may still be null.
        /// </summary>
        private static IReadOnlyDictionary<int, Tuple<string, Type>> _errorCodeToMessageLookupTable;

        /// <summary>
        /// TranslateException passes these as the message argument when it constructs the mapped
        /// exception type, so editing a string here changes the text callers receive for that code.
        /// </summary>
        internal const string MESSAGESUPPORT_E_BAD_REQUEST_ERROR_MSG = "Bad syntax in request."; //HRESULT _HRESULT_TYPEDEF_(0x80043001)
        internal const string MESSAGESUPPORT_E_UNAUTHORIZED_ERROR_MSG = "Client tried to access password-protected page without proper authorization."; //HRESULT _HRESULT_TYPEDEF_(0x80043002) 
        internal const string MESSAGESUPPORT_E_FORBIDDEN_ERROR_MSG = "Resource is not available, regardless of authorization."; //HRESULT _HRESULT_TYPEDEF_(0x80043003) 
        internal const string MESSAGESUPPORT_E_NOT_FOUND_ERROR_MSG = "No resource could be found at that address."; //HRESULT _HRESULT_TYPEDEF_(0x80043004) 
        internal const string MESSAGESUPPORT_E_METHOD_NOT_ALLOWED_ERROR_MSG = "The request method (GET, POST, etc.) was not allowed for this particular resource."; //HRESULT _HRESULT_TYPEDEF_(0x80043005) 
        internal const string MESSAGESUPPORT_E_PROXY_AUTHENTICATION_REQUIRED_ERROR_MSG = "Client tried to access password-protected proxy server without proper authorization."; //HRESULT _HRESULT_TYPEDEF_(0x80043006) 
        internal const string MESSAGESUPPORT_E_REQUEST_TIMEOUT_ERROR_MSG = "The client took too long to send the request."; //HRESULT _HRESULT_TYPEDEF_(0x80043007) 
        internal const string MESSAGESUPPORT_E_INTERNAL_SERVER_ERROR_ERROR_MSG = "Generic server error message."; //HRESULT _HRESULT_TYPEDEF_(0x80043008) 
        internal const string MESSAGESUPPORT_E_NOT_IMPLEMENTED_ERROR_MSG = "Server doesn't support functionality to fulfill request."; //HRESULT _HRESULT_TYPEDEF_(0x80043009) 
        internal const string MESSAGESUPPORT_E_BAD_GATEWAY_ERROR_MSG = "Proxy server got bad address from remote server."; //HRESULT _HRESULT_TYPEDEF_(0x8004300a) 
        internal const string MESSAGESUPPORT_E_SERVICE_NOT_AVAILABLE_ERROR_MSG = "Server cannot respond due to maintenance or overloading."; //HRESULT _HRESULT_TYPEDEF_(0x8004300b) 
        internal const string MESSAGESUPPORT_E_UNSUPPORTED_PROTOCOL_ERROR_MSG = "The URL you passed in uses a protocol that is not supported."; //HRESULT _HRESULT_TYPEDEF_(0x8004300c) 
        internal const string MESSAGESUPPORT_E_URL_MALFORMAT_ERROR_MSG = "The URL was not properly formatted."; //HRESULT _HRESULT_TYPEDEF_(0x8004300d) 
        internal const string MESSAGESUPPORT_E_COULDNT_RESOLVE_PROXY_ERROR_MSG = "Couldn't resolve proxy. The given proxy host could not be resolved."; //HRESULT _HRESULT_TYPEDEF_(0x8004300e) 
        internal const string MESSAGESUPPORT_E_COULDNT_RESOLVE_HOST_ERROR_MSG = "Couldn't resolve host. The given remote host was not resolved."; //HRESULT _HRESULT_TYPEDEF_(0x8004300f) 
        internal const string MESSAGESUPPORT_E_COULDNT_CONNECT_ERROR_MSG = "Failed to connect to host or proxy."; //HRESULT _HRESULT_TYPEDEF_(0x80043010) 
        internal const string MESSAGESUPPORT_E_REQUEST_TOLARGE_ERROR_MSG = "Request entity too large."; //HRESULT _HRESULT_TYPEDEF_(0x80043011) 
        internal const string MESSAGESUPPORT_E_NO_CONTENT_ERROR_MSG = "Server has received the request but there is no content to be given for the request."; //HRESULT _HRESULT_TYPEDEF_(0x80043012u) 
        internal const string MESSAGESUPPORT_E_SSL_CACERT_ERROR_MSG = "Problem with the CA cert (invalid path / access rights)."; //HRESULT _HRESULT_TYPEDEF_(0x80043013u) 
        internal const string MESSAGESUPPORT_E_SSL_CONNECT_ERROR_ERROR_MSG = "A problem occurred somewhere in the SSL/TLS handshake."; //HRESULT _HRESULT_TYPEDEF_(0x80043014) 
        internal const string MESSAGESUPPORT_E_SSL_PEER_CERTIFICATE_ERROR_MSG = "The remote server's SSL certificate was deemed not OK."; //HRESULT _HRESULT_TYPEDEF_(0x80043015) 
        internal const string MESSAGESUPPORT_E_INVALID_GET_FILE_ERROR_MSG = "There was an error accessing the output file provided for an http GET operation."; //HRESULT _HRESULT_TYPEDEF_(0x80043016) 
        internal const string MESSAGESUPPORT_E_OPERATION_TIMEDOUT_ERROR_MSG = "The operation on the server took too long. The client has timed out."; //HRESULT _HRESULT_TYPEDEF_(0x80043017) 
        internal const string MESSAGESUPPORT_E_MEM_ALLOC_FAILED_ERROR_MSG = "Memory allocation failure."; //HRESULT _HRESULT_TYPEDEF_(0x80043018) 
        internal const string MESSAGESUPPORT_E_AUTH_TOKEN_FAILURE_ERROR_MSG = "Token-based authentication failure."; //HRESULT _HRESULT_TYPEDEF_(0x80043019) 
        internal const string MESSAGESUPPORT_E_AUTH_TOKEN_REQUIRED_ERROR_MSG = "Authentication token required."; //HRESULT _HRESULT_TYPEDEF_(0x8004301a) 
        internal const string MESSAGESUPPORT_E_GET_TOKEN_FAILED_ERROR_MSG = "Unable to acquire authentication token. Check with your GIS Server administrator to verify the token service is available and correctly configured."; //HRESULT _HRESULT_TYPEDEF_(0x8004301b) 
        internal const string MESSAGESUPPORT_E_PROXY_GATEWAY_ERROR_ERROR_MSG = "Proxy or Gateway Server did not allow the URL. Check with your LAN administrator that Proxy or Gateway server is configured to allow the URL."; //HRESULT _HRESULT_TYPEDEF_(0x8004301c) 
        internal const string MESSAGESUPPORT_E_NOT_ACCEPTABLE_ERROR_MSG = "The server is not capable of generating the response which has the content characteristics requested by the client (e.g. encoding)."; //HRESULT _HRESULT_TYPEDEF_(0x8004301d) 
        internal const string MESSAGESUPPORT_E_NOTFEDERATEDWITHACTIVEPORTAL_ERROR_MSG = "Connection to federated server attempted, but server is federated with a portal other than the active portal."; //HRESULT _HRESULT_TYPEDEF_(0x8004301e) 
        internal const string MESSAGESUPPORT_E_CONNECTION_CANCELLED_ERROR_MSG = "The connection was cancelled by the user."; //HRESULT _HRESULT_TYPEDEF_(0x8004301f) 
        internal const string MESSAGESUPPORT_E_SLOW_DOWN_ERROR_MSG = "Slow down request rate."; //HRESULT _HRESULT_TYPEDEF_(0x80043020)

        /// <summary>
        /// A second group of codes, 2305 to 2310, that live in the same table.
        /// AGS_E_CONNECTION_CANCELLED (2305) and MESSAGESUPPORT_E_CONNECTION_CANCELLED (543) are
        /// separate keys, so the two cancellation codes produce different messages.
        /// </summary>
        internal const int AGS_E_CONNECTION_CANCELLED = 2305;//HRESULT _HRESULT_TYPEDEF_(0x80040901)
        internal const int AGS_E_INSECURE_TOKENSERVICEURL = 2306;//HRESULT _HRESULT_TYPEDEF_(0x80040902)
        internal const int AGS_E_NO_CONNECT_INSECURE_TOKENSERVICEURL = 2307;//HRESULT _HRESULT_TYPEDEF_(0x80040903)
        internal const int AGS_E_SERVICE_STARTED_WITH_ERRORS = 2308;//The service started with errors
        internal const int AGS_E_REDIRECTION = 2309;//The connection URL is a redirection
        internal const int AGS_E_UPLOAD_IS_TOO_LARGE = 2310;//The file to upload is larger than the maximum upload size defined by the service

        internal const string AGS_E_CONNECTION_CANCELLED_ERROR_MSG = "AGS Connection Dialog Cancelled.";//HRESULT _HRESULT_TYPEDEF_(0x80040901)
        internal const string AGS_E_INSECURE_TOKENSERVICEURL_ERROR_MSG = "Insecure (non-https) Token Service URL.";//HRESULT _HRESULT_TYPEDEF_(0x80040902)
        /// <summary>
        /// The table refers to this constant by its exact spelling, ending in _ERROR_MSGL, so a
        /// rename must change both places.
        /// </summary>
        internal const string AGS_E_NO_CONNECT_INSECURE_TOKENSERVICEUR_ERROR_MSGL = "Did not connect due to insecure (non-https) Token Service URL.";//HRESULT _HRESULT_TYPEDEF_(0x80040903)

        /// <summary>
        /// These three have no HRESULT in the trailing comments, but their table entries work
        /// exactly like the others and map to ServiceException.
        /// </summary>
        internal const string AGS_E_SERVICE_STARTED_WITH_ERRORS_ERROR_MSG = "The service started with errors.";
        internal const string AGS_E_REDIRECTION_ERROR_MSG = "The connection URL is a redirection.";
        internal const string AGS_E_UPLOAD_IS_TOO_LARGE_ERROR_MSG = "The file to upload is larger than the maximum upload size defined by the service.";

        #endregion
        /// <summary>
        /// Helper function to translate a COMException object to a .NET Core Geodatabase Exception
        /// </summary>
        /// <param name="exObj">Input COMException to translate</param>
        /// <returns>Equivalent .NET Core Geodatabase exception</returns>
        internal static System.Exception TranslateException(COMException exObj)
        {
            // The try covers parsing, the lookup (including the one-time table build), the
            // reflective construction and the delegated translation. An exception from any of
            // these is caught below and ends in the plain ServiceException wrapper instead of
            // escaping to the caller. A null exObj throws at exObj.HResult, which is inside this
            // block, so it reaches the same fallback with null as its argument.
            try
            {
                // Table keys are compared with this parsed value, not with exObj.HResult itself,
                // so every constant in the table must be in the form that ParseSCodeFromHResult
                // produces.
                int hResult = GeodatabaseExceptionUtil.ParseSCodeFromHResult(exObj.HResult);

                // Reading the property here triggers the one-time build when the field is still
                // null. The indexer on the next line cannot miss, because ContainsKey has just
                // confirmed the key. For example, a parsed value of 516 is found and maps to "No
                // resource could be found at that address." with type ServiceException.
                if (ErrorCodeToMessageLookupTable.ContainsKey(hResult))
                {
                    // Item1 holds the message text and Item2 holds the exception type to
                    // instantiate.
                    var errorCodeMessageAndType = ErrorCodeToMessageLookupTable[hResult];
                    string message = errorCodeMessageAndType.Item1;
                    // Activator.CreateInstance picks the constructor of Item2 that matches a
                    // (string, COMException) argument list, and every table entry names
                    // ServiceException, so that type must keep such a constructor. If an entry
                    // names a type without a matching constructor, or a type that cannot be cast
                    // to ServiceException, then CreateInstance or the cast throws. The catch then
                    // turns the result into new ServiceException(exObj), without the table
                    // message.
                    return (ServiceException)System.Activator.CreateInstance(errorCodeMessageAndType.Item2, message, exObj);
                }
                // If the error code could not be mapped to a message, check if it is a 
                // standard HSID HResult returned by the native Runtime
                else if (GeodatabaseExceptionUtil.IsStandardSystemHResult(exObj))
                {
                    // Reached only for codes that are not in the table, such as a parsed value of
                    // 600. A standard system HResult is wrapped as it is, with no table message.
                    // Any other code goes to GeodatabaseExceptionUtil.TranslateException, whose
                    // result can be any Exception type, which is why this method returns
                    // System.Exception rather than ServiceException.
                    return new ServiceException(exObj);
                }
                else
                    return GeodatabaseExceptionUtil.TranslateException(exObj);

            }
            catch (Exception) // if any exception occur while obtaining the hresult, then fall-back to below
            {
                
            }

            //If here, then the COMException hresult could not be processed or translated.
            //No message could be extracted. Just pass back the input exObj but at least 
            //do so in a .NET friendly exception.
            return new ServiceException(exObj);

        }

        /// <summary>
        /// Read-only view of the code table, built on first read. Each entry pairs a message with
        /// the exception type that TranslateException instantiates for that code.
        /// </summary>
        internal static IReadOnlyDictionary<int, System.Tuple<string, System.Type>> ErrorCodeToMessageLookupTable
        {
            get
            {
                // If the build throws, the field stays null and the next read tries again, so a
                // broken table fails on every access rather than once.
                if (_errorCodeToMessageLookupTable == null)
                    InitializeErrorCodeToMessageLookupTable();
                // Reached only after a successful build, so the value returned here is never null.
                return _errorCodeToMessageLookupTable;
            }
        }
        /// <summary>
        /// Dictionary of well understood HResult code constants mapped to appropriate messages and Exception types.
        /// </summary>
        /// <remarks>
        /// Error messages have been taken from the Native error message HSIDs:
        /// MessageSupport_E_BAD_REQUEST_ERROR_MSG HRESULTs
        /// </remarks>
        private static void InitializeErrorCodeToMessageLookupTable()
        {
            // The collection initializer calls Add for each pair, so a repeated key throws
            // ArgumentException during the build. The field then stays null, and every call to
            // TranslateException falls back to the plain wrapper. All 38 entries (32
            // MESSAGESUPPORT and 6 AGS) map to ServiceException and differ only in their message.
            // The dictionary is assigned to the field only after every entry has been added, so a
            // reader never sees a partly filled table.
            _errorCodeToMessageLookupTable = new Dictionary<int, System.Tuple<string, System.Type>>()
            {
                {MESSAGESUPPORT_E_BAD_REQUEST,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_BAD_REQUEST_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043001) 
                {MESSAGESUPPORT_E_UNAUTHORIZED,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_UNAUTHORIZED_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043002) 
                {MESSAGESUPPORT_E_FORBIDDEN,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_FORBIDDEN_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043003) 
                {MESSAGESUPPORT_E_NOT_FOUND,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_NOT_FOUND_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043004) 
                {MESSAGESUPPORT_E_METHOD_NOT_ALLOWED,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_METHOD_NOT_ALLOWED_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043005) 
                {MESSAGESUPPORT_E_PROXY_AUTHENTICATION_REQUIRED,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_PROXY_AUTHENTICATION_REQUIRED_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043006) 
                {MESSAGESUPPORT_E_REQUEST_TIMEOUT,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_REQUEST_TIMEOUT_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043007) 
                {MESSAGESUPPORT_E_INTERNAL_SERVER_ERROR,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_INTERNAL_SERVER_ERROR_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043008) 
                {MESSAGESUPPORT_E_NOT_IMPLEMENTED,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_NOT_IMPLEMENTED_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043009) 
                {MESSAGESUPPORT_E_BAD_GATEWAY,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_BAD_GATEWAY_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004300a) 
                {MESSAGESUPPORT_E_SERVICE_NOT_AVAILABLE,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_SERVICE_NOT_AVAILABLE_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004300b) 
                {MESSAGESUPPORT_E_UNSUPPORTED_PROTOCOL,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_UNSUPPORTED_PROTOCOL_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004300c) 
                {MESSAGESUPPORT_E_URL_MALFORMAT,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_URL_MALFORMAT_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004300d) 
                {MESSAGESUPPORT_E_COULDNT_RESOLVE_PROXY,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_COULDNT_RESOLVE_PROXY_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004300e) 
                {MESSAGESUPPORT_E_COULDNT_RESOLVE_HOST,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_COULDNT_RESOLVE_HOST_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004300f) 
                {MESSAGESUPPORT_E_COULDNT_CONNECT,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_COULDNT_CONNECT_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043010) 
                {MESSAGESUPPORT_E_REQUEST_TOLARGE,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_REQUEST_TOLARGE_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043011) 
                {MESSAGESUPPORT_E_NO_CONTENT,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_NO_CONTENT_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043012u) 
                {MESSAGESUPPORT_E_SSL_CACERT,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_SSL_CACERT_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043013u) 
                {MESSAGESUPPORT_E_SSL_CONNECT_ERROR,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_SSL_CONNECT_ERROR_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043014) 
                {MESSAGESUPPORT_E_SSL_PEER_CERTIFICATE,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_SSL_PEER_CERTIFICATE_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043015) 
                {MESSAGESUPPORT_E_INVALID_GET_FILE,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_INVALID_GET_FILE_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043016) 
                {MESSAGESUPPORT_E_OPERATION_TIMEDOUT,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_OPERATION_TIMEDOUT_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043017) 
                {MESSAGESUPPORT_E_MEM_ALLOC_FAILED,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_MEM_ALLOC_FAILED_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043018) 
                {MESSAGESUPPORT_E_AUTH_TOKEN_FAILURE,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_AUTH_TOKEN_FAILURE_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043019) 
                {MESSAGESUPPORT_E_AUTH_TOKEN_REQUIRED,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_AUTH_TOKEN_REQUIRED_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004301a) 
                {MESSAGESUPPORT_E_GET_TOKEN_FAILED,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_GET_TOKEN_FAILED_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004301b) 
                {MESSAGESUPPORT_E_PROXY_GATEWAY_ERROR,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_PROXY_GATEWAY_ERROR_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004301c) 
                {MESSAGESUPPORT_E_NOT_ACCEPTABLE,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_NOT_ACCEPTABLE_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004301d) 
                {MESSAGESUPPORT_E_NOTFEDERATEDWITHACTIVEPORTAL,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_NOTFEDERATEDWITHACTIVEPORTAL_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004301e) 
                {MESSAGESUPPORT_E_CONNECTION_CANCELLED,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_CONNECTION_CANCELLED_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x8004301f) 
                {MESSAGESUPPORT_E_SLOW_DOWN,System.Tuple.Create<string, System.Type>(MESSAGESUPPORT_E_SLOW_DOWN_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80043020)

                {AGS_E_CONNECTION_CANCELLED,System.Tuple.Create<string, System.Type>(AGS_E_CONNECTION_CANCELLED_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80040901)
                {AGS_E_INSECURE_TOKENSERVICEURL,System.Tuple.Create<string, System.Type>(AGS_E_INSECURE_TOKENSERVICEURL_ERROR_MSG, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80040902)
                {AGS_E_NO_CONNECT_INSECURE_TOKENSERVICEURL,System.Tuple.Create<string, System.Type>(AGS_E_NO_CONNECT_INSECURE_TOKENSERVICEUR_ERROR_MSGL, typeof(ServiceException))},//HRESULT _HRESULT_TYPEDEF_(0x80040903)
                {AGS_E_SERVICE_STARTED_WITH_ERRORS,System.Tuple.Create<string, System.Type>(AGS_E_SERVICE_STARTED_WITH_ERRORS_ERROR_MSG, typeof(ServiceException))},
                {AGS_E_REDIRECTION,System.Tuple.Create<string, System.Type>(AGS_E_REDIRECTION_ERROR_MSG, typeof(ServiceException))},
                {AGS_E_UPLOAD_IS_TOO_LARGE,System.Tuple.Create<string, System.Type>(AGS_E_UPLOAD_IS_TOO_LARGE_ERROR_MSG, typeof(ServiceException))}
            };
        }
    }
}
