/*
 * This abstract class holds the settings of a class-break colour-ramp renderer for terrain
 * attributes, and moves them between memory and three stored forms: XML, JSON and a binary stream.
 * Each property setter stores its value and raises a change notification named after the matching
 * XML element. The XML reader lets the base class try each element first and then matches the
 * element name against this class's fields, while the XML and JSON writers emit base content first
 * and then these fields. The binary reader and writer handle the fields in one fixed sequence, so
 * the two methods must stay in step with each other.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Events;
using Internal = ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The class is abstract and its constructor is protected, so instances exist only through
  /// derived renderer types, which inherit all of the serialization below.
  /// </summary>
  public abstract class CIMTinColorRampRenderer : CIMTerrainAttributeRenderer
  {
    #region Class Definitions and Member Variables

    #region XML

    /// <summary>
    /// These element names serve two purposes: they are the XML tag names and the names passed to
    /// RaisePropertyChanged. Renaming one changes both the stored format and the notification that
    /// listeners receive.
    /// </summary>
    private const string _xml_element_Breaks = "Breaks";
    private const string _xml_element_ClassificationMethod = "ClassificationMethod";
    private const string _xml_element_ColorRamp = "ColorRamp";
    private const string _xml_element_CursorType = "CursorType";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Heading = "Heading";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_MinimumBreak = "MinimumBreak";
    private const string _xml_element_NumberFormat = "NumberFormat";
    private const string _xml_element_ShowClassGaps = "ShowClassGaps";
    private const string _xml_element_SortClassesAscending = "SortClassesAscending";
    private const string _xml_element_Symbol = "Symbol";

    #endregion XML

    #region JSON

    /// <summary>
    /// The JSON property names are camel-cased versions of the XML names, and reading and writing
    /// share them, so changing one changes which key is looked up in existing JSON.
    /// </summary>
    private const string _json_property_breaks = "breaks";
    private const string _json_property_classificationMethod = "classificationMethod";
    private const string _json_property_colorRamp = "colorRamp";
    private const string _json_property_cursorType = "cursorType";
    private const string _json_property_description = "description";
    private const string _json_property_heading = "heading";
    private const string _json_property_label = "label";
    private const string _json_property_minimumBreak = "minimumBreak";
    private const string _json_property_numberFormat = "numberFormat";
    private const string _json_property_showClassGaps = "showClassGaps";
    private const string _json_property_sortClassesAscending = "sortClassesAscending";
    private const string _json_property_symbol = "symbol";

    #endregion JSON

    /// <summary>
    /// Defaults to null until a setter or one of the deserializers assigns an array.
    /// </summary>
    private CIMClassBreak[] _breaks;
    /// <summary>
    /// This is the only field with an explicit initializer, so a freshly constructed renderer
    /// starts with NaturalBreaks rather than the enum's zero value.
    /// </summary>
    private ClassificationMethod _classificationMethod = ArcGIS.Core.CIM.ClassificationMethod.NaturalBreaks;
    private CIMColorRamp _colorRamp;
    private TerrainDrawCursorType _cursorType;
    private string _description;
    private string _heading;
    private string _label;
    /// <summary>
    /// Defaults to 0, which matches the default value the JSON writer passes for this property.
    /// </summary>
    private double _minimumBreak;
    private CIMNumberFormat _numberFormat;
    private bool _showClassGaps;
    private bool _sortClassesAscending;
    private CIMSymbolReference _symbol;

    #endregion Class Definitions and Member Variables

    #region Constructors

    /// <summary>
    /// Does no work of its own, so every field keeps its declared default until it is assigned.
    /// </summary>
    protected CIMTinColorRampRenderer()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The setter stores the caller's array reference as given. Changing elements of that array
    /// later raises no notification, because only assigning a new array goes through this setter.
    /// </summary>
    public CIMClassBreak[] Breaks
    {
      get { return _breaks; }
      set
      {
        _breaks = value;
        RaisePropertyChanged(_xml_element_Breaks);
      }
    }
    public ClassificationMethod ClassificationMethod
    {
      get { return _classificationMethod; }
      set
      {
        _classificationMethod = value;
        RaisePropertyChanged(_xml_element_ClassificationMethod);
      }
    }
    public CIMColorRamp ColorRamp
    {
      get { return _colorRamp; }
      set
      {
        _colorRamp = value;
        RaisePropertyChanged(_xml_element_ColorRamp);
      }
    }
    public TerrainDrawCursorType CursorType
    {
      get { return _cursorType; }
      set
      {
        _cursorType = value;
        RaisePropertyChanged(_xml_element_CursorType);
      }
    }
    public string Description
    {
      get { return _description; }
      set
      {
        _description = value;
        RaisePropertyChanged(_xml_element_Description);
      }
    }
    public string Heading
    {
      get { return _heading; }
      set
      {
        _heading = value;
        RaisePropertyChanged(_xml_element_Heading);
      }
    }
    public string Label
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }
    /// <summary>
    /// Any double is accepted, including NaN or infinity, because the setter does no range check.
    /// </summary>
    public double MinimumBreak
    {
      get { return _minimumBreak; }
      set
      {
        _minimumBreak = value;
        RaisePropertyChanged(_xml_element_MinimumBreak);
      }
    }
    public CIMNumberFormat NumberFormat
    {
      get { return _numberFormat; }
      set
      {
        _numberFormat = value;
        RaisePropertyChanged(_xml_element_NumberFormat);
      }
    }
    public bool ShowClassGaps
    {
      get { return _showClassGaps; }
      set
      {
        _showClassGaps = value;
        RaisePropertyChanged(_xml_element_ShowClassGaps);
      }
    }
    public bool SortClassesAscending
    {
      get { return _sortClassesAscending; }
      set
      {
        _sortClassesAscending = value;
        RaisePropertyChanged(_xml_element_SortClassesAscending);
      }
    }
    public CIMSymbolReference Symbol
    {
      get { return _symbol; }
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    #endregion Properties

    #region De/Serialization

    #region XML

    /// <summary>
    /// Returns true when this class or its base consumed the current element and false otherwise,
    /// so the caller can deal with unknown elements. Names are compared with ordinal,
    /// case-sensitive equality. If an element appears twice, the later value overwrites the earlier
    /// one.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Breaks)
      {
        // The field is assigned directly rather than through the property, so reading XML raises
        // no change notifications.
        _breaks = reader.ReadCIMArrayElement<CIMClassBreak>();
        return true;
      }

      if (reader.Name == _xml_element_ClassificationMethod)
      {
        // The enum is read as a basic element and stored without being checked against the defined
        // ClassificationMethod values.
        _classificationMethod = reader.ReadBasicElement<ClassificationMethod>();
        return true;
      }

      if (reader.Name == _xml_element_ColorRamp)
      {
        _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }

      if (reader.Name == _xml_element_CursorType)
      {
        _cursorType = reader.ReadBasicElement<TerrainDrawCursorType>();
        return true;
      }

      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Heading)
      {
        _heading = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_MinimumBreak)
      {
        _minimumBreak = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_NumberFormat)
      {
        _numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
        return true;
      }

      if (reader.Name == _xml_element_ShowClassGaps)
      {
        _showClassGaps = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_SortClassesAscending)
      {
        _sortClassesAscending = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes the base class's elements first and then this class's fields in declaration order,
    /// one element per field.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement<CIMClassBreak>(_xml_element_Breaks, _breaks);
      writer.WriteElement<ClassificationMethod>(_xml_element_ClassificationMethod, _classificationMethod);
      writer.WriteElement<CIMColorRamp>(_xml_element_ColorRamp, _colorRamp);
      writer.WriteElement<TerrainDrawCursorType>(_xml_element_CursorType, _cursorType);
      writer.WriteElement<string>(_xml_element_Description, _description);
      writer.WriteElement<string>(_xml_element_Heading, _heading);
      writer.WriteElement<string>(_xml_element_Label, _label);
      writer.WriteElement<double>(_xml_element_MinimumBreak, _minimumBreak);
      writer.WriteElement<CIMNumberFormat>(_xml_element_NumberFormat, _numberFormat);
      writer.WriteElement<bool>(_xml_element_ShowClassGaps, _showClassGaps);
      writer.WriteElement<bool>(_xml_element_SortClassesAscending, _sortClassesAscending);
      writer.WriteElement<CIMSymbolReference>(_xml_element_Symbol, _symbol);
    }

    #endregion XML

    #region JSON

    /// <summary>
    /// Enum fields are stored as their member names. A numeric value that is not a defined member
    /// would be written as its digits, for example "7", because that is what Enum.ToString returns
    /// for it.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectArrayProperty(_json_property_breaks, _breaks, settings);
      jObject[_json_property_classificationMethod] = _classificationMethod.ToString();
      jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
      jObject[_json_property_cursorType] = _cursorType.ToString();
      // Passing skipNullOrEmptyValue: false means the description, heading and label properties
      // are written even when the string is null or empty.
      jObject.AddValueProperty(_json_property_description, _description, skipNullOrEmptyValue: false);
      jObject.AddValueProperty(_json_property_heading, _heading, skipNullOrEmptyValue: false);
      jObject.AddValueProperty(_json_property_label, _label, skipNullOrEmptyValue: false);
      // The numeric and boolean properties are passed a default value (0 or false) together with
      // the settings, whereas the string properties above are not.
      jObject.AddValueProperty(_json_property_minimumBreak, _minimumBreak, (double?)0, settings);
      jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
      jObject.AddValueProperty(_json_property_showClassGaps, _showClassGaps, (bool?)false, settings);
      jObject.AddValueProperty(_json_property_sortClassesAscending, _sortClassesAscending, (bool?)false, settings);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
    }
    /// <summary>
    /// Each member is assigned by reference straight into its backing field, bypassing the setters,
    /// so no PropertyChanged events fire during JSON loading. The base class is deserialized first,
    /// mirroring Serialize.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectArrayMember<CIMClassBreak>(_json_property_breaks, ref _breaks, settings);
      jObject.TrySetEnumMember<ClassificationMethod>(_json_property_classificationMethod, ref _classificationMethod);
      jObject.TrySetCIMObjectMember<CIMColorRamp>(_json_property_colorRamp, ref _colorRamp, settings);
      jObject.TrySetEnumMember<TerrainDrawCursorType>(_json_property_cursorType, ref _cursorType);
      jObject.TrySetSimpleMember(_json_property_description, ref _description);
      jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
      jObject.TrySetSimpleMember(_json_property_label, ref _label);
      jObject.TrySetSimpleMember(_json_property_minimumBreak, ref _minimumBreak);
      jObject.TrySetCIMObjectMember<CIMNumberFormat>(_json_property_numberFormat, ref _numberFormat, settings);
      jObject.TrySetSimpleMember(_json_property_showClassGaps, ref _showClassGaps);
      jObject.TrySetSimpleMember(_json_property_sortClassesAscending, ref _sortClassesAscending);
      jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_symbol, ref _symbol, settings);
    }

    #endregion JSON

    #region Binary

    /// <summary>
    /// The fields are read in exactly the sequence that Serialize writes them. Reordering, adding
    /// or removing a field on one side without the other would shift every later field in the
    /// stream.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMClassBreak>(ref _breaks, reader);
      // The Int32 is cast straight to the enum without validation, so a number that is not a
      // defined member becomes an undefined enum value rather than an error.
      _classificationMethod = (ClassificationMethod)reader.ReadInt32();
      // The `as` cast yields null when the object read is not a CIMColorRamp, so a type mismatch
      // leaves the field null instead of throwing.
      _colorRamp = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
      _cursorType = (TerrainDrawCursorType)reader.ReadInt32();
      _description = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader);
      _heading = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader);
      _label = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader);
      _minimumBreak = reader.ReadDouble();
      _numberFormat = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
      // Booleans use the variant-bool helpers on both the read and write side, which is a
      // different encoding from the plain Int32 and double values around them.
      _showClassGaps = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
      _sortClassesAscending = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
      _symbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    }
    /// <summary>
    /// The base class is always called with writeCLSID set to false, and the argument passed to
    /// this method is not forwarded to it.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);

      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMClassBreak>(_breaks, writer);
      // Convert.ToInt32 writes the enum's underlying integer as four bytes, matching the ReadInt32
      // in the binary Deserialize.
      writer.Write(Convert.ToInt32(_classificationMethod));
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_colorRamp, writer);
      writer.Write(Convert.ToInt32(_cursorType));
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_description, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_heading, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_label, writer);
      // BinaryWriter.Write(double) writes the eight-byte IEEE value, which ReadDouble restores bit
      // for bit.
      writer.Write(_minimumBreak);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_numberFormat, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_showClassGaps, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_sortClassesAscending, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_symbol, writer);
    }

    #endregion Binary

    #endregion

  }
}
