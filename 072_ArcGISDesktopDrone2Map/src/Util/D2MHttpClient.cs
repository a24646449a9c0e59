using System;
using System.Net.Http;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// What a request to a portal needs: the portal, and its token when signed in.
    /// </summary>
    internal class D2MHttpClientParams
    {
        public D2MHttpClientParams(ArcGISPortal portal)
        {
            Portal = portal;
        }

        public ArcGISPortal Portal { get; }
    }

    /// <summary>
    /// HTTP requests to a portal's REST endpoints, signed with the portal's token in the X-Esri-Authorization header.
    /// A reply is handed back as is when an HTTP response type is asked for, otherwise read from its JSON body.
    /// </summary>
    internal class D2MHttpClient : IDisposable
    {
        private readonly HttpClient _client = new HttpClient();

        private D2MHttpClient(D2MHttpClientParams clientParams)
        {
            var token = clientParams?.Portal?.GetToken();
            if (!string.IsNullOrEmpty(token))
                _client.DefaultRequestHeaders.TryAddWithoutValidation("X-Esri-Authorization", "Bearer " + token);
        }

        public static D2MHttpClient Create(D2MHttpClientParams clientParams) => new D2MHttpClient(clientParams);

        public async Task<T> GetAsync<T>(string url) where T : class
            => await ReadAsync<T>(await _client.GetAsync(url));

        public async Task<T> PostAsync<T>(string url, HttpContent content) where T : class
            => await ReadAsync<T>(await _client.PostAsync(url, content));

        private static async Task<T> ReadAsync<T>(HttpResponseMessage response) where T : class
        {
            if (response is T same)
                return same;
            if (typeof(HttpResponseMessage).IsAssignableFrom(typeof(T)))
                return new EsriHttpResponseMessage((long)response.StatusCode) { Content = response.Content, RequestMessage = response.RequestMessage } as T;
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        public void Dispose() => _client.Dispose();
    }
}
