/*
 * Holds a named set of dimension values for a chart surface profile: two strings (Variable and
 * Dimension) and an array of CIMChartSurfaceProfileDimensionValue entries. It reads and writes
 * them as XML, JSON or binary. In each format the CIMObject base is handled first, and the array
 * goes through array-specific helpers that in turn serialize each entry with its own overrides.
 * The binary pair relies on the exact field order string, array, string. Setters raise a
 * notification named after the XML element.
 */
using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

// WARNING - Generated file.

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM representation of a ArcGIS.ArcGISServer.Internal.GenericClasses::Profile::CIMChartSurface::DimensionValues&gt;
  /// </summary>
  public class CIMChartSurfaceProfileDimensionValues : CIMObject 
  {
     #region Constructor
     /// <summary>
     /// Creates an instance of ArcGIS.ArcGISServer.Internal.GenericClasses::Profile::CIMChartSurface::DimensionValues&gt;
     /// </summary>
     public CIMChartSurfaceProfileDimensionValues() { }
     #endregion


#region Protected method
    /// <summary>
    /// The base class gets the first chance at each element; an unmatched name returns false, so
    /// the caller sees the element as not recognised.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Variable)
      {
        _variable = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Values)
      {
        // The whole array is read from the single Values element and replaces the field; entries
        // are not appended to an existing array.
        _values = reader.ReadCIMArrayElement<CIMChartSurfaceProfileDimensionValue>();
        return true;
      }
      if (reader.Name == _xml_element_Dimension)
      {
        _dimension = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Values is written as one array element between the two strings; the XML reader accepts any
      // order, but the binary path below keeps this same sequence.
      base.WriteXmlElements(writer);

      // write out the members of the class
      writer.WriteElement<string>(_xml_element_Variable, _variable);
      writer.WriteArrayElement<CIMChartSurfaceProfileDimensionValue>(_xml_element_Values, _values);
      writer.WriteElement<string>(_xml_element_Dimension, _dimension);
    }
    #endregion
#region JSON Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_variable, _variable, true);
      // The array goes through the CIM array helper, which uses the settings passed in, while the
      // two strings use the value overload with true.
      jObject.AddCIMObjectArrayProperty<CIMChartSurfaceProfileDimensionValue>(_json_property_values, _values, settings);
      jObject.AddValueProperty(_json_property_dimension, _dimension, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_variable, ref _variable);
      // Passing _values by ref lets the helper assign a new array in place; if it does not assign
      // one, the field keeps its previous contents, possibly null.
      JsonUtils.TrySetCIMObjectArrayMember<CIMChartSurfaceProfileDimensionValue>(jObject, _json_property_values, ref _values, settings);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_dimension, ref _dimension);
    }
    /// <summary>
    /// Creates an object from its JSON string representation
    /// </summary>
    /// <param name="json">The JSON string</param>
    /// <param name="settings">Optional deserialization settings</param>
    /// <returns>The CIM object</returns>
    public static CIMChartSurfaceProfileDimensionValues FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartSurfaceProfileDimensionValues>(json, settings);
    }

    /// <summary>
    /// Returns a JSON string representation of the object
    /// </summary>
    /// <param name="settings">JSON serialization settings</param>
    /// <returns>The JSON string</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Clones an instance of a CIMChartSurfaceProfileDimensionValues
    /// </summary>
    public CIMChartSurfaceProfileDimensionValues Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
#region Binary Serialization
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // No CLSID is read here, because the caller consumes it beforehand. The field order must
      // match Serialize exactly: string, array, string.
      base.Deserialize(reader);

      _variable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // This read is paired with WriteCIMObjectArray in Serialize, and the two calls must stay
      // matched for the second string to start at the right offset.
      BinaryUtil.ReadCIMObjectArray<CIMChartSurfaceProfileDimensionValue>(ref _values, reader);
      _dimension = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false stops the base from writing another GUID after this type's GUID.
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_variable, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray<CIMChartSurfaceProfileDimensionValue>(_values, writer);
      BinaryUtil.WriteString(_dimension, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
    #region Private members
    /// <summary>
    /// This type tag is written ahead of the fields when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0xD2EBE6E5, 0xD20B, 0x42AC, 0x90, 0x2A, 0xD1, 0x8C, 0x09, 0x0F, 0x4E, 0xD2);

    // define the xml field names for this instance
    private const string _xml_element_Variable = "Variable";
    private const string _xml_element_Values = "Values";
    private const string _xml_element_Dimension = "Dimension";

    // define the json field names for this instance
    private const string _json_property_variable = "variable";
    private const string _json_property_values = "values";
    private const string _json_property_dimension = "dimension";

    private string _variable = null;
    /// <summary>
    /// Null means no values have been assigned, which is different from an empty array.
    /// </summary>
    private ArcGIS.Core.CIM.CIMChartSurfaceProfileDimensionValue[] _values = null;
    private string _dimension = null;
    #endregion

    #region Public properties
    /// <summary>("string")
    /// <para>Profile:O|C</para>
    /// </summary>
    public string Variable
    {
      get { return _variable; }
      set
      {
        _variable = value;
        RaisePropertyChanged(_xml_element_Variable);
      }
    }

    /// <summary>("CIMChartSurfaceProfileDimensionValue[]")
    /// <para>Profile:O|C</para>
    /// </summary>
    public ArcGIS.Core.CIM.CIMChartSurfaceProfileDimensionValue[] Values
    {
      get { return _values; }
      set
      {
        _values = value;
        // The setter stores the array reference without copying it, so later changes to its
        // elements raise no notification; only assigning a new array does.
        RaisePropertyChanged(_xml_element_Values);
      }
    }

    /// <summary>("string")
    /// <para>Profile:O|C</para>
    /// </summary>
    public string Dimension
    {
      get { return _dimension; }
      set
      {
        _dimension = value;
        RaisePropertyChanged(_xml_element_Dimension);
      }
    }

    #endregion

  }

}
