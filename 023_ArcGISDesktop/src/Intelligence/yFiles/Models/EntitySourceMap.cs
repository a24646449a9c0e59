/*
 * Describes one entity type in a link chart: the layer of a map that supplies the entities, the
 * key and label fields, whether duplicates are squashed, whether the source is non-spatial, and
 * node and node-label styling. LabelFieldName is forced to an empty string by every constructor
 * and after JSON deserialization, which lets GetHashCode hash it without a null check.
 */
using ArcGIS.Desktop.Intelligence.yFiles.Interfaces;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Intelligence.yFiles.Models
{
  // ReSharper disable once InconsistentNaming
  internal class EntitySourceMap : ModelWithMapAndLayerBase, IEntitySourceMap
  {
    #region Public Constructors

    public EntitySourceMap()
    {
      LabelFieldName = string.Empty;
      NodeSettings = new NodeSettings();
      NodeLabelSettings = new NodeLabelSettings();
    }

    /// <summary>
    /// Here name comes before mapUri, the reverse of EntityRelationMap's constructor, and null
    /// styling arguments fall back to new defaults.
    /// </summary>
    public EntitySourceMap(string uri, string name, string mapUri, string layerUri, string keyFieldName, string labelFieldName, bool squashDuplicates, bool isNonSpatial, NodeSettings nodeSettings = null, NodeLabelSettings nodeLabelSettings = null)
    {
      Uri = uri;
      Name = name;
      LayerUri = layerUri;
      MapUri = mapUri;
      KeyFieldName = keyFieldName;
      LabelFieldName = labelFieldName ?? string.Empty;
      SquashDuplicates = squashDuplicates;
      IsNonSpatial = isNonSpatial;
      NodeSettings = nodeSettings ?? new NodeSettings();
      NodeLabelSettings = nodeLabelSettings ?? new NodeLabelSettings();
    }

    public EntitySourceMap(IEntitySourceMap iEntitySourceMap)
    {
      Uri = iEntitySourceMap.Uri;
      Name = iEntitySourceMap.Name;
      LayerUri = iEntitySourceMap.LayerUri;
      MapUri = iEntitySourceMap.MapUri;
      KeyFieldName = iEntitySourceMap.KeyFieldName;
      LabelFieldName = iEntitySourceMap.LabelFieldName ?? string.Empty;
      SquashDuplicates = iEntitySourceMap.SquashDuplicates;
      IsNonSpatial = iEntitySourceMap.IsNonSpatial;
      // Non-null settings are shared with the source object rather than copied.
      NodeSettings = iEntitySourceMap.NodeSettings ?? new NodeSettings();
      NodeLabelSettings = iEntitySourceMap.NodeLabelSettings ?? new NodeLabelSettings();
    }

    #endregion Public Constructors

    /// <summary>
    /// Json.NET calls this after filling the properties, so a label field missing or null in stored
    /// JSON becomes an empty string.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
      LabelFieldName = LabelFieldName ?? string.Empty;
    }

    #region Public Properties

    [JsonProperty]
    public string Uri { get; private set; }

    [JsonProperty]
    public string Name { get; private set; }

    [JsonProperty]
    public string KeyFieldName { get; private set; }

    [JsonProperty]
    public string LabelFieldName { get; internal set; }

    [JsonProperty]
    public bool SquashDuplicates { get; private set; }

    [JsonProperty]
    public bool IsNonSpatial { get; private set; }

    [JsonProperty]
    public NodeSettings NodeSettings { get; internal set; }

    [JsonProperty]
    public NodeLabelSettings NodeLabelSettings { get; internal set; }

    #endregion Public Properties

    #region Public Methods

    public override int GetHashCode()
    {
      // MapUri, LayerUri and KeyFieldName have no such guarantee, so a null among them throws
      // NullReferenceException; the sum wraps on overflow in an unchecked context.
      return base.GetHashCode() + MapUri.GetHashCode() + LayerUri.GetHashCode() + KeyFieldName.GetHashCode() + LabelFieldName.GetHashCode();
    }

    public string GetShortHashCode()
    {
      return $"{GetHashCode():X8}";
    }

    #endregion Public Methods
  }
}
