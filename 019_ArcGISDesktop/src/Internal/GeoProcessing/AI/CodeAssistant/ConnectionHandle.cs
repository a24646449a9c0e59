using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.GeoProcessing.AI.CodeAssistant
{
    /// <summary>
    /// One message of the code assistant's service: its status ("ok" or "error"), its kind
    /// ("status", "generate-partial", "generate-end", "install-end", ...) and its value (the
    /// strings the service sent, or a text). A message read through a connection keeps a weak
    /// reference to it, so a reply's link can cancel or continue the request.
    /// </summary>
    public class ipc_message
    {
        public readonly string status;
        public readonly string kind;
        public readonly object value;
        internal WeakReference<ConnectionHandle> _hReference;

        public ipc_message(string status, string kind, object value)
        {
            this.status = status;
            this.kind = kind;
            this.value = value;
        }

        /// <summary>Reads {"status": .., "kind": .., "value": ..} where value is a text or an array of texts.</summary>
        internal static ipc_message parse(JsonElement e, ConnectionHandle h)
        {
            string read(string name) => e.TryGetProperty(name, out var p) && p.ValueKind == JsonValueKind.String ? p.GetString() : null;
            object value = null;
            if (e.TryGetProperty("value", out var v))
                value = v.ValueKind == JsonValueKind.Array
                    ? v.EnumerateArray().Select(it => it.ValueKind == JsonValueKind.String ? it.GetString() : it.GetRawText()).ToArray()
                    : v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            return new ipc_message(read("status") ?? "error", read("kind") ?? "error", value) { _hReference = new WeakReference<ConnectionHandle>(h) };
        }

        public override string ToString() => $"{status} {kind} {this.value_as_string()}";
    }

    /// <summary>
    /// A connection to the code assistant's service at an address (on this computer the service
    /// host is started on demand). Each request is a JSON object posted to the address; the reply
    /// is one message, or a list of messages when the client pulls what the service produced.
    /// </summary>
    public class ConnectionHandle
    {
        private static readonly HttpClient _client = new HttpClient();
        private CancellationTokenSource _cts = new CancellationTokenSource();

        public ConnectionHandle(Uri location)
        {
            this.location = location;
        }

        public Uri location { get; }

        public bool IsAlive => location != null;

        /// <summary>Cancels the running request; the next request gets a new token.</summary>
        public CancellationToken Token => _cts.Token;

        public void TryCancel()
        {
            var cts = Interlocked.Exchange(ref _cts, new CancellationTokenSource());
            cts.Cancel();
        }

        private async Task<JsonElement> post(object o, CancellationToken token)
        {
            using var content = new StringContent(JsonSerializer.Serialize(o), Encoding.UTF8, "application/json");
            using var response = await _client.PostAsync(location, content, token);
            response.EnsureSuccessStatusCode();
            using var doc = JsonDocument.Parse(await response.Content.ReadAsStringAsync(token));
            return doc.RootElement.Clone();
        }

        /// <summary>Asks the service for its state; an error message when it does not answer.</summary>
        internal async Task<ipc_message> _check_init()
        {
            try
            {
                return ipc_message.parse(await post(new { cmd = "", kind = "status", message = "" }, Token), this);
            }
            catch (Exception e)
            {
                return new ipc_message("error", "error", e.Message);
            }
        }

        internal async Task<ipc_message> send_message<T>(T o)
        {
            try
            {
                return ipc_message.parse(await post(o, Token), this);
            }
            catch (Exception e)
            {
                return new ipc_message("error", "error", e.Message);
            }
        }

        /// <summary>
        /// Pulls the messages that the service produced for the request, until the request is
        /// cancelled or a message is not ok.
        /// </summary>
        internal async IAsyncEnumerable<ipc_message> pull_messages([EnumeratorCancellation] CancellationToken cancel = default)
        {
            var token = Token;
            while (!token.IsCancellationRequested && !cancel.IsCancellationRequested)
            {
                List<ipc_message> messages;
                try
                {
                    var e = await post(new { cmd = "", kind = "pull", message = "" }, token);
                    messages = e.ValueKind == JsonValueKind.Array
                        ? e.EnumerateArray().Select(it => ipc_message.parse(it, this)).ToList()
                        : new List<ipc_message> { ipc_message.parse(e, this) };
                }
                catch (OperationCanceledException)
                {
                    messages = new List<ipc_message> { new ipc_message("error", "canceled", "canceled") { _hReference = new WeakReference<ConnectionHandle>(this) } };
                }
                catch (Exception ex)
                {
                    messages = new List<ipc_message> { new ipc_message("error", "error", ex.Message) { _hReference = new WeakReference<ConnectionHandle>(this) } };
                }

                foreach (var m in messages)
                {
                    yield return m;
                    if (m.status != "ok")
                        yield break;
                }
            }
        }
    }
}
