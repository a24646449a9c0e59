using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core.Web;

namespace ArcGIS.Desktop.Workflow.Client
{
    /// <summary>
    /// The module's line to the server's message socket: open and close it, subscribe to jobs, send step responses.
    /// </summary>
    internal interface IWebSocketHandler
    {
        /// <summary>The socket factory defaults to the client's reconnecting socket.</summary>
        bool Open(string baseAddress, string orgId, string itemId, Func<string> generateToken, Func<string, string, IWebSocket> wsFactory = null);
        void TryReconnectWebSocket();
        void Subscribe(List<string> jobIds, string senderId = null);
        void Unsubscribe(string subscriberId, List<string> jobIds);
        void UnsubscribeAll();
        bool SendStepResponse(object response);
        bool IsMessageTooComplexForWebSocket(object response);
        void Close();
    }
}
