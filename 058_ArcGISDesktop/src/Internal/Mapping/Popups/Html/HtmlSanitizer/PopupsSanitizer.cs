using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Html.HtmlSanitizer
{
  /// <summary>
  /// The pop-ups' sanitizer: drops the tags that load other documents or plug-ins (with their content), flattens forms,
  /// and drops the link and source attributes whose scheme pop-ups do not open and styles that run script. Scripts
  /// themselves stay: the layer's author decides whether they load (PopupsSanitizerDisableJS drops them too).
  /// </summary>
  public static class PopupsSanitizer
  {
    public static string Sanitize(string html) => PopupsSanitizerRules.Sanitize(html, false);

    public static string Sanitize(HtmlDocument document) => PopupsSanitizerRules.Sanitize(document, false);
  }

  /// <summary>The pop-ups' sanitizer that also drops scripts and the event handler attributes.</summary>
  public static class PopupsSanitizerDisableJS
  {
    public static string Sanitize(string html) => PopupsSanitizerRules.Sanitize(html, true);

    public static string Sanitize(HtmlDocument document) => PopupsSanitizerRules.Sanitize(document, true);
  }

  /// <summary>What the two sanitizers do to each element and attribute.</summary>
  internal static class PopupsSanitizerRules
  {
    private static readonly HashSet<string> _removedTags = new(StringComparer.OrdinalIgnoreCase)
    { "object", "embed", "applet", "base", "meta", "link", "frame", "frameset" };

    private static readonly HashSet<string> _scriptTags = new(StringComparer.OrdinalIgnoreCase) { "script", "noscript" };

    private static readonly HashSet<string> _flattenedTags = new(StringComparer.OrdinalIgnoreCase) { "form" };

    private static readonly HashSet<string> _urlAttributes = new(StringComparer.OrdinalIgnoreCase)
    { "href", "src", "action", "formaction", "background", "poster", "data", "cite", "longdesc", "xlink:href" };

    internal static string Sanitize(string html, bool blockJavaScript)
    {
      if (string.IsNullOrEmpty(html))
        return html;
      var document = new HtmlDocument();
      document.LoadHtml(html);
      return Sanitize(document, blockJavaScript);
    }

    internal static string Sanitize(HtmlDocument document, bool blockJavaScript)
    {
      if (document?.DocumentNode == null)
        return null;
      SanitizeChildren(document.DocumentNode, blockJavaScript);
      return document.DocumentNode.OuterHtml;
    }

    private static void SanitizeChildren(HtmlNode parent, bool blockJavaScript)
    {
      foreach (var node in parent.ChildNodes.ToList())
      {
        if (node.NodeType != HtmlNodeType.Element)
          continue;
        switch (Operation(node, blockJavaScript))
        {
          case SanitizerOperation.RemoveTag:
            node.Remove();
            continue;
          case SanitizerOperation.FlattenTag:
            SanitizeChildren(node, blockJavaScript);
            foreach (var child in node.ChildNodes.ToList())
              parent.InsertBefore(child, node);
            node.Remove();
            continue;
        }
        foreach (var attribute in node.Attributes.ToList())
        {
          if (!IsAllowed(attribute, blockJavaScript))
            attribute.Remove();
        }
        SanitizeChildren(node, blockJavaScript);
      }
    }

    private static SanitizerOperation Operation(HtmlNode element, bool blockJavaScript)
    {
      if (_removedTags.Contains(element.Name) || (blockJavaScript && _scriptTags.Contains(element.Name)))
        return SanitizerOperation.RemoveTag;
      if (_flattenedTags.Contains(element.Name))
        return SanitizerOperation.FlattenTag;
      return SanitizerOperation.DoNothing;
    }

    private static bool IsAllowed(HtmlAttribute attribute, bool blockJavaScript)
    {
      if (blockJavaScript && attribute.Name.StartsWith("on", StringComparison.OrdinalIgnoreCase))
        return false;
      string value = HtmlEntity.DeEntitize(attribute.Value ?? string.Empty);
      if (_urlAttributes.Contains(attribute.Name))
        return Check(HtmlSanitizerCheckType.Url, value);
      if (string.Equals(attribute.Name, "style", StringComparison.OrdinalIgnoreCase))
        return Check(HtmlSanitizerCheckType.AllowAttribute, value);
      return true;
    }

    /// <summary>
    /// A link or source passes when it is relative, or its scheme is one pop-ups open (data images only as images);
    /// a style passes when it runs no script (no expression() and no script address).
    /// </summary>
    private static bool Check(HtmlSanitizerCheckType checkType, string value)
    {
      string compact = new string(value.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());
      if (checkType == HtmlSanitizerCheckType.AllowAttribute)
        return compact.IndexOf("expression(", StringComparison.OrdinalIgnoreCase) < 0
          && compact.IndexOf("javascript:", StringComparison.OrdinalIgnoreCase) < 0
          && compact.IndexOf("vbscript:", StringComparison.OrdinalIgnoreCase) < 0;
      if (PopupUtilities.IsBase64Image(compact))
        return true;
      int colon = compact.IndexOf(':');
      int delimiter = compact.IndexOfAny(new[] { '/', '?', '#' });
      if (colon <= 0 || (delimiter >= 0 && delimiter < colon))
        return true;
      return !PopupUtilities.IsInvalidScheme(compact.Substring(0, colon));
    }
  }
}
