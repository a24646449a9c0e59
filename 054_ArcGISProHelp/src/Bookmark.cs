using System.Xml.Linq;

namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// The Bookmark corresponds to the user index database.
  /// </summary>
  internal class Bookmark
  {
    #region Class

    /// <summary>
    /// A bookmark made from only an element or only a topic starts invalid. The element-plus-topic
    /// constructor keeps the initializer's true.
    /// </summary>
    public Bookmark(XElement element)
    {
      _element = element;
      _isValid = false;
    }

    public Bookmark(XElement element, Topic topic)
    {
      _element = element;
      _topic = topic;
    }

    public Bookmark(Topic topic)
    {
      _topic = topic;
      _isValid = false;
    }

    #endregion

    #region Fields

    protected string _note;
    protected XElement _element;
    protected Topic _topic;

    #endregion

    #region Properties
    /// <summary>
    /// Get the underlying node in Users Notes xml
    /// </summary>
    public XElement Element
    {
      get { return _element; }
    }
    /// <summary>
    /// You may access the underlying topic directly in case you need properties like location
    /// </summary>
    public Topic Topic
    {
      get { return _topic; }
      set { _topic = value; }
    }

    protected bool _isValid = true;
        /// <summary>
        /// Checks to see if this Bookmark is valid (its parent topic exist, backing XML node is available, etc).
        /// </summary>
        public bool IsValid
        {
            get
            {
                return _isValid;
            }
        }
    internal void SetValid()
    {
      _isValid = true;
    }
    #endregion

    #region Methods

    protected internal string ReadAttribute(string attribute)
    {
      // A missing element or attribute reads as an empty string, never null.
      if (_element == null)
        return string.Empty;
      XAttribute attr = _element.Attribute(attribute);
      if (attr != null)
        return attr.Value;
      else
        return string.Empty;
    }

    protected void WriteAttribute(string attribute, string value)
    {
      // Only an existing attribute is updated. A missing attribute is not created, and without an
      // element the write is a no-op.
      if (_element == null)
        return;
      XAttribute attr = _element.Attribute(attribute);
      if (attr != null)
        attr.Value = value;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Read the token attribute from the backing XML.
    /// </summary>
    public string Token
    {
      get { return ReadAttribute("token"); }
    }

    #endregion

    /// <summary>
    /// Attaches the backing node and marks the bookmark valid. Uninitialize reverses both, after
    /// which reads return empty and writes are ignored.
    /// </summary>
    internal void Initialize(XElement element)
    {
      _element = element;
      _isValid = true;
    }

    internal void Uninitialize()
    {
      _element = null;
      _isValid = false;
    }
  }
}
