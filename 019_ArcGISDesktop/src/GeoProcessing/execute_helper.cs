using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>What running a tool hands on to the messages, results and history.</summary>
  internal static class execute_helper
  {
    /// <summary>
    /// A run wrote its outputs (the values by their data types): where one of them names a path, the project's
    /// containers read their items afresh.
    /// </summary>
    internal static void refresh_project_items(IReadOnlyList<string> types, IReadOnlyList<string> values)
    {
      if (!values.Any(it => !string.IsNullOrEmpty(it) && it != "#" && (it.Contains('\\') || it.Contains('/'))))
        return;
      var project = ArcGIS.Desktop.Core.Project.Current as ArcGIS.Desktop.Internal.Core.IInternalProject;
      foreach (var container in project?.ProjectItemContainers ?? Enumerable.Empty<ArcGIS.Desktop.Internal.Core.IProjectItemContainer>())
        _ = container.Refresh();
    }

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
