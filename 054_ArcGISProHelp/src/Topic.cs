using System.IO;
using System.Xml.Linq;

namespace ArcGIS.Pro.Help
{
  internal class Topic
  {
    /// <summary>
    /// A topic backed by its node in the contents XML.
    /// </summary>
    public Topic(XElement element)
    {
      _xmlNode = element;
    }

    internal Topic()
    {

    }

    private string _location;
    protected XElement _xmlNode;
    /// <summary>
    /// The topics title
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// The token identifying this topic.
    /// </summary>
    public string Token { get; set; }

    /// <summary>
    /// Path to the htm or HTM file containing the content.
    /// </summary>
    public virtual string Location
    {
      get
      {
        if (!string.IsNullOrEmpty(_location))
          return _location;
        // Resolved from the XML node on first read and cached. An empty result is not cached and
        // is resolved again next time.
        _location = HelpModel.GetTopicPath(_xmlNode);
        return _location;
      }
    }

    /// <summary>
    /// Access the users note
    /// </summary>
    public Note Note { get; set; }

    /// <summary>
    /// Access the users Bookmark
    /// </summary>
    public Bookmark Bookmark { get; set; }
  }

  class DisconnectedTopic : Topic
  {
    /// <summary>
    /// A disconnected topic has no Contents or search info. It is created from a bookmark whose topic is not in the contents.
    /// </summary>
    /// <param name="path">The full path to the page / html file</param>
    public DisconnectedTopic(string path)
    {
      // Token keeps the path as given, while Location is combined with the root help path.
      Token = path;
      path = Path.Combine(HelpModel.GetRootHelpPath(), path);
      _path = path;
      // This Note has no XML element, so it reads empty and ignores writes.
      Note = new Note(this);
    }

    private string _path;

    public override string Location
    {
      get
      {
        return _path;
      }
    }
  }
}
