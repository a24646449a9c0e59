/*
 * IUnknown-based COM interface hidden from editors; it answers whether a DDE topic is supported
 * and runs a topic's command string, returning a DDEDisposition.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework.DDE
{
  [ComImport]
  [GuidAttribute("2B3FEC38-7B13-48BA-B1FE-FE7AE2945BCB")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface IDDECallback
  {
    bool OnTopicSupported(string topicName);

    DDEDisposition OnExecute(string topicName, string commandString);
  }
}
