using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

#region IMPORTANT: READ BEFORE MODIFYING

// This is an auto-generated file. DO NOT MODIFY!
// If changes should be made to the binding classes, they will be made at the spec level for all languages.

#endregion

namespace ArcGIS.Core.CIM
{
  #region CIMUnitSymbolization

  /// <summary>CIMUnitSymbolization</summary>
  public class CIMUnitSymbolization : CIMObject
  {
    #region Private members

    #region Constants

    private const string _xml_element_ValueRepresentation = "ValueRepresentation";
    private const string _xml_element_ValueUnit = "ValueUnit";
    private const string _xml_element_SymbolShape = "SymbolShape";

    private const string _json_property_valueRepresentation = "valueRepresentation";
    private const string _json_property_valueUnit = "valueUnit";
    private const string _json_property_symbolShape = "symbolShape";

    #endregion

    #region Backing Members

    private ValueRepresentations _valueRepresentation;
    private LinearUnit _valueUnit;
    /// <summary>
    /// Defaults to Circle, while ValueRepresentation starts at the enum's zero value and ValueUnit
    /// at null.
    /// </summary>
    private SymbolShapes _symbolShape = SymbolShapes.Circle;

    #endregion

    #endregion

    #region Public members

    #region Constructors

    public CIMUnitSymbolization()
    { }

    #endregion

    #region Properties

    /// <summary>CIM Object Fields: ValueRepresentation</summary>
    public ValueRepresentations ValueRepresentation
    {
      get { return _valueRepresentation; }
      set
      {
        _valueRepresentation = value;
        // The change notice uses the XML element name, as in the renderer class.
        RaisePropertyChanged(_xml_element_ValueRepresentation);
      }
    }
    /// <summary>CIM Object Fields: ValueUnit</summary>
    public LinearUnit ValueUnit
    {
      get { return _valueUnit; }
      set
      {
        _valueUnit = value;
        RaisePropertyChanged(_xml_element_ValueUnit);
      }
    }
    /// <summary>CIM Object Fields: SymbolShape</summary>
    public SymbolShapes SymbolShape
    {
      get { return _symbolShape; }
      set
      {
        _symbolShape = value;
        RaisePropertyChanged(_xml_element_SymbolShape);
      }
    }

    #endregion

    #region Xml methods

    /// <summary>Read xml properties into object.</summary> 
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ValueRepresentation)
      {
        _valueRepresentation = reader.ReadBasicElement<ValueRepresentations>();
        return true;
      }
      if (reader.Name == _xml_element_ValueUnit)
      {
        // The unit is a geometry-library object, not a CIM object, so it is read through the
        // geometry element helper.
        _valueUnit = reader.ReadGeometryElement<LinearUnit>();
        return true;
      }
      if (reader.Name == _xml_element_SymbolShape)
      {
        _symbolShape = reader.ReadBasicElement<SymbolShapes>();
        return true;
      }
      return false;
    }
    /// <summary>Write xml properties into XML.</summary> 
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);			

      writer.WriteElement(_xml_element_ValueRepresentation, _valueRepresentation);
      writer.WriteGeometryElement(_xml_element_ValueUnit, _valueUnit);
      writer.WriteElement(_xml_element_SymbolShape, _symbolShape);
    }

    #endregion

    #region Json methods

    /// <summary>Serializes object to json file format.</summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);               

      // Stored by enum name, so renaming an enum member changes the JSON output.
      jObject[_json_property_valueRepresentation] = _valueRepresentation.ToString();
      // Written as an external object through a separate helper, and read back through
      // ProJsonUtils, because LinearUnit comes from the geometry library.
      jObject.AddExternalObjectProperty(_json_property_valueUnit, _valueUnit, settings);
      jObject[_json_property_symbolShape] = _symbolShape.ToString();
    }

    /// <summary>Deserializes json file format to object.</summary>/// <param name="jObject"></param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);               

      // A missing property leaves the current value unchanged, so symbolShape stays Circle when
      // absent.
      JsonUtils.TrySetEnumMember(jObject, _json_property_valueRepresentation, ref _valueRepresentation);
      ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_valueUnit, ref _valueUnit);
      JsonUtils.TrySetEnumMember(jObject, _json_property_symbolShape, ref _symbolShape);
    }

    /// <summary>Returns an object from the properties encoded in the JSON string.</summary>
    /// <param name="json">A string containing JSON representing a CIM object.</param>
    /// <param name="settings">Deserialization settings.</param>
    /// <returns>The new CIM object.</returns>
    public static CIMUnitSymbolization FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMUnitSymbolization>(json, settings);
    }

    /// <summary>Returns a string representing the CIM object encoded as JSON.</summary>		
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Returns a copy of this instance.</summary>
    /// <remarks>
    /// <para>Due to the complicated object graphs associated with CIM objects, we've implemented cloning through Json serialization. 
    /// The clone process: i) serializes the instance to json, ii) uses the Type information embedded in the Json to create a new instance, 
    /// and iii) deserializes the instance. The target properties are set by parsing the Json containing the original object's state.</para>
    /// </remarks>
    /// <returns>A copy of the current instance</returns>
    public new CIMUnitSymbolization Clone()
    {
      return ProJsonUtils.Clone<CIMUnitSymbolization>(this);
    }

    #endregion

    #region Binary methods 

    /// <summary>Deserializes binary file to object.</summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);      

      // The read order here must match Serialize exactly: representation, unit, then shape.
      _valueRepresentation = (ValueRepresentations)reader.ReadInt32();
      // The unit is read in place through a ref, by the same helper family that writes it.
      BinaryUtil.ReadUnit(ref _valueUnit, reader);
      _symbolShape = (SymbolShapes)reader.ReadInt32();
    }

    /// <summary>Serializes object to binary file format.</summary>    
    /// <param name="writeCLSID">write the binary GUID identifier for the type</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the type GUID; the base call passes false.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
				
      base.Serialize(writer, false);			

      writer.Write(Convert.ToInt32(_valueRepresentation));
      BinaryUtil.WriteUnit(_valueUnit, writer);
      writer.Write(Convert.ToInt32(_symbolShape));
    }

    /// <summary>CIM Type</summary>
    internal static new Guid CLSID { get; } = new Guid(0xFFFA4422, 0x78E5, 0x4041, 0xB0, 0x6B, 0x48, 0x7C, 0xE1, 0xF8, 0xA5, 0xAD);
			

    #endregion

    #endregion
  }

  #endregion
}
