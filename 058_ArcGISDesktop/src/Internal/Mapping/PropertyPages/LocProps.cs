namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>The properties of the locator the sheet edits, shared by its pages; the page showing them is their parent.</summary>
  internal class LocProps
  {
    /// <summary>The page that shows the properties.</summary>
    public LocatorPropertyPage Parent { get; private set; }

    public void SetParent(LocatorPropertyPage parent)
    {
      Parent = parent;
    }

    /// <summary>An element of the tag with the pairs as its attributes, their values' XML special characters escaped.</summary>
    internal static string specialCharsReplace(string tag, System.Collections.Generic.Dictionary<string, string> nvps)
    {
      var xml = new System.Text.StringBuilder("<" + tag);
      foreach (var nvp in nvps)
        xml.Append(' ').Append(nvp.Key).Append("=\"").Append(System.Security.SecurityElement.Escape(nvp.Value ?? string.Empty)).Append('"');
      return xml.Append("/>").ToString();
    }
  }
}
