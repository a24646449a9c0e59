/*
 * Builds, sends and decodes the workflow server's HTTP calls. A Configuration holds the base
 * address, access token, default headers and an ApiClient whose ApiHttpClient carries that address
 * and the timeout. SendRequestAsync checks path parameters, fills the query and headers from the
 * configuration and hands the JSON body to CallApiAsync. CallApiAsync substitutes path parameters,
 * builds the query string and picks one body form. The answer then goes through the exception
 * factory before Deserialize turns it into ApiResponse data. Setting BasePath replaces the
 * ApiClient, so an ApiClient assigned earlier is dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ArcGIS.Desktop.Core
{
    /// <summary>The HTTP methods the workflow server's API calls use.</summary>
    internal enum EsriHttpMethod { GET, POST, PUT, DELETE }
}

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Client
{
    /// <summary>A file part of a multipart request.</summary>
    internal class FileParameter
    {
        /// <summary>
        /// Sent as the multipart part's file name; when null, CallApiAsync uses the parameter's key
        /// instead.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Wrapped in a StreamContent, so it is read when the request is sent, from its current
        /// position.
        /// </summary>
        public Stream Content { get; set; }
    }

    /// <summary>The HTTP client of one server address; requests are sent straight over HTTP.</summary>
    internal class ApiHttpClient : EsriHttpClient
    {
        /// <summary>The Content-Disposition header of the resource at the address (relative to the base address).</summary>
        public string GetContentDisposition(string url)
        {
            // ResponseHeadersRead returns as soon as the headers arrive, without buffering the
            // body; the call blocks until then.
            using var response = SendAsync(new HttpRequestMessage(HttpMethod.Get, url), HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
            // A non-success status throws HttpRequestException here, so a failed request never
            // yields a header value.
            response.EnsureSuccessStatusCode();
            // Null when the response has no Content-Disposition header.
            return response.Content.Headers.ContentDisposition?.ToString();
        }

        /// <summary>Downloads the resource at the address to the file.</summary>
        public void DownloadAttachmentAsFile(string url, string fileLocation)
        {
            // The default completion option buffers the whole body before the status is checked.
            using var response = SendAsync(new HttpRequestMessage(HttpMethod.Get, url)).GetAwaiter().GetResult();
            response.EnsureSuccessStatusCode();
            // Created only after the status check, so a failed request leaves no file; an existing
            // file at the path is overwritten.
            using var file = File.Create(fileLocation);
            response.Content.CopyTo(file, null, CancellationToken.None);
        }
    }

    /// <summary>Builds the requests of the API classes, sends them and reads their answers.</summary>
    internal class ApiClient
    {
        /// <summary>
        /// Shared by Serialize and Deserialize: property names go out in camelCase (JobTemplateId →
        /// "jobTemplateId") and null members are left out of the JSON.
        /// </summary>
        private static readonly JsonSerializerSettings serializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };

        public ApiClient(string basePath)
        {
            RestClient = new ApiHttpClient { BaseAddress = new Uri(basePath.EndsWith("/") ? basePath : basePath + "/") };
        }

        /// <summary>
        /// Every call of this ApiClient goes through this one client; Configuration sets its
        /// Timeout.
        /// </summary>
        public ApiHttpClient RestClient { get; }

        /// <summary>
        /// Blocks the caller until CallApiAsync completes.
        /// </summary>
        public EsriHttpResponseMessage CallApi(string path, EsriHttpMethod method, List<KeyValuePair<string, string>> queryParams, object postBody,
            Dictionary<string, string> headerParams, Dictionary<string, string> formParams, IDictionary fileParams,
            Dictionary<string, string> pathParams, string contentType)
        {
            return CallApiAsync(path, method, queryParams, postBody, headerParams, formParams, fileParams, pathParams, contentType).GetAwaiter().GetResult();
        }

        public async Task<EsriHttpResponseMessage> CallApiAsync(string path, EsriHttpMethod method, List<KeyValuePair<string, string>> queryParams, object postBody,
            Dictionary<string, string> headerParams, Dictionary<string, string> formParams, IDictionary fileParams,
            Dictionary<string, string> pathParams, string contentType, CancellationToken cancellationToken = default)
        {
            // Each "{key}" in the path is replaced by the escaped value, e.g. jobId "a b" turns
            // "jobs/{jobId}" into "jobs/a%20b".
            foreach (var p in pathParams)
                path = path.Replace("{" + p.Key + "}", Uri.EscapeDataString(p.Value));
            // Keys and values are escaped, and a null value becomes empty ("name="); an empty list
            // gives an empty string and no "?" below.
            var query = string.Join("&", queryParams.Select(q => Uri.EscapeDataString(q.Key) + "=" + Uri.EscapeDataString(q.Value ?? "")));
            // Leading slashes are trimmed so the path resolves under the base address and not the
            // host root. The method name is the enum member's name, e.g. POST → "POST".
            var request = new HttpRequestMessage(new HttpMethod(method.ToString()), path.TrimStart('/') + (query.Length > 0 ? "?" + query : ""));

            // Only one body is set, chosen in this order: files as multipart, then form fields
            // URL-encoded, then raw bytes, then any other object as text.
            if (fileParams != null && fileParams.Count > 0)
            {
                var multipart = new MultipartFormDataContent();
                // Form fields become text parts ahead of the file parts.
                foreach (var f in formParams)
                    multipart.Add(new StringContent(f.Value), f.Key);
                foreach (DictionaryEntry f in fileParams)
                {
                    // A file handed over as text (ParameterToFile) holds its bytes one per character.
                    var file = f.Value as FileParameter;
                    // Latin-1 maps each character 0–255 back to one byte, so text from
                    // ParameterToFile returns to its exact bytes. Any value that is neither a
                    // FileParameter nor a string fails the cast.
                    HttpContent part = file != null ? new StreamContent(file.Content) : new ByteArrayContent(Encoding.Latin1.GetBytes((string)f.Value));
                    // The part name is always the dictionary key.
                    multipart.Add(part, (string)f.Key, file?.Name ?? (string)f.Key);
                }
                request.Content = multipart;
            }
            else if (formParams != null && formParams.Count > 0)
                request.Content = new FormUrlEncodedContent(formParams);
            else if (postBody is byte[] bytes)
                request.Content = new ByteArrayContent(bytes);
            else if (postBody != null)
                request.Content = new StringContent(postBody.ToString(), Encoding.UTF8, contentType ?? "application/json");

            // Headers the request collection refuses, such as Content-Type, go to the content
            // headers. When there is no body they are dropped.
            foreach (var h in headerParams)
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);

            // ConfigureAwait(false) lets the continuation run without the caller's context, which
            // CallApi's blocking GetResult needs. Error statuses do not throw here; callers judge
            // the status.
            var response = await RestClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // The response content is passed on unread, so the caller reads the body later.
            var result = new EsriHttpResponseMessage((long)response.StatusCode) { Content = response.Content, ReasonPhrase = response.ReasonPhrase, RequestMessage = request };
            // Only response headers are copied; content headers stay reachable through Content.
            foreach (var h in response.Headers)
                result.Headers.TryAddWithoutValidation(h.Key, h.Value);
            return result;
        }

        /// <summary>
        /// Turns one value into its query or path text. Dates use the round-trip "o" format, bools
        /// become lowercase, and lists are joined by commas with each item formatted the same way,
        /// e.g. [1,2,3] → "1,2,3". Strings are not treated as lists. Everything else uses invariant
        /// culture, so 1.5 → "1.5", and null → "".
        /// </summary>
        public string ParameterToString(object obj)
        {
            if (obj is DateTime date)
                return date.ToString("o");
            if (obj is DateTimeOffset offset)
                return offset.ToString("o");
            if (obj is bool b)
                return b ? "true" : "false";
            if (obj is IEnumerable list && !(obj is string))
                return string.Join(",", list.Cast<object>().Select(ParameterToString));
            return Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The query pairs of a parameter: one a value for "multi", else one pair (lists joined by the format's separator).</summary>
        public IEnumerable<KeyValuePair<string, string>> ParameterToKeyValuePairs(string collectionFormat, string name, object value)
        {
            // Strings are excluded because a string is itself an IEnumerable of characters.
            if (value is IEnumerable list && !(value is string))
            {
                var items = list.Cast<object>().Select(ParameterToString).ToList();
                // For "multi", ids [1,2] gives two pairs, ids=1 and ids=2.
                if (collectionFormat == "multi")
                    return items.Select(i => new KeyValuePair<string, string>(name, i)).ToList();
                // For ids [1,2], "pipes" gives "1|2" and "ssv" gives "1 2". Any other format,
                // including "csv" and "", uses commas.
                var separator = collectionFormat switch { "ssv" => " ", "tsv" => "\t", "pipes" => "|", _ => "," };
                return new[] { new KeyValuePair<string, string>(name, string.Join(separator, items)) };
            }
            // A single value gives one pair, e.g. the token that SendRequestAsync passes with
            // format "".
            return new[] { new KeyValuePair<string, string>(name, ParameterToString(value)) };
        }

        /// <summary>The file's bytes as text, one character a byte; CallApi sends them back as bytes.</summary>
        public string ParameterToFile(string name, Stream stream)
        {
            // Reads the stream from its current position to the end into memory; only the copy is
            // disposed here.
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            // Latin-1 gives one character per byte for all 256 values, so the bytes survive the
            // round trip. UTF-8 would not keep arbitrary bytes intact.
            return Encoding.Latin1.GetString(copy.ToArray());
        }

        /// <summary>
        /// Picks the first type containing "json" in any case, e.g. ["multipart/form-data",
        /// "application/json-patch+json"] → the second. If none contains it, the first is used; an
        /// empty list gives "application/json".
        /// </summary>
        public string SelectHeaderContentType(string[] contentTypes)
        {
            if (contentTypes.Length == 0)
                return "application/json";
            return contentTypes.FirstOrDefault(c => c.ToLowerInvariant().Contains("json")) ?? contentTypes[0];
        }

        /// <summary>
        /// An empty list gives null (no Accept value). If "application/json" is present in any
        /// case, only it is used; otherwise all types are joined with commas.
        /// </summary>
        public string SelectHeaderAccept(string[] accepts)
        {
            if (accepts.Length == 0)
                return null;
            if (accepts.Contains("application/json", StringComparer.OrdinalIgnoreCase))
                return "application/json";
            return string.Join(",", accepts);
        }

        public string Serialize(object obj) => JsonConvert.SerializeObject(obj, serializerSettings);

        /// <summary>
        /// Stream and byte[] are read as raw bytes, and a Stream result is a MemoryStream over
        /// them. A string is returned as read; any other type with empty or missing content gives
        /// null, else JSON is parsed with the shared settings.
        /// </summary>
        public object Deserialize(HttpResponseMessage response, Type type)
        {
            if (type == typeof(Stream) || type == typeof(byte[]))
            {
                var bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                return type == typeof(Stream) ? new MemoryStream(bytes) : bytes;
            }
            var content = response.Content?.ReadAsStringAsync().GetAwaiter().GetResult();
            if (type == typeof(string))
                return content;
            if (string.IsNullOrEmpty(content))
                return null;
            return JsonConvert.DeserializeObject(content, type, serializerSettings);
        }
    }

    /// <summary>The settings of the API classes: the server's address and client, the token and default headers.</summary>
    internal class Configuration
    {
        /// <summary>
        /// Shared instance that can be replaced as a whole.
        /// </summary>
        public static Configuration Default { get; set; } = new Configuration();

        /// <summary>Turns a failed call into an ApiException: an error status, or a request that did not complete.</summary>
        public static readonly ExceptionFactory DefaultExceptionFactory = (methodName, response, exception) =>
        {
            // A request that did not complete gets ErrorCode 0, keeping the original exception as
            // inner.
            if (exception != null)
                return new ApiException(0, $"Error calling {methodName}: {exception.Message}", exception);
            // Reached only without an exception, so response must be non-null here.
            var status = (int)response.StatusCode;
            // Status 400 and up becomes an error whose message carries the body text, e.g. 404 →
            // ErrorCode 404.
            if (status >= 400)
                return new ApiException(status, $"Error calling {methodName}: {response.Content?.ReadAsStringAsync().GetAwaiter().GetResult()}");
            // Below 400, redirects included, no error: the call counts as successful.
            return null;
        };

        private string basePath = "http://localhost/";
        /// <summary>
        /// Milliseconds: 100000 is 100 seconds.
        /// </summary>
        private int timeout = 100000;

        public Configuration()
        {
            // The constructor does not apply timeout, so the HTTP client keeps its own default
            // until Timeout or BasePath is set.
            ApiClient = new ApiClient(basePath);
        }

        public string BasePath
        {
            get => basePath;
            // Each set builds a new ApiClient and HTTP client and reapplies the stored timeout;
            // the previous ApiClient is replaced.
            set { basePath = value; ApiClient = new ApiClient(value); ApiClient.RestClient.Timeout = TimeSpan.FromMilliseconds(timeout); }
        }

        /// <summary>
        /// Assigning this directly does not change BasePath, so the two can then disagree.
        /// </summary>
        public ApiClient ApiClient { get; set; }

        /// <summary>
        /// Sent as a Bearer Authorization header by SendRequestAsync when non-empty.
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// Copied into each SendRequestAsync call's headers; Accept and Authorization there
        /// overwrite entries with the same key.
        /// </summary>
        public Dictionary<string, string> DefaultHeader { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// The indexer replaces an existing value for the same key.
        /// </summary>
        public void AddDefaultHeader(string key, string value) => DefaultHeader[key] = value;

        /// <summary>The request timeout in milliseconds.</summary>
        public int Timeout
        {
            get => timeout;
            // Applied to the current HTTP client; a later BasePath set carries it to the new one.
            set { timeout = value; ApiClient.RestClient.Timeout = TimeSpan.FromMilliseconds(value); }
        }
    }

    internal static class ApiAccessorExtensions
    {
        /// <summary>Sends one call as the generated calls do: required path parameters, token, JSON body, then the exception factory.</summary>
        public static async Task<ApiResponse<T>> SendRequestAsync<T>(this IApiAccessor api, string methodName, string path, EsriHttpMethod method,
            Dictionary<string, string> pathParams, string token, object body, CancellationToken cancellationToken = default)
        {
            // A null path value stops the call with ErrorCode 400 before anything is sent.
            foreach (var p in pathParams)
                if (p.Value == null)
                    throw new ApiException(400, $"Missing required parameter '{p.Key}' when calling {api.GetType().Name}->{methodName}");
            var configuration = api.Configuration;
            var queryParams = new List<KeyValuePair<string, string>>();
            // The token travels as the "token" query parameter.
            if (token != null) queryParams.AddRange(configuration.ApiClient.ParameterToKeyValuePairs("", "token", token));
            // A copy, so the configuration's defaults are not changed; Accept always ends up
            // "application/json".
            var headerParams = new Dictionary<string, string>(configuration.DefaultHeader) { ["Accept"] = "application/json" };
            if (!string.IsNullOrEmpty(configuration.AccessToken))
                headerParams["Authorization"] = "Bearer " + configuration.AccessToken;

            // Stays null if CallApiAsync throws, so the factory in the catch gets no response.
            EsriHttpResponseMessage response = null;
            try
            {
                // The body is sent as a JSON string. The empty form and file dictionaries make
                // CallApiAsync take the text-body branch.
                response = await configuration.ApiClient.CallApiAsync(path, method, queryParams, body == null ? null : configuration.ApiClient.Serialize(body), headerParams,
                    new Dictionary<string, string>(), new Dictionary<string, string>(), pathParams, "application/json", cancellationToken);
            }
            catch (Exception exception)
            {
                // The factory may turn the exception into an ApiException.
                var transformed = api.ExceptionFactory?.Invoke(methodName, response, exception);
                if (transformed != null) throw transformed;
                // Without a factory or a replacement, the original exception is rethrown with its
                // stack.
                throw;
            }
            // A completed call is checked again, so an error status throws through the factory.
            var error = api.ExceptionFactory?.Invoke(methodName, response, null);
            if (error != null) throw error;
            // Multi-valued headers are joined with commas into one string per name.
            return new ApiResponse<T>((int)response.StatusCode, response.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (T)configuration.ApiClient.Deserialize(response, typeof(T)));
        }
    }

    internal class ApiResponse<T>
    {
        /// <summary>
        /// Values are fixed at construction; the class has only getters.
        /// </summary>
        public ApiResponse(int statusCode, IDictionary<string, string> headers, T data)
        {
            StatusCode = statusCode;
            Headers = headers;
            Data = data;
        }

        public int StatusCode { get; }
        public IDictionary<string, string> Headers { get; }
        public T Data { get; }
    }

    internal class ApiException : Exception
    {
        public ApiException(int errorCode, string message, Exception inner = null) : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// In the shown code: 0 for a request that did not complete, 400 for a missing path
        /// parameter, otherwise the HTTP status.
        /// </summary>
        public int ErrorCode { get; }
    }

    /// <summary>Reads and writes dates as the API's "yyyy-MM-dd" dates.</summary>
    internal class OpenAPIDateConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
    {
        public OpenAPIDateConverter()
        {
            // Writes only the date part, dropping any time of day, and reads values in that same
            // form.
            DateTimeFormat = "yyyy-MM-dd";
        }
    }
}
