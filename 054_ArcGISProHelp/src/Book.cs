/*
 * A contents-tree node whose child topics are loaded from its XML element on the first read of
 * Children and then cached; Topics stays null until that first read.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// The node in the contents tree
  /// </summary>
  internal class Book : Topic
  {
    private List<Topic> _children;

    public Book(XElement element)
      : base(element)
    {}

    public List<Topic> Topics
    {
      get { return _children; }
    }

    public List<Topic> Children
    {
      get
      {
        if (_children == null)
          _children = HelpModel.LoadChildren(_xmlNode);
        return _children;
      }
    }
  }
}
