/*
 * Describes one relation in a link chart: links between the entities of a source entity map and a
 * target entity map, each identified by its URI and backing field name, together with edge and
 * edge-label styling. The parameterless constructor builds default styling, the second takes every
 * value explicitly, and the third copies from any IEntityRelationMap. GetShortHashCode renders
 * GetHashCode as hex.
 */
using ArcGIS.Desktop.Intelligence.yFiles.Interfaces;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Intelligence.yFiles.Models
{
  // ReSharper disable once InconsistentNaming
  internal class EntityRelationMap : ModelWithMapBase, IEntityRelationMap
  {
    #region Public Constructors

    public EntityRelationMap()
    {
      EdgeSettings = new EdgeSettings();
      EdgeLabelSettings = new EdgeLabelSettings();
    }

    /// <summary>
    /// Parameter order puts each map URI before its backing field name, with mapUri ahead of name,
    /// unlike EntitySourceMap's constructor.
    /// </summary>
    public EntityRelationMap(string uri, string mapUri, string name, string entitySourceMapSourceUri, string sourceBackingFieldName, string entitySourceMapTargetUri, string targetBackingFieldName)
    {
      Uri = uri;
      MapUri = mapUri;
      Name = name;
      EntitySourceMapSourceBackingFieldName = sourceBackingFieldName;
      EntitySourceMapTargetBackingFieldName = targetBackingFieldName;
      EntitySourceMapSourceUri = entitySourceMapSourceUri;
      EntitySourceMapTargetUri = entitySourceMapTargetUri;
      EdgeSettings = new EdgeSettings();
      EdgeLabelSettings = new EdgeLabelSettings();
    }

    public EntityRelationMap(IEntityRelationMap iEntityRelationMap)
    {
      Uri = iEntityRelationMap.Uri;
      MapUri = iEntityRelationMap.MapUri;
      Name = iEntityRelationMap.Name;
      EntitySourceMapSourceBackingFieldName = iEntityRelationMap.EntitySourceMapSourceBackingFieldName;
      EntitySourceMapTargetBackingFieldName = iEntityRelationMap.EntitySourceMapTargetBackingFieldName;
      EntitySourceMapSourceUri = iEntityRelationMap.EntitySourceMapSourceUri;
      EntitySourceMapTargetUri = iEntityRelationMap.EntitySourceMapTargetUri;
      // The settings objects are shared with the source, not copied; only a null one is replaced
      // by fresh defaults.
      EdgeSettings = iEntityRelationMap.EdgeSettings ?? new EdgeSettings();
      EdgeLabelSettings = iEntityRelationMap.EdgeLabelSettings ?? new EdgeLabelSettings();
    }

    #endregion Public Constructors

    #region Public Properties

    [JsonProperty]
    public string Uri { get; private set; }

    [JsonProperty]
    public string Name { get; private set; }

    [JsonProperty]
    public string EntitySourceMapSourceUri { get; private set; }

    [JsonProperty]
    public string EntitySourceMapSourceBackingFieldName { get; private set; }

    [JsonProperty]
    public string EntitySourceMapTargetUri { get; private set; }

    [JsonProperty]
    public string EntitySourceMapTargetBackingFieldName { get; private set; }

    [JsonProperty]
    public EdgeSettings EdgeSettings { get; internal set; }

    [JsonProperty]
    public EdgeLabelSettings EdgeLabelSettings { get; internal set; }

    #endregion Public Properties

    #region Public Methods

    public override int GetHashCode()
    {
      // Adds the base hash and the four string hashes; the sum wraps on overflow in an unchecked
      // context, and a null string among them throws NullReferenceException.
      return base.GetHashCode() + EntitySourceMapSourceUri.GetHashCode() + EntitySourceMapSourceBackingFieldName.GetHashCode() + EntitySourceMapTargetUri.GetHashCode() + EntitySourceMapTargetBackingFieldName.GetHashCode();
    }

    public string GetShortHashCode()
    {
      // X8 gives eight upper-case hex digits, so 255 becomes "000000FF" and -1 becomes "FFFFFFFF".
      return $"{GetHashCode():X8}";
    }

    #endregion Public Methods
  }
}
