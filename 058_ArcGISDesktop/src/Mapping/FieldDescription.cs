using System;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// How a layer or table shows one of its fields: the field's name and type, and the alias,
  /// visibility, editability, highlighting and number format its CIM field description holds.
  /// </summary>
  public partial class FieldDescription
  {
    internal FieldDescription(CIMFieldDescription cimFieldDescription, FieldType type)
    {
      CIMFieldDescription = cimFieldDescription ?? new CIMFieldDescription();
      Type = type;
    }

    /// <summary>
    /// A description from the engine's field info: the field's XML (its type as an esriFieldType
    /// name) and the XML of its CIM field description.
    /// </summary>
    internal FieldDescription(string fieldXml, string cimFieldDescriptionXml)
      : this(string.IsNullOrEmpty(cimFieldDescriptionXml) ? null : ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(cimFieldDescriptionXml) as CIMFieldDescription,
             FieldTypeOf(fieldXml))
    {
      _fieldXml = fieldXml;
    }

    private static FieldType FieldTypeOf(string fieldXml)
    {
      string typeName = string.IsNullOrEmpty(fieldXml) ? null
        : XDocument.Parse(fieldXml).Root?.Elements().FirstOrDefault(e => e.Name.LocalName == "Type")?.Value;
      if (!Enum.TryParse(typeName, out esriFieldType type))
        throw new ArgumentException($"The field has no known type: {typeName}", nameof(fieldXml));
      return (FieldType)(int)type;
    }

    /// <summary>The CIM description the other properties read and write.</summary>
    public CIMFieldDescription CIMFieldDescription { get; }

    /// <summary>The field's name in its table.</summary>
    public string Name => CIMFieldDescription.FieldName;

    /// <summary>The field's type.</summary>
    public FieldType Type { get; }

    public string Alias
    {
      get => CIMFieldDescription.Alias;
      set => CIMFieldDescription.Alias = value;
    }

    public bool IsVisible
    {
      get => CIMFieldDescription.Visible;
      set => CIMFieldDescription.Visible = value;
    }

    public bool IsReadOnly
    {
      get => CIMFieldDescription.ReadOnly;
      set => CIMFieldDescription.ReadOnly = value;
    }

    public bool IsHighlighted
    {
      get => CIMFieldDescription.Highlight;
      set => CIMFieldDescription.Highlight = value;
    }

    public CIMNumberFormat NumberFormat
    {
      get => CIMFieldDescription.NumberFormat;
      set => CIMFieldDescription.NumberFormat = value;
    }
  }
}
