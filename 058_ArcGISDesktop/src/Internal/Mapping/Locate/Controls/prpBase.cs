using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
{
  /// <summary>
  /// One property of a locator definition shown by a control: its property element
  /// (&lt;property ref="..." value="..."&gt; with its fields and domain, as the locator pages read them),
  /// the value read and the value edited.
  /// </summary>
  internal class prpBase : PropertyChangedBase
  {
    protected string m_value = string.Empty;

    public prpBase()
    {
    }

    /// <summary>The property's name in the definition.</summary>
    public string Ref { get; set; }

    /// <summary>The value as read from the definition.</summary>
    public string InitialValue { get; set; } = string.Empty;

    public string Value
    {
      get { return m_value; }
      set
      {
        if (SetProperty(ref m_value, value, () => Value))
          NotifyPropertyChanged("IsModified");
      }
    }

    /// <summary>Whether the value differs from the one read.</summary>
    public bool IsModified => (m_value ?? string.Empty) != (InitialValue ?? string.Empty);

    /// <summary>Reads the property's name and, with setValue, its value (as the value read, too).</summary>
    public virtual void SetFromXML(XElement elem, bool setValue = true)
    {
      if (elem == null)
        return;
      Ref = GetXmlAttribute(elem, "ref");
      if (!setValue)
        return;
      InitialValue = GetXmlAttribute(elem, "value");
      m_value = InitialValue;
      NotifyPropertyChanged("Value");
      NotifyPropertyChanged("IsModified");
    }

    /// <summary>The property element of the value, as written back to the definition.</summary>
    public virtual XElement ToXML()
    {
      return new XElement("property",
        new XAttribute("ref", Ref ?? string.Empty),
        new XAttribute("value", m_value ?? string.Empty));
    }

    /// <summary>The field elements of the property; empty when it has none.</summary>
    protected static IEnumerable<XElement> GetFieldElements(XElement elem) =>
      elem?.Element("fields")?.Elements("field") ?? Enumerable.Empty<XElement>();

    /// <summary>The choices of the property's domain; null when it has none.</summary>
    protected static IEnumerable<XElement> GetDomainElements(XElement elem) => elem?.Element("domain")?.Elements();

    /// <summary>The attribute's text; empty when the element has no such attribute.</summary>
    protected static string GetXmlAttribute(XElement elem, string name) => elem?.Attribute(name)?.Value ?? string.Empty;
  }
}
