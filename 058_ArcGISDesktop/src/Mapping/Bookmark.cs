using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A named place of a map: the camera, time and range its definition keeps.</summary>
  public sealed partial class Bookmark
  {
    private readonly CIMBookmark _definition;

    internal Bookmark(string mapURI, string name, CIMBookmark definition)
    {
      MapURI = mapURI;
      Name = name;
      _definition = definition;
    }

    /// <summary>The bookmark's name.</summary>
    public string Name { get; }

    /// <summary>The URI of the map the bookmark belongs to.</summary>
    public string MapURI { get; }

    /// <summary>The bookmark's picture, where one was made for it.</summary>
    internal System.Windows.Media.ImageSource Thumbnail { get; set; }

    /// <summary>The bookmark's CIM definition.</summary>
    public CIMBookmark GetDefinition() => _definition;

    /// <summary>The bookmark's CIM definition, read on the worker thread.</summary>
    public Task<CIMBookmark> GetDefinitionAsync() => QueuedTask.Run(() => _definition);
  }
}
