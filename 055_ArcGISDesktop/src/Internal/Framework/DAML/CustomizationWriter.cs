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

    /// <summary>
    /// Adds a button for an add-in's command to the document's custom commands (replacing one of
    /// the same ID); returns the element written, or null when the command has no ID or class.
    /// </summary>
    internal XElement CreateCustomElement(string id, string caption, string smallImagePath, string largeImagePath, string tooltip,
      string disabledTooltip, string helpContextID, XElement args, string extendedCaption, string assemblyPath, string className)
    {
      if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(className))
        return null;
      XNamespace ns = _document.Root.Name.Namespace;
      XElement controls = _document.Root.Elements().FirstOrDefault(e => e.Name.LocalName == "customControls");
      if (controls == null)
        _document.Root.Add(controls = new XElement(ns + "customControls"));
      controls.Elements().Where(e => (string)e.Attribute("id") == id).Remove();
      var button = new XElement(ns + "button", new XAttribute("id", id), new XAttribute("className", className));
      void Add(string name, string value)
      {
        if (!string.IsNullOrEmpty(value))
          button.Add(new XAttribute(name, value));
      }
      Add("caption", caption);
      Add("extendedCaption", extendedCaption);
      Add("smallImage", smallImagePath);
      Add("largeImage", largeImagePath);
      Add("helpContextID", helpContextID);
      Add("assembly", assemblyPath);
      if (!string.IsNullOrEmpty(tooltip) || !string.IsNullOrEmpty(disabledTooltip))
        button.Add(new XElement(ns + "tooltip", new XElement(ns + "content", tooltip ?? string.Empty), new XElement(ns + "disabledText", disabledTooltip ?? string.Empty)));
      if (args != null)
        button.Add(new XElement(args));
      controls.Add(button);
      return button;
    }

    internal void Save(string path) => _document.Save(path);
  }
}
