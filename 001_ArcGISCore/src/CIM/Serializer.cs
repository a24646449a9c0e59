using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Provides methods to upgrade and deserialize json and xml documents of the data model.
  /// </summary>
  public sealed class Serializer
  {
    /// <summary>
    /// Upgrade a JSON document from a specific data model version to the latest data model version - version 3.7.
    /// </summary>
    /// <param name="sourceVersion">Data model version.</param>
    /// <param name="inputJson">Input json</param>
    /// <returns>json for the latest data model</returns>
    /// <exception cref="System.ArgumentException">Thrown if inputJson is null or empty</exception>
    public static string UpgradeJSON(string sourceVersion, string inputJson)
    {
      // Empty input is rejected here rather than passed to the converter.
      if (string.IsNullOrEmpty(inputJson))
        throw new ArgumentException($@"The {nameof(inputJson)} argument cannot be null or empty.");

      return VersionConverter.TranslateJSON(sourceVersion, inputJson);
    }

    internal static CIMObject DeserializeXml(string inputXml)
    {
      var upgradedXml = UpgradeXML(inputXml);
      return upgradedXml.ReadCIMobjectByTypeFromXml();
    }

    internal static string UpgradeXML(string inputXml)
    {
      // Null or empty input throws, but whitespace-only input goes on to the next check and
      // returns null.
      if (string.IsNullOrEmpty(inputXml))
        throw new ArgumentException($@"The {nameof(inputXml)} argument cannot be null or empty.");

      if (string.IsNullOrWhiteSpace(inputXml))
        return null;

      // A document that already declares the current type namespace is returned unchanged without
      // being parsed.
      if (inputXml.Contains(XmlConstants.FullTypeNs))
      {
        // no upgrade needed.
        return inputXml;
      }

      using (StringReader strReader = new StringReader(inputXml))
      using (XmlTextReader reader = new XmlTextReader(strReader))
      {
        reader.WhitespaceHandling = WhitespaceHandling.All;
        // Clearing the resolver stops external resources from being fetched while the root element
        // is read.
        reader.XmlResolver = null;

        string attr;
        if (reader.MoveToContent() == XmlNodeType.Element)
        {
          // Only the root element is read; if it has no typens attribute, attr is null.
          attr = reader.GetAttribute("xmlns:typens");
          if (attr == null)
            throw new ArgumentException(@"Missing 'xmlns:typens' attribute in input xml.");
        }
        else
          throw new ArgumentException(@"Missing 'xmlns:typens' attribute in input xml.");

        var version = SerializationUtils.GetSemanticVersionFromNamespace(attr);
        var defaultXmlns = "http://www.schemas.example/ArcGIS/3.7.0";
        var currentVersion = SerializationUtils.GetSemanticVersionFromNamespace(defaultXmlns);
        // A newer major version cannot be converted down and is rejected; newer minor or patch
        // versions pass.
        if (version.Major > currentVersion.Major)
          throw new ArgumentException("Input xml has 'xmlns:typens' attribute with in compatible major version. Major version should be less than are equal to the current version.");

        // check if the upgrade is necessary
        if (version >= currentVersion)
        {
          // no upgrade needed.
          return inputXml;
        }
      }

      // The source version is given as null, leaving the converter to find it from the document.
      return VersionConverter.TranslateXML(null, inputXml);
    }
  }
}
