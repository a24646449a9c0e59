using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.Framework.DAML
{
  /// <summary>Writes the user's customizations into a customization (DAML) document: its quick access toolbar.</summary>
  internal sealed class CustomizationWriter
  {
    private readonly XDocument _document;

    internal CustomizationWriter(XDocument document)
    {
      _document = document;
      if (_document.Root == null)
        _document.Add(new XElement("ArcGIS"));
    }

    /// <summary>Replaces the document's quick access toolbar with the one given as XML (a quickAccessToolbar element).</summary>
    internal void AddQAT(string qatContent)
    {
      XElement root = _document.Root;
      root.Elements().Where(e => e.Name.LocalName == "quickAccessToolbar").Remove();
      if (!string.IsNullOrEmpty(qatContent))
      {
        XElement qat = XElement.Parse(qatContent);
        if (root.Name.Namespace != XNamespace.None)
          foreach (XElement element in qat.DescendantsAndSelf())
            element.Name = root.Name.Namespace + element.Name.LocalName;
        root.Add(qat);
      }
    }

    internal void Save(string path) => _document.Save(path);
  }
}
