using System;
using System.Xml.Linq;

namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// A note can only exist in conjunction with a topic. It will only exist in the most basic form as an attribute in the users note.xml file
  /// </summary>
  internal class Note : Bookmark
  {
    public Note(XElement element, Topic topic)
      : base(element, topic)
    { }
    public Note(Topic topic)
      : base(topic)
    { }

    /// <summary>
    /// The user entered note itself
    /// </summary>
    public string Text
    {
      get 
      {
        // An empty cached note is read from the XML again on every get.
        if (String.IsNullOrEmpty(_note))
        {
          string n = ReadAttribute(@"note");
          _note = n;
          return n;
        }
        else
          return _note;
      }
      set
      {
        // The value is cached even when the XML write is dropped (no element or no "note"
        // attribute).
        _note = value;
        WriteAttribute(@"note", value);
      }
    }
  }
}
