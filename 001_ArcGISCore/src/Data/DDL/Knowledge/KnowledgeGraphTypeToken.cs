using System.ComponentModel;
using System.Xml;
using ArcGIS.Core.Data.Knowledge;

namespace ArcGIS.Core.Data.DDL.Knowledge
{
  /// <summary>
  /// Token used to create, modify or delete an entity type or a relationship type of a knowledge graph.
  /// Use this class with the <see cref="SchemaBuilder"/>'s Create, Modify and Delete methods.
  /// </summary>
  public sealed class KnowledgeGraphTypeToken : Token
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal KnowledgeGraphTypeDescription _knowledgeGraphTypeDescription;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal KnowledgeGraphTypeToken(string operation, KnowledgeGraphTypeDescription description, KnowledgeGraph knowledgeGraph)
      : base(operation, description.Name)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(knowledgeGraph, nameof(knowledgeGraph));
      _knowledgeGraphTypeDescription = description;

      // A delete request carries only the operation and the type name.
      if (operation.StartsWith("Delete"))
        return;

      var document = new XmlDocument();
      document.LoadXml(OperationsXml);
      XmlNode root = document.FirstChild;

      if (!string.IsNullOrEmpty(description.AliasName))
      {
        var aliasElement = document.CreateElement("type_alias");
        aliasElement.InnerText = description.AliasName.Trim();
        root.AppendChild(aliasElement);
      }

      var propertiesElement = document.CreateElement("property_descriptions");
      foreach (var propertyDescription in description.PropertyDescriptions)
      {
        propertiesElement.AppendChild(document.ImportNode(
          DDLUtil.CreateFieldXmlElement(propertyDescription, "property_description"), true));
      }
      root.AppendChild(propertiesElement);

      if (description.HasShapeDescription)
        root.AppendChild(DDLUtil.AddShapeDescription(document, description.ShapeDescription));

      OperationsXml = root.OuterXml;
    }
  }
}
