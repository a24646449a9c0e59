/*
 * Keeps one notification web socket per handler and turns the handler's calls into JSON messages
 * on it: subscribe, unsubscribe, unsubscribe-all and step responses, each carrying a fresh token
 * from the callback given to Open. Open must run first: it builds the socket, wires its events and
 * waits for the first Opened or Error event to decide success. Incoming frames are parsed into a
 * message type, payload and timestamp and handed to MessagePublisher. The set of subscribed job
 * ids is shared state that the subscribe and unsubscribe methods update only after a send
 * succeeds, and it is replayed in one subscribe message whenever the socket reports a reconnect.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Web;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client
{
    internal sealed class WebSocketHandler : IWebSocketHandler, IDisposable
    {
        /// <summary>
        /// Receives every parsed incoming message; it can be replaced before Open so messages go to
        /// another publisher.
        /// </summary>
        internal IMessagePublisher MessagePublisher { get; set; } = new MessagePublisher();

        private IWebSocket websocket;
        /// <summary>
        /// Non-null only while Open is waiting; the Opened and Error handlers complete it, so
        /// events after Open has returned find it null and leave it alone.
        /// </summary>
        private TaskCompletionSource<bool> initTask;
        /// <summary>
        /// Called for every outgoing message, so each one carries a newly generated token rather
        /// than one fixed at Open.
        /// </summary>
        private Func<string> generateToken;
        /// <summary>
        /// Job ids this handler has sent a subscribe for and not yet unsubscribed; read by the
        /// reconnect handler to restore them.
        /// </summary>
        private ISet<string> subscribedJobs = new HashSet<string>();

        public WebSocketHandler()
        {
        }

        /// <summary>
        /// Returns true once the socket raises Opened, false if it raises Error first, and waits on
        /// the calling background thread until one of them fires.
        /// </summary>
        public bool Open(string baseAddress, string orgId, string itemId, Func<string> generateToken, Func<string, string, IWebSocket> wsFactory = null)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if(wsFactory == null)
            {
                // Without a factory, the default socket is a ReconnectingWebSocket that also
                // receives the token callback.
                wsFactory = (u, cookieURL) => new ReconnectingWebSocket(u, cookieURL, generateToken);
            }

            if (wsFactory == null)
            {
                return false;
            }

            this.generateToken = generateToken;

            string wsBaseAddress = baseAddress.Replace("http://", "ws://").Replace("https://", "wss://");
            string url = $"{wsBaseAddress}/{orgId}/{itemId}/notificationWs";
            string healthCheck = $"{baseAddress}/{orgId}/healthCheck";
            websocket = wsFactory(url, healthCheck);
            websocket.Opened += Websocket_Opened;
            websocket.Error += Websocket_Error;
            websocket.Closed += Websocket_Closed;
            websocket.MessageReceived += Websocket_MessageReceived;
            websocket.Reconnected += Websocket_Reconnected;
            // The completion source is created before Open is called on the socket, so an Opened
            // or Error event raised during that call still finds it.
            initTask = new TaskCompletionSource<bool>();
            websocket.Open();
            bool success = initTask.Task.Result;
            // Clearing it keeps later Opened or Error events, such as those from reconnect
            // attempts, from touching a finished task.
            initTask = null;
            return success;
        }

        public void TryReconnectWebSocket()
        {
            if (websocket != null)
            {
                websocket.Retry();
            }
        }

        /// <summary>
        /// Builds a message with msgType "subscribe", the job ids and a token, plus senderId only
        /// when one is given; exceptions from token generation or sending reach the caller.
        /// </summary>
        private void SubscribeInternal(List<string> jobIds, string senderId = null)
        {
            dynamic subscribeMsg = new JObject();
            subscribeMsg.msgType = "subscribe";
            subscribeMsg.jobIds = new JArray(jobIds);
            subscribeMsg.token = generateToken();
            if (senderId != null)
            {
                subscribeMsg.senderId = senderId;
            }
            websocket.Send(JsonConvert.SerializeObject(subscribeMsg));
        }

        public void Subscribe(List<string> jobIds, string senderId = null)
        {
            ThreadUtilities.EnsureBackgroundThread();

            try
            {
                SubscribeInternal(jobIds, senderId);
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to subscribe jobs " + String.Join(", ", jobIds), LogLevel.Warning, nameof(Subscribe));
                Logger.Log(() => "Cause of error: " + ex.ToString(), LogLevel.Debug, nameof(Subscribe));
                return;
            }
            // Ids are recorded only after the send succeeds; a failed send logs and leaves the set
            // unchanged.
            subscribedJobs.UnionWith(jobIds);
        }

        /// <summary>
        /// Leaves on the server any job that another notification manager still watches: for
        /// example, asking to drop {a, b} while another manager holds b sends an unsubscribe for a
        /// alone and logs b.
        /// </summary>
        public void Unsubscribe(string subscriberId, List<string> jobIds)
        {
            ThreadUtilities.EnsureBackgroundThread();

            var jobIdSet = jobIds.ToHashSet();
            // Every registered manager except the caller contributes its job ids; entries whose
            // weak reference has been collected are skipped.
            var allSubObj = WorkflowClientModule.NotificationManagers.Where(x => x.Key != subscriberId);
            var allSub = new HashSet<string>();
            foreach (var sub in allSubObj)
            {
                sub.Value.TryGetTarget(out INotificationManagerInternal nm);
                if (nm != null)
                {
                    allSub.UnionWith(nm.GetSubscribedJobIds());
                }
            }
            var filteredJobIds = jobIdSet.Except(allSub);

            // When every requested id is still in use elsewhere, nothing is sent and the tracked
            // set stays as it is.
            if (filteredJobIds.Count() < 1)
            {
                Logger.Log(() => $"Unable to unsubscribe from any jobs. Jobs in use by other subscribers: {String.Join(", ", jobIdSet)}", LogLevel.Debug, nameof(Unsubscribe));
                return;
            }
            else if (filteredJobIds.Count() != jobIdSet.Count)
            {
                Logger.Log(() => $"Unable to unsubscribe from jobs in use by other subscribers: {String.Join(", ", jobIdSet.Except(filteredJobIds))}", LogLevel.Debug, nameof(Unsubscribe));
            }

            dynamic msg = new JObject();
            msg.msgType = "unsubscribe";
            msg.jobIds = new JArray(filteredJobIds);
            msg.token = generateToken();
            try
            {
                websocket.Send(JsonConvert.SerializeObject(msg));
            } 
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to unsubscribe from jobs " + String.Join(", ", filteredJobIds), LogLevel.Warning, nameof(Unsubscribe));
                Logger.Log(() => "Cause of error: " + ex.ToString(), LogLevel.Debug, nameof(Unsubscribe));
                return;
            }
            // Only the ids actually sent are removed from the tracked set, so the ids kept for
            // other subscribers are still replayed on reconnect.
            subscribedJobs.ExceptWith(filteredJobIds);
        }

        /// <summary>
        /// Sends one message with all set to true instead of listing ids, and clears the tracked
        /// set only after the send succeeds.
        /// </summary>
        public void UnsubscribeAll()
        {
            ThreadUtilities.EnsureBackgroundThread();

            dynamic msg = new JObject();
            msg.msgType = "unsubscribe";
            msg.all = new JValue(true);
            msg.token = generateToken();
            try
            {
                websocket.Send(JsonConvert.SerializeObject(msg));
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to unsubscribe from all jobs", LogLevel.Warning, nameof(UnsubscribeAll));
                Logger.Log(() => "Cause of error: " + ex.ToString(), LogLevel.Debug, nameof(UnsubscribeAll));
                return;
            }
            subscribedJobs.Clear();
        }

        /// <summary>
        /// Serializes the response with camel-case property names, adds a token, and returns false
        /// instead of throwing when serialization, token generation or sending fails.
        /// </summary>
        public bool SendStepResponse(object response)
        {
            ThreadUtilities.EnsureBackgroundThread();

            try
            {
                var serializerSettings = new JsonSerializerSettings
                {
                    ContractResolver = new DefaultContractResolver
                    {
                        NamingStrategy = new CamelCaseNamingStrategy()
                    }
                };
                dynamic response_JObject = JObject.FromObject(response, JsonSerializer.Create(serializerSettings));
                response_JObject.token = generateToken();
                websocket.Send(JsonConvert.SerializeObject(response_JObject, serializerSettings));
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to send step reponse: " + response.ToString(), LogLevel.Warning, nameof(SendStepResponse));
                Logger.Log(() => "Cause of error: " + ex.ToString(), LogLevel.Debug, nameof(SendStepResponse));
                return false;
            }
        }

        /// <summary>
        /// Builds the same token-bearing, camel-cased JSON as SendStepResponse so the measured size
        /// matches the frame that would be sent.
        /// </summary>
        public bool IsMessageTooComplexForWebSocket(object response)
        {
            try
            {
                var serializerSettings = new JsonSerializerSettings
                {
                    ContractResolver = new DefaultContractResolver
                    {
                        NamingStrategy = new CamelCaseNamingStrategy()
                    }
                };
                dynamic response_JObject = JObject.FromObject(response, JsonSerializer.Create(serializerSettings));
                response_JObject.token = generateToken();

                string message = JsonConvert.SerializeObject(response_JObject, serializerSettings);
                StreamingMessage streamingMessage = new StreamingMessage();
                streamingMessage.MessageType = esriStreamingMessageType.esriStreamingMessageTypeText;
                streamingMessage.PayloadBytes = Encoding.UTF8.GetBytes(message);
                // The test is strictly greater than: a 1,048,576-byte UTF-8 payload passes, while
                // 1,048,577 bytes counts as too large.
                int maximumMessageSize = 1048576; // Maximum Message Payload Size (in bytes): 1 megabyte (1024 kilobytes/1048576 bytes)
                return streamingMessage.PayloadBytes.Length > maximumMessageSize;
               
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to Check Message Payload size. Cause of error: " + ex.ToString(), LogLevel.Debug, nameof(IsMessageTooComplexForWebSocket));
                // A payload that cannot be serialized is reported as too large, so callers do not
                // try to send it.
                return true;
            }
        }

        private void Websocket_Opened(object sender, EventArgs e)
        {
            Logger.Log(() => "Web socket opened", LogLevel.Debug, nameof(Websocket_Opened));
            if (initTask != null)
            {
                // TrySetResult keeps only the first outcome, so an Error following Opened cannot
                // turn a successful Open into a failure.
                initTask.TrySetResult(true);
            }
        }

        /// <summary>
        /// The type falls back to Unknown when msgType is missing or not a MessageType value, and
        /// the timestamp stays 0 unless the type is known and a convertible timestamp is present.
        /// </summary>
        private void Websocket_MessageReceived(object sender, WebSocketMessageReceivedEventArgs e)
        {
            var type = MessageType.Unknown;
            var message = JObject.Parse(e.Message);
            long timestamp = 0;
            if (message.TryGetValue("msgType", out JToken t))
            {
                try
                {
                    type = t.ToObject<MessageType>();
                } 
                catch (ArgumentException)
                {
                    Logger.Log(() => $"Unexpected msgType: {t}", LogLevel.Info, nameof(Websocket_MessageReceived));
                    type = MessageType.Unknown;
                }
            }
            Logger.Log(() => $"Message of type \"{type}\" received", LogLevel.Debug, nameof(Websocket_MessageReceived));
            // GetValue gives null when there is no message property, and that null is published as
            // the payload.
            var value = message.GetValue("message");
            if (type != MessageType.Unknown && message.TryGetValue("timestamp", out JToken timestampToken))
            {
                try
                {
                    timestamp = timestampToken.ToObject<long>();
                } 
                catch (ArgumentException)
                {
                    Logger.Log(() => "missing timestamp", LogLevel.Info, nameof(Websocket_MessageReceived));
                    timestamp = 0;
                }
            }

            MessagePublisher.Publish(type, value, timestamp);
        }

        private void Websocket_Closed(object sender, EventArgs e)
        {
            Logger.Log(() => "Web socket closed", LogLevel.Debug, nameof(Websocket_Closed));
        }

        private void Websocket_Error(object sender, WebSocketErrorEventArgs e)
        {
            // During Open this makes the wait return false; after Open has returned it only logs.
            Logger.Log(() => "Exception in web sockset: " + e.Exception.ToString(), LogLevel.Debug, nameof(Websocket_Error));
            if (initTask != null)
            {
                initTask.TrySetResult(false);
            }
        }

        /// <summary>
        /// Replays every tracked job in a single subscribe with no senderId; a failure is logged
        /// and the tracked set is left unchanged for the next reconnect.
        /// </summary>
        private void Websocket_Reconnected(object sender, EventArgs e)
        {
            if (subscribedJobs.Count < 1)
            {
                return;
            }
            Logger.Log(() => "Websocket connection was lost and reconnected - resubscribing to jobs", LogLevel.Debug, nameof(Websocket_Reconnected));
            try
            {
                SubscribeInternal(subscribedJobs.ToList());
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to resubscribe jobs", LogLevel.Warning, nameof(Websocket_Reconnected));
                Logger.Log(() => "Cause of error: " + ex.ToString(), LogLevel.Debug, nameof(Websocket_Reconnected));
            }
        }

        /// <summary>
        /// Errors from closing or disposing the socket are ignored so shutdown can go on, and a
        /// handler whose Open never ran has no socket and does nothing.
        /// </summary>
        public void Close()
        {
            try
            {
                websocket?.Close();
                websocket?.Dispose();
            }
            catch { }
        }

        ~WebSocketHandler()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }
        public void Dispose() => Dispose(true);
        /// <summary>
        /// Only the explicit Dispose path closes the socket; the finalizer passes false and so
        /// releases nothing itself.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }
    }
}
