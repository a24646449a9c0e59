using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal partial class toolHistoryData
  {
    /// <summary>Adds a message that the engine hands as XML (as the tool execution's OnMessage reads it).</summary>
    internal void add_message_xml(string xml) => add_message(new execute_helper.tool_message(XElement.Parse(xml)));
  }
}
