using ArcGIS.Desktop.Internal.Framework;
using System;

namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
    /// <summary>
    /// Represents client web socket connection.
    /// </summary>
    internal interface IWebSocket : IDisposable
    {
        /// <summary>
        /// Opens web socket connection.
        /// </summary>
        void Open();

        /// <summary>
        /// Closes web socket connection.
        /// </summary>
        void Close();

        /// <summary>
        /// Retry web socket connection.
        /// </summary>
        void Retry();

        /// <summary>
        /// Send a message.
        /// </summary>
        void Send(string message);

        /// <summary>
        /// Opened, Closed and Reconnected carry no data; listeners must query state themselves.
        /// </summary>
        event EventHandler Opened;

        event EventHandler Closed;

        /// <summary>
        /// Error and message events use the framework event argument types.
        /// </summary>
        event EventHandler<ErrorEventArgs> Error;

        event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Raised after a successful retry, separate from the first Opened.
        /// </summary>
        event EventHandler Reconnected;
    }
}
