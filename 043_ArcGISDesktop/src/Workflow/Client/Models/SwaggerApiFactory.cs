/*
 * Creates and caches one generated API accessor per accessor type for a single server URL, and
 * turns failed HTTP calls into workflow exceptions. GetApi runs the caller's factory only when no
 * accessor is cached. Before storing the new accessor, it sets the accessor's timeout and its
 * exception factory to ExceptionFactory. Given a response and any transport exception,
 * ExceptionFactory returns the exception to raise, or null when neither shows a failure.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Workflow.Client;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    class SwaggerApiFactory : ISwaggerApiFactory
    {
        private readonly int timeout;

        public string Url { private set; get; }

        private ConcurrentDictionary<string, IApiAccessor> apis = new ConcurrentDictionary<string, IApiAccessor>();

        public SwaggerApiFactory(string serverUrl)
        {
            Url = serverUrl;
            // When the registry lookup returns no value, 120000 is used, and the result applies to
            // every accessor this factory creates.
            timeout = RegistryUtilities.GetDWORDValue("Software\\ESRI\\ElraVo\\WorkflowManager", "Timeout").GetValueOrDefault(120000);
        }

        public T GetApi<T>(Func<string, T> apiFactory) where T : class, IApiAccessor
        {
            // Keyed by the type's GUID, so each accessor type is shared by all callers of this
            // factory, and a caller's delegate is ignored once one is cached.
            var id = typeof(T).GUID.ToString();
            if (apis.TryGetValue(id, out IApiAccessor api))
            {
                return (T)api;
            }

            var result = apiFactory.Invoke(Url);
            result.Configuration.Timeout = timeout; 
            result.ExceptionFactory = ExceptionFactory;

            // If another thread stored an accessor for this type first, that one is returned and
            // the one just built is discarded. The delegate can therefore run more than once under
            // concurrent first calls.
            if (!apis.TryAdd(id, result))
            {
                apis.TryGetValue(id, out api);
                if (!(api is null))
                {
                    return (T)api;
                }
            }

            return result;
        }

        internal Exception ExceptionFactory(string methodName, EsriHttpResponseMessage response, Exception exception)
        {
            // Only status 400 and above counts as an HTTP error; a null response or a lower status
            // falls through to the transport exception check.
            if (!(response is null) && (int)response.StatusCode >= 400)
            {
                //Bad gateway always means the Portal is down, since we used a direct connection to Workflow Manager Server.
                //The default error message displayed by proxy servers to indicate the Portal is down is not user friendly. 
                if (response.StatusCode == HttpStatusCode.BadGateway)
                {
                    return new NotConnectedException(Resources.ServerNotRunning, exception);
                }

                // Try to convert the exception into something better
                try
                {
                    string errString = null;
                    if (response.Content != null)
                    {
                        // The body is read by blocking, since this method returns its exception
                        // synchronously.
                        errString = response.Content.ReadAsStringAsync().Result;

                        JObject parsed = JObject.Parse(errString);
                        // The key is matched case-insensitively. A 404 with body
                        // {"error":{"type":"X","message":"m"}} becomes class X with message m when
                        // such a class exists. No content, or a body without the key, falls
                        // through to the unknown-error result.
                        if (parsed.TryGetValue("error", StringComparison.OrdinalIgnoreCase, out JToken errToken))
                        {
                            var error = errToken.ToObject<ServerError>();
                            if (error.Type == "PortalException")
                            {
                                // A portal error also marks the portal unavailable, then is
                                // converted like any other error.
                                WorkflowClientModule.SetPortalAvailability(false);
                                return error.AsException();
                            }
                            else
                            {
                                return error.AsException();
                            }

                        }
                    }

                    // Otherwise, we have a problem
                    Logger.Log(() => $"Unknown server error {response.StatusCode.ToString()}: {errString ?? "Null Response"}", VerbosityLevel.Info, nameof(ExceptionFactory));

                    return new WorkflowManagerServerException(Resources.UnknownError);

                }
                catch (JsonReaderException)
                {
                    // Most likely the URL the user has entered doesn't point
                    // to a Workflow Manager Server instance, so return a connection exception.
                    return new WorkflowManagerConnectionException();
                }

            }
            else if (!(exception is null))
            {
                // A WebException without an error response is reported as the server not running;
                // other failures keep their message and the original as inner exception.
                if (exception is WebException)
                {
                    return new NotConnectedException(Resources.ServerNotRunning, exception);
                }

                return new WorkflowManagerServerException(exception.Message, exception);
            }
            // Neither the response nor an exception indicated a failure.
            return null;
        }
    }
}
