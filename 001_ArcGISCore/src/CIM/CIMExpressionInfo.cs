/*
 * Holds a title, an expression string, a name and an ExpressionReturnType, and moves these four
 * values between the object and three formats: a binary stream, XML elements and a JSON object.
 * Each format has a read method and a write method. Each one first defers to the CIMObject base
 * and then handles the four fields in the same order, so a field added to one pair needs matching
 * changes in the other two. Property setters store the value and then raise a change notification
 * named by the XML element constant.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using System;

namespace ArcGIS.Core.CIM
{
  public class CIMExpressionInfo : CIMObject
  {
    public CIMExpressionInfo()
    {
    }

    #region CIMObject

    /// <summary>
    /// Reads the fields in exactly the order Serialize writes them: title, expression, name, then
    /// the return type as a 32-bit integer. Nothing here reads the GUID that Serialize may write
    /// first, so the stream must already be past it.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _title = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _expression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The cast accepts any integer, including one that matches no named ExpressionReturnType
      // member.
      _returnType = (ExpressionReturnType)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {

      // The GUID is written only when writeCLSID is true, and it comes before everything else. The
      // base is always called with false.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_expression, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Convert.ToInt32 writes the enum's underlying integer, which Deserialize casts back.
      writer.Write(Convert.ToInt32(_returnType));
    }

    #endregion

    #region Xml

    private const string _xml_element_Title = @"Title";
    private const string _xml_element_Expression = @"Expression";
    private const string _xml_element_Name = @"Name";
    private const string _xml_element_ReturnType = @"ReturnType";

    /// <summary>
    /// Returns true when the current element was consumed, trying the base class first. Returning
    /// false tells the caller that the element matches none of the four names here.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Title)
      {
        _title = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Expression)
      {
        _expression = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ReturnType)
      {
        _returnType = reader.ReadBasicElement<ExpressionReturnType>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Title, _title);
      writer.WriteElement(_xml_element_Expression, _expression);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_ReturnType, _returnType);
    }

    #endregion

    #region JSON

    private const string _json_property_title = @"title";
    private const string _json_property_expression = @"expression";
    private const string _json_property_name = @"name";
    private const string _json_property_returnType = @"returnType";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_title, _title);
      jObject.AddValueProperty(_json_property_expression, _expression);
      jObject.AddValueProperty(_json_property_name, _name);
      // Unlike the other three values, the return type is written through the indexer as the enum
      // member's name rather than its number. TrySetEnumMember reads it back.
      jObject[_json_property_returnType] = _returnType.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_title, ref _title);
      jObject.TrySetSimpleMember(_json_property_expression, ref _expression);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetEnumMember(_json_property_returnType, ref _returnType);
    }

    public static CIMExpressionInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMExpressionInfo>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMExpressionInfo Clone()
    {
      return ProJsonUtils.Clone<CIMExpressionInfo>(this);
    }

    #endregion
    #region Members

    private string _title;
    private string _expression;
    private string _name;
    private ExpressionReturnType _returnType;

    #endregion

    #region Properties

    /// <summary>
    /// The notification name is the XML element constant, whose text equals the property name.
    /// Renaming the constant changes both the XML tag and the notification.
    /// </summary>
    public string Title
    {
      get { return _title; }
      set { _title = value; RaisePropertyChanged(_xml_element_Title); }
    }

    public string Expression
    {
      get { return _expression; }
      set { _expression = value; RaisePropertyChanged(_xml_element_Expression); }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; RaisePropertyChanged(_xml_element_Name); }
    }

    public ExpressionReturnType ReturnType
    {
      get { return _returnType; }
      set { _returnType = value; RaisePropertyChanged(_xml_element_ReturnType); }
    }

    #endregion

    #region Internal

    internal static System.Guid CLSID { get; } = new System.Guid("BA88A995-4D1E-41ED-889B-695707927E78");

    #endregion
  }
}
