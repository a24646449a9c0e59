/*
 * Turns streaming connection callbacks into .NET events: each callback records the connection
 * state and, except OnRetry, raises the matching event synchronously. Messages arrive as payload
 * bytes and reach subscribers as UTF-8 decoded strings.
 */
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Text;

namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
  internal class WebSocketClient : IWebSocketClient, IStreamingConnectionClient
  {
    public event EventHandler? Opened;
    public event EventHandler? Closed;
    public event EventHandler<ErrorEventArgs>? Error;
    public event EventHandler<MessageReceivedEventArgs>? MessageReceived;

    public esriStreamingConnectionState State { get; private set; }

    public void OnClose(IStreamingConnectionStatus pStatus)
    {
      State = esriStreamingConnectionState.esriStreamingConnectionStateClosed;
      Closed!(this, new EventArgs());
    }

    public void OnRetry()
    {
      // A retry only marks the connection closed and raises no Closed event, so listeners see it
      // only through State.
      State = esriStreamingConnectionState.esriStreamingConnectionStateClosed;
    }

    public void OnFail(IStreamingConnectionStatus pStatus)
    {
      State = esriStreamingConnectionState.esriStreamingConnectionStateFailed;
      // The status argument is not passed on; subscribers get an exception with no detail.
      Error!(this, new ErrorEventArgs(new Exception()));
    }

    public void OnMessage(IStreamingMessage pStreamingMessage)
    {
      var realAddInObjectProxy = pStreamingMessage as IStreamingMessageInterop;
      var message = new StreamingMessage(realAddInObjectProxy);

      byte[] b = message.PayloadBytes;
      var msg = System.Text.Encoding.UTF8.GetString(b);
      // Handlers get only the decoded string and run before the COM object is released below, so
      // nothing they receive depends on pStreamingMessage staying alive.
      MessageReceived!(this, new MessageReceivedEventArgs(msg));

      // not sure if this is needed but it seems like there are occasional COM handle exceptions that are unexplainable
      if (System.Runtime.InteropServices.Marshal.IsComObject(pStreamingMessage))
      {
        System.Runtime.InteropServices.Marshal.ReleaseComObject(pStreamingMessage);
      }
    }

    public void OnOpen()
    {
      State = esriStreamingConnectionState.esriStreamingConnectionStateOpen;
      Opened!(this, new EventArgs());
    }
  }
}
