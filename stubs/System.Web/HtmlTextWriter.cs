// Stand-in for System.Web.UI.HtmlTextWriter (System.Web is not part of .NET): writes HTML tags with the
// attributes added before each tag, closing tags in reverse order.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace System.Web.UI
{
  public enum HtmlTextWriterTag
  {
    Body,
    Div,
    Head,
    Html,
    Link,
    Meta,
    Table,
    Td,
    Tr
  }

  public enum HtmlTextWriterAttribute
  {
    Class,
    Href,
    Rel,
    Type
  }

  public class HtmlTextWriter : TextWriter
  {
    private readonly TextWriter _writer;
    private readonly List<KeyValuePair<string, string>> _attributes = new List<KeyValuePair<string, string>>();
    private readonly Stack<string> _openTags = new Stack<string>();

    public HtmlTextWriter(TextWriter writer)
    {
      _writer = writer;
    }

    public override Encoding Encoding => _writer.Encoding;

    /// <summary>An attribute of the next tag that RenderBeginTag writes.</summary>
    public void AddAttribute(string name, string value) => _attributes.Add(new KeyValuePair<string, string>(name, value));

    public void AddAttribute(HtmlTextWriterAttribute key, string value) => AddAttribute(key.ToString().ToLowerInvariant(), value);

    /// <summary>Writes the opening tag with the attributes added since the last tag; meta and link have no closing tag.</summary>
    public void RenderBeginTag(HtmlTextWriterTag tag)
    {
      string name = tag.ToString().ToLowerInvariant();
      _writer.Write('<');
      _writer.Write(name);
      foreach (var attribute in _attributes)
        _writer.Write($" {attribute.Key}=\"{WebUtility.HtmlEncode(attribute.Value)}\"");
      _attributes.Clear();
      _writer.Write('>');
      _openTags.Push(tag == HtmlTextWriterTag.Meta || tag == HtmlTextWriterTag.Link ? null : name);
    }

    /// <summary>Closes the tag opened last.</summary>
    public void RenderEndTag()
    {
      string name = _openTags.Pop();
      if (name != null)
        _writer.Write($"</{name}>");
    }

    public void WriteEncodedText(string text) => _writer.Write(WebUtility.HtmlEncode(text));

    public override void Write(char value) => _writer.Write(value);

    public override void Write(string value) => _writer.Write(value);

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        _writer.Flush();
      base.Dispose(disposing);
    }
  }
}
