using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Xsl;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  /// <summary>
  /// Utilities for XmlNodes.
  /// </summary>
  class XmlUtilities
  {
    /// <summary>
    /// Encodes all the attributes of an Xml node.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <param name="nameIgnoreFilter">Filter: don't report node attributes with names containing this text.</param>
    /// <returns>a string containing the encoded attributes.</returns>
    public static string EncodeAttributes(ref XmlNode node, string nameIgnoreFilter)
    {
      // Nodes such as text nodes have no attribute collection; they produce an empty string.
      if (node.Attributes == null)
        return string.Empty;

      var attributes = "";
      foreach (XmlAttribute attr in node.Attributes)
      {
        // Substring match: with the filter "xmlns", both xmlns and xmlns:prefix declarations are
        // dropped.
        if (!attr.Name.Contains(nameIgnoreFilter))
        {
          if(attributes.Length > 0)
          {
            attributes += ", ";
          }
          // Example: attributes a="1" and b="2" give "a = 1, b = 2".
          attributes += attr.Name + " = " + attr.Value;
        }
      }
      return attributes;
    }

    /// <summary>
    /// Returns whether an Xml node has a specified attribute.
    /// </summary>
    /// <param name="node">The node to test for the named attribute.</param>
    /// <param name="nodeName">The attribute name.</param>
    /// <returns>true if a node with the specified attribute, false otherwise.</returns>
    public static bool DoesNodeHaveAttribute(ref XmlNode node, string nodeName)
    {
      // An attribute that is present but has an empty value counts as absent.
      return (node.Attributes != null) && 
        (node.Attributes.Count > 0) && 
        (node.Attributes.GetNamedItem(nodeName) != null) && !node.Attributes.GetNamedItem(nodeName).Value.Equals("");
    }

    /// <summary>
    /// Gets the attribute value of an Xml node.
    /// </summary>
    /// <param name="node">The node to search for the named attribute.</param>
    /// <param name="nodeName">The attribute name.</param>
    /// <param name="defaultValue">The default attribute value when the specified attribute is not found.</param>
    /// <param name="attributeValue">The value of the desired attribute.</param>
    /// <returns>true if found, false if not found.</returns>
    public static bool GetAttributeValue(ref XmlNode node, string nodeName, string defaultValue, out string attributeValue)
    {
      bool result = DoesNodeHaveAttribute(ref node, nodeName);
      // When the attribute is missing or empty, the caller's default is returned and the method
      // returns false.
      attributeValue = result ? node.Attributes.GetNamedItem(nodeName).Value : defaultValue;
      return result;
    }

    /// <summary>
    /// Cleans invalid chars in an xml document.
    /// </summary>
    /// <param name="text">The xml document.</param>
    /// <returns>The cleaned xml document.</returns>
    public static string CleanInvalidXmlChars(string text)
    {
      // Escape any invalid xml characters.
      string cleanText = text.Replace(" & ", " &amp; ");
      // from xml spec valid chars: https://www.w3.org/TR/xml/#charsets any Unicode character, excluding the surrogate blocks, FFFE, and FFFF.
      const string re = @"[^\u0009\u000A\u000D\u0020-\uD7FF\uE000-\uFFFD\uD800-\uDFFF]|[\uD800-\uDBFF](?![\uDC00-\uDFFF])|(?<![\uD800-\uDBFF])[\uDC00-\uDFFF]";
      // Characters outside the listed ranges are removed, not escaped, so the text can change
      // length.
      return Regex.Replace(cleanText, re, "");
    }
  }

  /// <summary>
  /// Class to resolve XML resources.
  /// </summary>
  class XmlResourceResolver : XmlResolver
  {
    public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
    {
      var thisAssembly = System.Reflection.Assembly.Load("ArcGIS.Desktop.DataSourcesRaster");
      // The URI text is appended to the resource prefix, so an embedded resource must be named
      // after that prefix plus the URI.
      string templateName = $"ArcGIS.Desktop.DataSourcesRaster.ImageSupportData.{absoluteUri}";
      return thisAssembly.GetManifestResourceStream(templateName);
    }

    public override Uri ResolveUri(Uri baseUri, string relativeUri)
    {
      // Returns the relative URI unchanged, so GetEntity receives the bare name to look up among
      // the embedded resources.
      return new Uri(relativeUri, UriKind.Relative);
    }
  }

  /// <summary>
  /// ImageSupportDataModel contains the Xml document and the model to read it.
  /// </summary>
  public class ImageSupportDataModel
  {
    public bool SuccessfullyLoaded { get; set; }

    public const char SearchTermDelimiter = ' ';

    private XmlDocument _xmlDocument;

    public string DataConnectionXml { get; set; }

    public string ErrorMessage { get; set; }

    public ImageSupportDataModel(string xmlString)
    {
      SuccessfullyLoaded = false;
      // Runs synchronously despite its name; SuccessfullyLoaded and ErrorMessage are already set
      // when the constructor returns.
      InitializeAsync(xmlString);
    }

    /// <summary>
    /// Get the fullpath of the ImageSupportData directory.
    /// </summary>
    /// <returns></returns>
    public static string GetImageSupportDataResourcesFolder()
    {
      return Path.Combine(DataSourcesRasterUtils.GetRasterResourcesFolder(), "ImageSupportData");
    }

    /// <summary>
    /// Get the fullpath of the Image Support Data XSLT file.
    /// </summary>
    /// <returns></returns>
    public static string GetImageSupportDataXsltFile()
    {
      return Path.Combine(GetImageSupportDataResourcesFolder(), "NITF.xslt");
    }

    /// <summary>
    /// Extracts the ImageSupportData from the xml string and populates the XmlDocument.
    /// </summary>
    private void InitializeAsync(string xmlString)
    {
      if (xmlString == null || xmlString == "")
      {
        this.ErrorMessage = LocalResources.ImageSupportDataResources.IsdIsEmptyOrDoesNotExistErrorMessage;
        return;
      }

      // Load the style sheet.
      XmlUrlResolver resolver = new XmlUrlResolver();
      XsltArgumentList argumentList = new XsltArgumentList();
      XslCompiledTransform xslTransform = new XslCompiledTransform();

      // Extensible Stylesheet Language Transformation https://en.wikipedia.org/wiki/XSLT
      // Load the XSLT



      try
      {
        // XsltSettings(true, false) turns on the document() function and keeps embedded script
        // off.
        XsltSettings settings = new XsltSettings(true, false);
        var xsltFilePath = GetImageSupportDataXsltFile();
        // A missing stylesheet is reported through ErrorMessage and does not throw.
        if (!File.Exists(xsltFilePath))
        {
          this.ErrorMessage = LocalResources.ImageSupportDataResources.LoadXsltErrorMessage;
          SuccessfullyLoaded = false;
          return;
        }
        using (XmlReader readerXslt = XmlReader.Create(xsltFilePath))
        {
          xslTransform.Load(readerXslt, settings, resolver);
        }
      }
      catch (Exception e)
      {
        this.ErrorMessage = e.Message;
        SuccessfullyLoaded = false;
        return;
      }

      // Invalid XML characters are removed before parsing so the reader does not reject the whole
      // document.
      XmlReader reader = XmlReader.Create(new StringReader(XmlUtilities.CleanInvalidXmlChars(xmlString)));

      // Apply the XSLT to the xsidata string.
      StringWriter results = new StringWriter();
      XmlWriter transformedXslt = XmlWriter.Create(results, xslTransform.OutputSettings);
      try
      {
        xslTransform.Transform(reader, argumentList, transformedXslt, resolver);
      }
      catch (Exception e)
      {
        this.ErrorMessage = e.Message;
        SuccessfullyLoaded = false;
        return;
      }
      string docString = results.ToString();

      // Load the transformed xml string into an Xml document.
      _xmlDocument = new XmlDocument();
      // SuccessfullyLoaded becomes true only after the transformed output has been parsed into the
      // document.
      _xmlDocument.LoadXml(docString);

      SuccessfullyLoaded = true;
    }

    /// <summary>
    /// Converts the yyyyMMddHHmmss date format to yyyy-MM-ddTHH:mm:ssZ.
    /// </summary>
    /// <param name="dateValue">The string to be formatted.</param>
    /// <returns>the yyyy-MM-ddTHH:mm:ssZ formatted string on success, null on failure.</returns>
    public static string FormatDate(string dateValue)
    {
      // Requires exactly 14 digits; for example "20230115093000" becomes "2023-01-15T09:30:00Z".
      Regex dateRegex = new Regex("^[0-9]{14}$");
      if (dateRegex.Match(dateValue).Success)
      {
        string pattern = "yyyyMMddHHmmss";
        if (DateTime.TryParseExact(dateValue, pattern, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
        {
          pattern = "yyyy-MM-ddTHH:mm:ssZ";
          // The trailing Z is written as a literal, and the parsed value is not converted to UTC.
          return result.ToString(pattern, CultureInfo.InvariantCulture);
        }
      }
      return null;
    }

    /// <summary>
    /// Creates a TreeNode.
    /// </summary>
    /// <param name="childNode">The child node.</param>
    /// <param name="node">The parent tree node.</param>
    /// <returns>the TreeNode.</returns>
    private ImageSupportDataNodeViewModel CreateTreeNode(XmlNode childNode, ImageSupportDataNodeViewModel node)
    {
      // get the node attributes.
      ImageSupportDataNodeViewModel treeNode = new ImageSupportDataNodeViewModel(HasChildren(childNode) ? NodeType.Branch : NodeType.Leaf, node, this.DataConnectionXml);

      string nodeName;
      // Without a name attribute, the XML element name is used as the display name.
      bool hasName = XmlUtilities.GetAttributeValue(ref childNode, "name", childNode.Name, out nodeName);
      treeNode.Name = nodeName;

      string shortName;
      bool hasShortName = XmlUtilities.GetAttributeValue(ref childNode, "shortName", childNode.Name, out shortName);
      if (hasShortName)
      {
        treeNode.ShortName = shortName;
      }

      string info;
      if(XmlUtilities.GetAttributeValue(ref childNode, "info", string.Empty, out info))
      {
        treeNode.InfoPath = info;
        treeNode.PathExists = true;
      }

      string fullName;
      bool hasFullName = XmlUtilities.GetAttributeValue(ref childNode, "fullName", string.Empty, out fullName);
      if (hasFullName)
      {
        // Keeps only the text before the first '{' or '['; for example "Band[2]" becomes "Band".
        var arr = fullName.Split(new[] { '{', '[' });
        if (arr.Length > 0)
        {
          fullName = arr[0];
        }
        treeNode.FullName = fullName;
      }

      string fieldType;
      bool hasType = XmlUtilities.GetAttributeValue(ref childNode, "type", childNode.Name, out fieldType);
      treeNode.FieldType = fieldType;

      string icon;
      if (XmlUtilities.GetAttributeValue(ref childNode, "icon", string.Empty, out icon))
      {
        treeNode.Icon = icon;
      }

      // The attribute list is appended only when none of the known naming attributes exist, so
      // these nodes can still be told apart.
      if (!(hasName || hasShortName || hasFullName || hasType))
      {
        string encodedAttributes = XmlUtilities.EncodeAttributes(ref childNode, "xmlns");
        if (encodedAttributes.Length > 0)
        {
          treeNode.Name += " (" + encodedAttributes + ")";
        }
      }

      treeNode.Node = childNode;
      treeNode.ImageSupportDataModel = this;

      return treeNode;
    }

    /// <summary>
    /// Gets all the child nodes of a parent node,
    /// </summary>
    /// <param name="parent">the parent node.</param>
    /// <returns>an enumerable list of the children.</returns>
    public IEnumerable GetChildren(object parent)
    {

      // A null parent means the root: the document element's children are listed, or nothing if
      // loading failed.
      if (parent == null && _xmlDocument != null)
      {
        XmlElement header = _xmlDocument.DocumentElement;

        XmlNodeList lst = header.ChildNodes;

        for (int i = 0; i < lst.Count; i++)
        {
          XmlNode run = lst[i];
          var node = CreateTreeNode(run, null);
          yield return node;
        }
      }
      else if (parent is ImageSupportDataNodeViewModel)
      {
        ImageSupportDataNodeViewModel node = (ImageSupportDataNodeViewModel)parent;

        var currNode = node.Node;

        var lst = currNode.ChildNodes;
        for (int i = 0; i < lst.Count; i++)
        {
          var childNode = lst[i];
          var childTreeNode = CreateTreeNode(childNode, node);

          // format values.
          if ((childNode.FirstChild != null) && (childNode.FirstChild.Value != null))
          {
            string nodeValue = childNode.FirstChild.Value;
            childTreeNode.RawValue = nodeValue;
            // If a date value does not parse, the raw text is shown unchanged; RawValue always
            // keeps the original.
            if (childTreeNode.FieldType.Equals("date"))
            {
              string formattedValue = FormatDate(nodeValue);
              if (formattedValue != null)
              {
                nodeValue = formattedValue;
              }
            }
            else if (childTreeNode.FieldType.Equals("external") || childTreeNode.FieldType.Equals("base64"))
            {
              // External and base64 values are blanked in the tree, while RawValue keeps the
              // original data.
              nodeValue = string.Empty;
            }
            childTreeNode.Value = nodeValue;
          }
          // omit hidden fields by not yielding them.
          if (!childTreeNode.FieldType.Equals("hidden")) 
            yield return childTreeNode;
        }
      }
    }

    /// <summary>
    /// Returns whether an Xml node has child nodes,
    /// </summary>
    /// <param name="node">the node to test for children.</param>
    /// <returns>true if the node has children, false otherwise.</returns>
    public bool HasChildren(XmlNode node)
    {
      // Whether a node is a branch depends on its first child: a text first child with a value
      // means a leaf.
      return (node.ChildNodes.Count > 0) && (node.ChildNodes[0].Value == null);
    }

    /// <summary>
    /// Searches children of a parent node.
    /// </summary>
    /// <param name="searchText">the search text.</param>
    /// <param name="node">the parent node to search.</param>
    public async Task<IEnumerable> SearchChildrenAsync(string searchText, object node)
    {
      return await SearchChildren(searchText, node);
    }

    /// <summary>
    /// Seaches children by looking at the parent names and then search child nodes recursively.
    /// </summary>
    /// <param name="searchText">the search text.</param>
    /// <param name="node">The parent node.</param>
    /// <returns>returns a list of the search results.</returns>
    private async Task<List<ImageSupportDataNodeViewModel>> SearchChildren(string searchText, object node)
    {
      List<ImageSupportDataNodeViewModel> searchResults = new List<ImageSupportDataNodeViewModel>();
      var parentChildren = GetChildren(node);
      foreach (var child in parentChildren)
      {
        if (child is ImageSupportDataNodeViewModel)
        {
          // A node matches when any one of the space-separated terms matches; empty terms from
          // repeated spaces are skipped.
          foreach (string term in searchText.Split(ImageSupportDataModel.SearchTermDelimiter))
          {
            if (term.Length == 0) continue;
            // ignore the name text from the opening parenthesis on, so that the encoded attributes are not searched
            var parentChildrenNames = ((ImageSupportDataNodeViewModel)child).Name.Split('(');
            if (parentChildrenNames.Length >= 1)
            {
              if (parentChildrenNames[0].Contains(term, StringComparison.OrdinalIgnoreCase) ||
                  ((child as ImageSupportDataNodeViewModel).Value is string && ((child as ImageSupportDataNodeViewModel).Value as string).Contains(term, StringComparison.OrdinalIgnoreCase)))
              {
                if (((ImageSupportDataNodeViewModel)child).Name != "#text")
                {
                  (child as ImageSupportDataNodeViewModel).ShowNodePath = true;
                  searchResults.Add(child as ImageSupportDataNodeViewModel);
                  // Stops at the first matching term so a node is added only once.
                  break;
                }
              }
            }
          }

          // Recursion continues whether or not this node matched, so both a parent and its
          // matching descendants can appear.
          var childrenFound = await SearchChildren(searchText, (ImageSupportDataNodeViewModel)child);
          foreach (var result in childrenFound)
          {
            searchResults.Add(result);
          }
        }
      }
      return searchResults;
    }

    /// <summary>
    /// Gets the value of a child node given its hierarchical path in the xml document.
    /// Each child in the path is separated by a forward slash.
    /// </summary>
    /// <param name="nodePath">The child node path to get the value of.</param>
    /// <returns>Returns the value of the child node.</returns>
    public string GetNodeValue(string nodePath)
    {
      string[] nodeNames = nodePath.Split('/');
      ImageSupportDataNodeViewModel node = null;
      int depth = 0;
      foreach (var nodeName in nodeNames)
      {
        ++depth;
        // Each segment is searched among the children of the node matched so far; if a segment
        // does not match, an empty string is returned.
        bool found = false;
        foreach (ImageSupportDataNodeViewModel child in this.GetChildren(node))
        {
          if (child.Name == nodeName)
          {
            node = child;
            found = true;

            if (depth == nodeNames.Length)
            {
              // The last segment must be at full depth; if no path matches, an empty string is
              // returned, as it is for a matched branch node with no value.
              return node.Value?.ToString() ?? "";
            }
          }
        }
        if (!found)
          return "";
      }
      return "";
    }
  }
}
