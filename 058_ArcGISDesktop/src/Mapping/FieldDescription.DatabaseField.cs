using System;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public partial class FieldDescription
  {
    private readonly string _fieldXml;

    /// <summary>
    /// The table's field as the engine described it (its field XML): name, alias, type, length, precision, scale and
    /// whether it is nullable, required and editable; null for a description made without the field's XML.
    /// </summary>
    public ArcGIS.Core.Internal.CIM.Field DatabaseField => GetDatabaseField();

    public ArcGIS.Core.Internal.CIM.Field GetDatabaseField()
    {
      if (string.IsNullOrEmpty(_fieldXml))
        return null;
      var root = XDocument.Parse(_fieldXml).Root;
      if (root == null)
        return null;
      string Value(string name) => root.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
      bool Flag(string name) => bool.TryParse(Value(name), out bool flag) && flag;
      int Number(string name) => int.TryParse(Value(name), out int number) ? number : 0;
      return new ArcGIS.Core.Internal.CIM.Field
      {
        Name = Value("Name"),
        AliasName = Value("AliasName"),
        ModelName = Value("ModelName"),
        Type = Enum.TryParse(Value("Type"), out esriFieldType type) ? type : (esriFieldType)(int)Type,
        IsNullable = Flag("IsNullable"),
        Length = Number("Length"),
        Precision = Number("Precision"),
        Scale = Number("Scale"),
        Required = Flag("Required"),
        Editable = Flag("Editable"),
        DomainFixed = Flag("DomainFixed"),
      };
    }
  }
}
