using System;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>What running a tool hands on to the messages, results and history.</summary>
  internal static class execute_helper
  {
    /// <summary>
    /// A geoprocessing message as the history keeps it: <c>&lt;msg type=".." code=".."&gt;text&lt;/msg&gt;</c>, the type
    /// being the message type's number.
    /// </summary>
    internal sealed class tool_message : IGPMessage
    {
      internal readonly XElement node;

      internal tool_message(XElement node)
      {
        this.node = node;
      }

      internal tool_message(GPMessageType type)
        : this(new XElement("msg", new XAttribute("type", (int)type)))
      {
      }

      public GPMessageType Type => int.TryParse(node.Attribute("type")?.Value, out var type) ? (GPMessageType)type : GPMessageType.Informative;

      public string Text => node.Value;

      public int ErrorCode => int.TryParse(node.Attribute("code")?.Value, out var code) ? code : 0;

      public override string ToString() => Text;
    }
  }
}
