/*
 * Builds the XML operation token for deleting or creating an attribute index or creating a spatial
 * index. The constructor picks the path from the operation string. Each path loads the base
 * OperationsXml, appends child elements under its root and writes the root's OuterXml back. The
 * description is then kept in _indexDescription.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Data.DDL
{
  /// <summary>
  /// The class that lets us handle the operations of DDL object
  /// </summary>
  internal sealed class IndexToken : Token
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable CS1591
    internal IndexDescription _indexDescription;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IndexToken(string operation, IndexDescription indexDescription)
      : base(operation, indexDescription.Name)
    {
      // The delete check ignores case, while the create check below is an exact ordinal match; a
      // delete adds only the table name to the base XML.
      if (operation.Equals("DeleteAttributeIndex", StringComparison.OrdinalIgnoreCase))
      {
        var attributeIndexDescriptionTmp = indexDescription as AttributeIndexDescription;
        var xml = new XmlDocument();
        xml.LoadXml(OperationsXml);
        var root = xml.FirstChild;
        var tableNameElement = xml.CreateElement("table_name");
        tableNameElement.InnerText = attributeIndexDescriptionTmp.TableDescription.Name;
        root.AppendChild(tableNameElement);
        OperationsXml = root.OuterXml;
        _indexDescription = attributeIndexDescriptionTmp;
        return;
      }

      // Any operation string other than exactly CreateAttributeIndex takes the spatial index path.
      if (operation.Equals("CreateAttributeIndex"))
        CreateAttributeIndexToken(indexDescription as AttributeIndexDescription);
      else
        CreateSpatialIndexToken(indexDescription as SpatialIndexDescription);

      _indexDescription = indexDescription;
    }
#pragma warning restore CS1591

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void CreateAttributeIndexToken(AttributeIndexDescription attributeIndexDescription)
    {
      var xml = new XmlDocument();
      xml.LoadXml(OperationsXml);
      var root = xml.FirstChild;
      var tableNameElement = xml.CreateElement("table_name");
      tableNameElement.InnerText = attributeIndexDescription.TableDescription.Name;
      root.AppendChild(tableNameElement);
      var fields = xml.CreateElement("fields");

      // One field element is written per name, in list order: FieldNames A, B gives a fields
      // element holding field A then field B.
      foreach (var fieldName in attributeIndexDescription.FieldNames)
      {
        var field = xml.CreateElement("field");
        field.InnerText = fieldName;
        fields.AppendChild(field);
      }
      root.AppendChild(fields);

      var isAscending = xml.CreateElement("is_ascending");
      // Booleans are written as lowercase true or false rather than the True and False that
      // bool.ToString returns.
      isAscending.InnerText = attributeIndexDescription.IsAscending ? "true" : "false";
      root.AppendChild(isAscending);

      var isUnique = xml.CreateElement("is_unique");
      isUnique.InnerText = attributeIndexDescription.IsUnique ? "true" : "false";
      root.AppendChild(isUnique);

      OperationsXml = root.OuterXml;
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void CreateSpatialIndexToken(SpatialIndexDescription spatialIndexDescription)
    {
      var xml = new XmlDocument();
      xml.LoadXml(OperationsXml);
      var root = xml.FirstChild;
      var featureClassNameElement = xml.CreateElement("feature_class_name");
      // A spatial index token only names its feature class; no field list or order settings are
      // written.
      featureClassNameElement.InnerText = spatialIndexDescription.FeatureClassDescription.Name;
      root.AppendChild(featureClassNameElement);
      OperationsXml = root.OuterXml;
    }
    #pragma warning restore 1591
  }
}
