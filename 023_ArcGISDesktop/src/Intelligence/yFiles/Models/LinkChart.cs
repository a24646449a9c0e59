/*
 * Holds a link chart's persisted state: entity and relation maps keyed by string, backing field
 * names per layer URI, layout name, GraphML and its URI, and the chart's own URI and name. Built
 * for a map, it records the map's URI and derives its own URI beside it; the parameterless
 * constructor leaves both unset for JSON reads.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.yFiles.Interfaces;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace ArcGIS.Desktop.Intelligence.yFiles.Models
{
  // ReSharper disable once InconsistentNaming
  internal sealed class LinkChart : ModelWithMapBase, ILinkChart
  {
    #region Public Properties

    [JsonProperty]
    public ConcurrentDictionary<string, EntitySourceMap> EntitySourceMaps { get; internal set; } = new ConcurrentDictionary<string, EntitySourceMap>();

    [JsonProperty]
    public ConcurrentDictionary<string, EntityRelationMap> EntityRelationMaps { get; internal set; } = new ConcurrentDictionary<string, EntityRelationMap>();

    [JsonProperty]
    public ConcurrentDictionary<string, List<string>> LayerUri2BackingFieldNames { get; internal set; } = new ConcurrentDictionary<string, List<string>>();

    /// <summary>
    /// New charts start with the "Clustered" layout.
    /// </summary>
    [JsonProperty]
    public string LayoutName { get; internal set; } = "Clustered";
    #endregion Public Properties

    #region Constructors

    /// <summary>
    /// Needed for Json reads
    /// </summary>
    internal LinkChart()
    {
    }

    internal LinkChart(Map map)
    {
      MapUri = map.URI;
      Uri = _GetRandomUri(map);
    }

    #endregion Constructors

    #region Public Properties

    [JsonProperty]
    public string GraphML { get; internal set; }

    [JsonProperty]
    public string GraphMLUri { get; internal set; }

    [JsonProperty]
    public string Uri { get; private set; }

    public Guid LinkChartPropertiesGuid { get; internal set; }
    [JsonProperty]
    public string Name { get; internal set; }

    #endregion Public Properties

    #region Private Methods

    private static string _GetRandomUri(Map map)
    {
      string id = Path.GetRandomFileName().Replace(".", "");
      // GetRandomFileName gives eight characters, a dot and three more, so the id is eleven
      // characters; a new one is drawn while the module still finds a link chart by that bare id.
      while (ICAPToolsModule.FindLinkChartInternal(id) != null)
      {
        id = Path.GetRandomFileName().Replace(".", "");
      }
      // Do not use Path.Combine as it may not translate correctly.
      string uri = @"CIMPATH=LinkChart";
      int mapUriLastSlashLoc = map.URI.LastIndexOf("/");
      // Example: map URI "CIMPATH=map/map.xml" yields "CIMPATH=map/<id>.xml", while a URI with no
      // slash past position 0 keeps "CIMPATH=LinkChart/<id>.xml".
      if (mapUriLastSlashLoc > 0)
      {
        uri = map.URI.Substring(0, mapUriLastSlashLoc) ?? "";
      }
      // note: uri is a URI so needs to use "/" always (not Path.DirectorySeparatorChar)
      uri += "/" + id + ".xml";
      return uri;
    }

    #endregion Private Methods
  }
}
