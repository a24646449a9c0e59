/*
 * Describes one key-number group: a name, a delimiter string, a horizontal alignment, minimum and
 * maximum line counts, a reset type and a numbering method. All of it moves through XML, JSON and
 * a binary stream, with the base class always handled first. Enum fields are stored as member
 * names in JSON but as integers in binary. Renaming enum members therefore affects JSON data,
 * while renumbering them affects binary data. Each setter raises a change notification named after
 * its XML element.
 */
using System;
using System.Xml;

using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMMaplexKeyNumberGroup : CIMObject
  {
    /// <summary>
    /// Class identifier written before the binary fields when writeCLSID is true.
    /// </summary>
    internal static readonly Guid CLSID = new Guid(0xA5418D03, 0xCFAF, 0x4CD0, 0x93, 0x81, 0x2C, 0xE5, 0xC5, 0x7E, 0x8A, 0x9B);

    private const string _xml_element_DelimiterCharacter = "DelimiterCharacter";
    private const string _xml_element_HorizontalAlignment = "HorizontalAlignment";
    private const string _xml_element_MaximumNumberOfLines = "MaximumNumberOfLines";
    private const string _xml_element_MinimumNumberOfLines = "MinimumNumberOfLines";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_NumberResetType = "NumberResetType";
    private const string _xml_element_KeyNumberMethod = "KeyNumberMethod";
    private const string _json_property_delimiterCharacter = "delimiterCharacter";
    private const string _json_property_horizontalAlignment = "horizontalAlignment";
    private const string _json_property_maximumNumberOfLines = "maximumNumberOfLines";
    private const string _json_property_minimumNumberOfLines = "minimumNumberOfLines";
    private const string _json_property_name = "name";
    private const string _json_property_numberResetType = "numberResetType";
    private const string _json_property_keyNumberMethod = "keyNumberMethod";

    /// <summary>
    /// The initial values here (".", Left, 80, 2) are what an object keeps when a source leaves a
    /// field out. The JSON writer passes 80 and 2 as its defaults to match.
    /// </summary>
    private string _delimiterCharacter = ".";
    private MaplexKeyNumberHorizontalAlignment _horizontalAlignment = MaplexKeyNumberHorizontalAlignment.Left;
    private int _maximumNumberOfLines = 80;
    private int _minimumNumberOfLines = 2;
    /// <summary>
    /// The name starts as null, and the two enums start at their zero value.
    /// </summary>
    private string _name;
    private MaplexKeyNumberResetType _numberResetType;
    private MaplexKeyNumberMethod _keyNumberMethod;

    public CIMMaplexKeyNumberGroup() { }

    public string DelimiterCharacter
    {
      get { return _delimiterCharacter; }
      set
      {
        // Any string is stored, including null or one longer than a single character.
        _delimiterCharacter = value;
        RaisePropertyChanged(_xml_element_DelimiterCharacter);
      }
    }

    public MaplexKeyNumberHorizontalAlignment HorizontalAlignment
    {
      get { return _horizontalAlignment; }
      set
      {
        _horizontalAlignment = value;
        RaisePropertyChanged(_xml_element_HorizontalAlignment);
      }
    }

    public int MaximumNumberOfLines
    {
      get { return _maximumNumberOfLines; }
      set
      {
        _maximumNumberOfLines = value;
        RaisePropertyChanged(_xml_element_MaximumNumberOfLines);
      }
    }

    public int MinimumNumberOfLines
    {
      get { return _minimumNumberOfLines; }
      set
      {
        _minimumNumberOfLines = value;
        RaisePropertyChanged(_xml_element_MinimumNumberOfLines);
      }
    }

    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    public MaplexKeyNumberResetType NumberResetType
    {
      get { return _numberResetType; }
      set
      {
        _numberResetType = value;
        RaisePropertyChanged(_xml_element_NumberResetType);
      }
    }

    public MaplexKeyNumberMethod KeyNumberMethod
    {
      get { return _keyNumberMethod; }
      set
      {
        _keyNumberMethod = value;
        RaisePropertyChanged(_xml_element_KeyNumberMethod);
      }
    }

    #region XML Support

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_DelimiterCharacter)
      {
        // String and enum elements go through the same generic reader as the integers.
        this._delimiterCharacter = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_HorizontalAlignment)
      {
        this._horizontalAlignment = reader.ReadBasicElement<MaplexKeyNumberHorizontalAlignment>();
        return true;
      }
      if (reader.Name == _xml_element_MaximumNumberOfLines)
      {
        this._maximumNumberOfLines = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_MinimumNumberOfLines)
      {
        this._minimumNumberOfLines = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Name)
      {
        this._name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_NumberResetType)
      {
        this._numberResetType = reader.ReadBasicElement<MaplexKeyNumberResetType>();
        return true;
      }
      if (reader.Name == _xml_element_KeyNumberMethod)
      {
        this._keyNumberMethod = reader.ReadBasicElement<MaplexKeyNumberMethod>();
        return true;
      }
      // False hands an element this class does not recognise back to the caller.
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // All seven elements are written on every call, so a null name is still passed to
      // WriteElement.
      writer.WriteElement(_xml_element_DelimiterCharacter, _delimiterCharacter);
      writer.WriteElement(_xml_element_HorizontalAlignment, _horizontalAlignment);
      writer.WriteElement(_xml_element_MaximumNumberOfLines, _maximumNumberOfLines);
      writer.WriteElement(_xml_element_MinimumNumberOfLines, _minimumNumberOfLines);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_NumberResetType, _numberResetType);
      writer.WriteElement(_xml_element_KeyNumberMethod, _keyNumberMethod);
    }

    #endregion XML Support

    #region Json Support

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The string properties use a different AddValueProperty overload from the integers and
      // receive no default value.
      jObject.AddValueProperty(_json_property_delimiterCharacter, this._delimiterCharacter, true);
      // Enums are stored in JSON as their member names, so renaming a member changes the JSON
      // text.
      jObject[_json_property_horizontalAlignment] = this._horizontalAlignment.ToString();
      // The defaults 80 and 2 are the same as the field initial values.
      jObject.AddValueProperty(_json_property_maximumNumberOfLines, this._maximumNumberOfLines, defaultValue: 80, settings);
      jObject.AddValueProperty(_json_property_minimumNumberOfLines, this._minimumNumberOfLines, defaultValue: 2, settings);
      jObject.AddValueProperty(_json_property_name, this._name, true);
      jObject[_json_property_numberResetType] = this._numberResetType.ToString();
      jObject[_json_property_keyNumberMethod] = this._keyNumberMethod.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_delimiterCharacter, ref this._delimiterCharacter);
      // Enum properties are read back by name through TrySetEnumMember, the counterpart of the
      // ToString writes above.
      jObject.TrySetEnumMember(_json_property_horizontalAlignment, ref this._horizontalAlignment);
      jObject.TrySetSimpleMember(_json_property_maximumNumberOfLines, ref this._maximumNumberOfLines);
      jObject.TrySetSimpleMember(_json_property_minimumNumberOfLines, ref this._minimumNumberOfLines);
      jObject.TrySetSimpleMember(_json_property_name, ref this._name);
      jObject.TrySetEnumMember(_json_property_numberResetType, ref this._numberResetType);
      jObject.TrySetEnumMember(_json_property_keyNumberMethod, ref this._keyNumberMethod);
    }

    public static CIMMaplexKeyNumberGroup FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMMaplexKeyNumberGroup>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion Json Support

    public CIMMaplexKeyNumberGroup Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #region Binary support

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Strings are read with a character-count size prefix, which must match the size type used
      // when writing.
      this._delimiterCharacter = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // A cast from int to an enum accepts any number without checking it, so a value with no
      // named member loads without error.
      this._horizontalAlignment = (MaplexKeyNumberHorizontalAlignment)reader.ReadInt32();
      this._maximumNumberOfLines = reader.ReadInt32();
      this._minimumNumberOfLines = reader.ReadInt32();
      this._name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      this._numberResetType = (MaplexKeyNumberResetType)reader.ReadInt32();
      // The order here (delimiter, alignment, max, min, name, reset type, method) must stay the
      // same as in Serialize.
      this._keyNumberMethod = (MaplexKeyNumberMethod)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      // False stops the base class from writing its own identifier, so the stream holds only this
      // class's identifier.
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_delimiterCharacter, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Convert.ToInt32 writes the enum's underlying number, so a member whose value is 1 becomes
      // the bytes 01 00 00 00. That is why binary data depends on enum numbering rather than
      // names.
      writer.Write(Convert.ToInt32(_horizontalAlignment));
      writer.Write(_maximumNumberOfLines);
      writer.Write(_minimumNumberOfLines);
      // The name uses the same character-count prefix as the delimiter, so the reader above can
      // decode both the same way.
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(Convert.ToInt32(_numberResetType));
      writer.Write(Convert.ToInt32(_keyNumberMethod));
    }

    #endregion Binary Support
  }
}
