using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// The S-57 object and attribute catalogue read from S57DataDictionary.xml: each S57OBJECT
  /// (code, acronym, name) by acronym and each S57ATTRIBUTE (code, acronym, type, format,
  /// description, its ExpectedInput code/value pairs) by code.
  /// </summary>
  internal class S57DataDictionary
  {
    public S57DataDictionary( string path )
    {
      var root = XElement.Load( path );

      foreach ( var obj in root.Descendants( "S57OBJECT" ) )
      {
        var s57Object = new S57Object
        {
          Code = Int32.Parse( obj.Attribute( "code" ).Value ),
          Acronym = obj.Attribute( "acronym" ).Value.Trim(),
          Name = obj.Attribute( "name" )?.Value.Trim() ?? ""
        };
        FeatureAcronymToS57Object[s57Object.Acronym] = s57Object;
      }

      foreach ( var attr in root.Descendants( "S57ATTRIBUTE" ) )
      {
        var s57Attribute = new S57Attribute
        {
          Code = Int32.Parse( attr.Attribute( "code" ).Value ),
          Acronym = attr.Attribute( "acronym" ).Value.Trim(),
          Type = ParseType( attr.Attribute( "type" )?.Value ),
          Format = attr.Attribute( "format" )?.Value.Trim() ?? "",
          FormatIENC = attr.Attribute( "format_ienc" )?.Value.Trim() ?? "",
          Description = attr.Attribute( "description" )?.Value.Trim() ?? ""
        };
        s57Attribute.AllCodeValuesPairs = attr.Elements( "ExpectedInput" )
          .Select( e => new KeyValuePair<string, string>( e.Attribute( "code" ).Value, e.Attribute( "value" ).Value ) )
          .ToList();
        AttributeCodeToS57Attribute[s57Attribute.Code] = s57Attribute;
      }
    }

    public Dictionary<string, S57Object> FeatureAcronymToS57Object { get; } = new();

    public Dictionary<int, S57Attribute> AttributeCodeToS57Attribute { get; } = new();

    /// <summary>
    /// The type letters of the S-57 attribute catalogue (E, L, F, I, A, S); anything else is Other.
    /// </summary>
    internal static S57AttributeType ParseType( string type )
    {
      switch ( type?.Trim().ToUpper() )
      {
        case "E": return S57AttributeType.Enumerated;
        case "L": return S57AttributeType.List;
        case "F": return S57AttributeType.Float;
        case "I": return S57AttributeType.Integer;
        case "A": return S57AttributeType.CodedString;
        case "S": return S57AttributeType.FreeText;
        default: return S57AttributeType.Other;
      }
    }
  }

  /// <summary>An S-57 object class of the data dictionary.</summary>
  internal class S57Object
  {
    public int Code { get; set; }
    public string Acronym { get; set; }
    public string Name { get; set; }
  }

  /// <summary>An S-57 attribute of the data dictionary.</summary>
  internal class S57Attribute
  {
    public int Code { get; set; }
    public string Acronym { get; set; }
    public string Description { get; set; }
    public S57AttributeType Type { get; set; } = S57AttributeType.Other;
    /// <summary>The value format the attribute's text must match.</summary>
    public string Format { get; set; }
    /// <summary>The format inland ENC products use instead, where not empty.</summary>
    public string FormatIENC { get; set; }
    /// <summary>The attribute set (A, B or C) a product mapping puts the attribute in.</summary>
    public string Set { get; set; }
    public List<KeyValuePair<string, string>> AllCodeValuesPairs { get; set; } = new();
  }
}
