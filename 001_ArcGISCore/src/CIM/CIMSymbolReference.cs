/*
 * Holds a symbol with its style path, symbol name, scale and distance limits, primitive overrides
 * and scale-dependent size variations, and converts these values to and from XML, JSON and a
 * binary stream. Each property setter stores its value and then raises a change notification named
 * after the matching XML element constant. GetSymbol picks a concrete symbol type from the opening
 * tag of an XML string and deserializes it, and SetSymbol stores that result on an existing
 * reference. Each serializer handles the base class first and then this class's fields in a fixed
 * order, and the binary reader and writer must keep that order identical.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
	/// Represents a symbol reference.
	/// </summary>
	public partial class CIMSymbolReference : CIMObject
  {
	/// <summary>
	/// Type identifier that Serialize writes ahead of the binary data when writeCLSID is true; this
	/// class's Deserialize reads no identifier itself and starts directly with the base fields.
	/// </summary>
	static internal System.Guid CLSID { get; } = new Guid(894847207, 5441, 18962, 164, 80, 108, 234, 188, 94, 117, 241);

    #region public CIM Properties 
    /// <summary>
    /// Gets or sets the primitive overrides.
    /// </summary>
    /// <value> The primitive overrides.</value>
    public CIMPrimitiveOverride[] PrimitiveOverrides
    {
      get { return _primitiveOverrides; }
      set
      {
        // Every setter uses the XML element name constant as the notification name; here that
        // constant equals the property name, so renaming a constant changes both the notification
        // and the XML tag.
        _primitiveOverrides = value;
        this.RaisePropertyChanged(_xml_element_PrimitiveOverrides);
      }
    }

    /// <summary>
    /// Gets or sets the style path.
    /// </summary>
    /// <value>
    /// The style path.
    /// </value>
    public string StylePath
    {
      get { return _stylePath; }
      set
      {
        _stylePath = value;
        this.RaisePropertyChanged(_xml_element_StylePath);
      }
    }
    /// <summary>
    /// Gets or sets the symbol.
    /// </summary>
    /// <value> The symbol.</value>
    public CIMSymbol Symbol
    {
      get { return _symbol; }
      set
      {
        _symbol = value;
        this.RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    /// <summary>
    /// Gets or sets the name of the symbol.
    /// </summary>
    /// <value>
    /// The name of the symbol.
    /// </value>
    public string SymbolName
    {
      get { return _symbolName; }
      set
      {
        _symbolName = value;
        this.RaisePropertyChanged(_xml_element_SymbolName);
      }
    }

    /// <summary>
    /// Gets or sets the minimum scale.
    /// </summary>
    /// <value>
    /// The minimum scale.
    /// </value>
    public double MinScale
    {
      get { return _minScale; }
      set
      {
        _minScale = value;
        this.RaisePropertyChanged(_xml_element_MinScale);
      }
    }

    /// <summary>
    /// Gets or sets the maximum scale.
    /// </summary>
    /// <value>
    /// The maximum scale.
    /// </value>
    public double MaxScale
    {
      get { return _maxScale; }
      set
      {
        _maxScale = value;
        this.RaisePropertyChanged(_xml_element_MaxScale);
      }
    }

    /// <summary>
    /// Gets or sets the scale dependent size variation.
    /// </summary>
    /// <value>
    /// The scale dependent size variation.
    /// </value>
    public CIMScaleDependentSizeVariation[] ScaleDependentSizeVariation
    {
      get { return _scaleDependentSizeVariation; }
      set
      {
        _scaleDependentSizeVariation = value;
        this.RaisePropertyChanged(_xml_element_ScaleDependentSizeVariation);
      }
    }

    /// <summary>
    /// Gets or sets the minimum distance.
    /// </summary>
    /// <value>
    /// The minimum distance.
    /// </value>
    public double MinDistance
    {
      get { return _minDistance; }
      set
      {
        _minDistance = value;
        this.RaisePropertyChanged(_xml_element_MinDistance);
      }
    }

    /// <summary>
    /// Gets or sets the maximum distance.
    /// </summary>
    /// <value>
    /// The maximum distance.
    /// </value>
    public double MaxDistance
    {
      get { return _maxDistance; }
      set
      {
        _maxDistance = value;
        this.RaisePropertyChanged(_xml_element_MaxDistance);
      }
    }
    #endregion 

    #region SetSymbol/GetSymbol

    /// <summary>
    /// Sets the symbol into a symbol reference object.
    /// </summary>
    /// <param name="symbolRef">The symbol ref.</param>
    /// <param name="symbolXml">The symbol Class XML.</param>
    public static bool SetSymbol(ref CIMSymbolReference symbolRef, string symbolXml)
    {
      // Returns false and leaves symbolRef untouched when the XML matches none of the four symbol
      // tags or fails to deserialize.
      CIMSymbol symbol = GetSymbol(symbolXml);

      if (symbol == null)
        return false;

      // symbolRef must be non-null here; the ref parameter is only read, never reassigned, so the
      // caller keeps the same object and only its Symbol property changes, which raises the change
      // notification.
      symbolRef.Symbol = symbol;
      return true;
    }

    /// <summary>
    /// Gets the CIMSymbol....
    /// </summary>
    /// <param name="symbolXml">The Symbol XML.</param>
    public static CIMSymbol GetSymbol(string symbolXml)
    {
      CIMSymbol cimSybmol = null;
      try
      {
        // Only the start of the string is checked, with case-sensitive ordinal equality, so input
        // that begins with whitespace or an XML declaration matches none of these tags and the
        // method returns null without logging anything.
        string ptStr = "<CIMPointSymbol";
        string lnStr = "<CIMLineSymbol";
        string pgStr = "<CIMPolygonSymbol";
        string tsStr = "<CIMTextSymbol";

        // Example: for "<CIMLineSymbol ...", the first 15 characters are "<CIMLineSymbol " and do
        // not equal "<CIMPointSymbol", so the second branch deserializes a CIMLineSymbol. A string
        // shorter than the prefix being tested makes Substring throw, and the catch turns that
        // into a null result.
        if (symbolXml.Substring(0, ptStr.Length) == ptStr)
          cimSybmol = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<CIMPointSymbol>(symbolXml, false);
        else if (symbolXml.Substring(0, lnStr.Length) == lnStr)
          cimSybmol = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<CIMLineSymbol>(symbolXml, false);
        else if (symbolXml.Substring(0, pgStr.Length) == pgStr)
          cimSybmol = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<CIMPolygonSymbol>(symbolXml, false);
        else if (symbolXml.Substring(0, tsStr.Length) == tsStr)
          cimSybmol = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<CIMTextSymbol>(symbolXml, false);

      }
      catch (Exception ex)
      {
        // Failures from Substring, a null argument or the deserializer are written to the console
        // and swallowed, so callers only ever see null.
        System.Console.WriteLine("CIMSymbolReference.SetSymbol failed to deserialize object.  " + ex.Message);
      }

      return cimSybmol;
    }
    #endregion

    #region Private Fields
    private CIMPrimitiveOverride[] _primitiveOverrides;
    private string _stylePath;
    private CIMSymbol _symbol;
    private string _symbolName;
    private double _minScale;
    private double _maxScale;
    private CIMScaleDependentSizeVariation[] _scaleDependentSizeVariation;
    private double _minDistance;
    private double _maxDistance;
    #endregion

    #region Constants

    private const string _xml_element_PrimitiveOverrides = "PrimitiveOverrides";
    private const string _xml_element_StylePath = "StylePath";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_SymbolName = "SymbolName";
    private const string _xml_element_MinScale = "MinScale";
    private const string _xml_element_MaxScale = "MaxScale";
    private const string _xml_element_ScaleDependentSizeVariation = "ScaleDependentSizeVariation";
    private const string _xml_element_MinDistance = "MinDistance";
    private const string _xml_element_MaxDistance = "MaxDistance";
    #endregion

    #region XML
    /// <summary>
    /// Reads the XML element.
    /// </summary> 
    /// <param name="reader"></param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base element names are tried first; returning true means the element was consumed and no
      // field here is touched.
      if (base.ReadXmlElement(reader))
        return true;

      // Exactly one field is set per call, chosen by element name, so element order in the input
      // does not matter; an unknown name returns false so the caller can deal with it. Fields are
      // assigned directly, so reading raises no change notifications.
      if (reader.Name == _xml_element_PrimitiveOverrides)
        _primitiveOverrides = reader.ReadCIMArrayElement<CIMPrimitiveOverride>();
      else if (reader.Name == _xml_element_StylePath)
        _stylePath = reader.ReadBasicElement<string>();
      else if (reader.Name == _xml_element_Symbol)
        _symbol = reader.ReadCIMElement<CIMSymbol>();
      else if (reader.Name == _xml_element_SymbolName)
        _symbolName = reader.ReadBasicElement<string>();
      else if (reader.Name == _xml_element_MinScale)
        _minScale = reader.ReadBasicElement<double>();
      else if (reader.Name == _xml_element_MaxScale)
        _maxScale = reader.ReadBasicElement<double>();
      else if (reader.Name == _xml_element_ScaleDependentSizeVariation)
        _scaleDependentSizeVariation = reader.ReadCIMArrayElement<CIMScaleDependentSizeVariation>();
      else if (reader.Name == _xml_element_MinDistance)
        _minDistance = reader.ReadBasicElement<double>();
      else if (reader.Name == _xml_element_MaxDistance)
        _maxDistance = reader.ReadBasicElement<double>();
      else
        return false;

      return true;
    }

    /// <summary>
    /// Writes out the elements to the XML stream.  
    /// </summary>  
    /// <param name="writer"></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written before this class's, in a fixed order; reading matches by
      // element name rather than position.
      base.WriteXmlElements(writer);

      writer.WriteArrayElement<CIMPrimitiveOverride>(_xml_element_PrimitiveOverrides, _primitiveOverrides, false);
      writer.WriteElement<string>(_xml_element_StylePath, _stylePath, false);
      writer.WriteElement<CIMSymbol>(_xml_element_Symbol, _symbol, false);
      writer.WriteElement<string>(_xml_element_SymbolName, _symbolName, false);
      writer.WriteElement<double>(_xml_element_MinScale, _minScale, false);
      writer.WriteElement<double>(_xml_element_MaxScale, _maxScale, false);
      writer.WriteArrayElement<CIMScaleDependentSizeVariation>(_xml_element_ScaleDependentSizeVariation, _scaleDependentSizeVariation, false);
      writer.WriteElement<double>(_xml_element_MinDistance, _minDistance, false);
      writer.WriteElement<double>(_xml_element_MaxDistance, _maxDistance, false);
    }
    #endregion

    #region JSON
    // constants for json serialization
    private const string _json_property_primitiveOverrides = "primitiveOverrides";
    private const string _json_property_stylePath = "stylePath";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_symbolName = "symbolName";
    private const string _json_property_minScale = "minScale";
    private const string _json_property_maxScale = "maxScale";
    private const string _json_property_scaleDependentSizeVariation = "scaleDependentSizeVariation";
    private const string _json_property_minDistance = "minDistance";
    private const string _json_property_maxDistance = "maxDistance";

    ///<summary>Populates the JSON object with the serialized data of the object</summary>
    ///<param name="jObject">The JSON object to serialize with properties populated from the CIMSymbolReference</param>
    ///<param name="settings">Serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // JSON uses its own camel-case property names, kept apart from the XML element constants, so
      // renaming one set does not affect the other format.
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectArrayProperty(_json_property_primitiveOverrides, _primitiveOverrides, settings);
      jObject.AddValueProperty(_json_property_stylePath, _stylePath, true);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddValueProperty(_json_property_symbolName, _symbolName, true);
      jObject.AddValueProperty(_json_property_minScale, _minScale, 0, settings);
      jObject.AddValueProperty(_json_property_maxScale, _maxScale, 0, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_scaleDependentSizeVariation, _scaleDependentSizeVariation, settings);
      jObject.AddValueProperty(_json_property_minDistance, _minDistance, 0, settings);
      jObject.AddValueProperty(_json_property_maxDistance, _maxDistance, 0, settings);
    }

    ///<summary>Populates the CIMSymbolReference properties with the values from the Json object</summary>
    ///<param name="jObject">The Json object to deserialize into the CIMSymbolReference properties</param>
    ///<param name="settings">Deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each member is looked up by its JSON property name and written through a ref straight into
      // the backing field, so no change notifications are raised while deserializing.
      jObject.TrySetCIMObjectArrayMember(_json_property_primitiveOverrides, ref _primitiveOverrides, settings);
      jObject.TrySetSimpleMember(_json_property_stylePath, ref _stylePath);
      jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
      jObject.TrySetSimpleMember(_json_property_symbolName, ref _symbolName);
      jObject.TrySetSimpleMember(_json_property_minScale, ref _minScale);
      jObject.TrySetSimpleMember(_json_property_maxScale, ref _maxScale);
      jObject.TrySetCIMObjectArrayMember(_json_property_scaleDependentSizeVariation, ref _scaleDependentSizeVariation, settings);
      jObject.TrySetSimpleMember(_json_property_minDistance, ref _minDistance);
      jObject.TrySetSimpleMember(_json_property_maxDistance, ref _maxDistance);
    }

    /// <summary>
    /// Converts the JSON to CIM object.
    /// </summary>
    /// <param name="json">The JSON.</param>
    /// <param name="settings">The settings.</param>
    public new static CIMSymbolReference FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Declared new static to hide the base FromJson and return this concrete type; settings may
      // be omitted, since its default is null.
      return JsonUtils.FromJson<CIMSymbolReference>(json, settings);
    }

    /// <summary>
    /// Converts the CIM object to JSON.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns pro object clone
    /// </summary>
    public CIMSymbolReference Clone()
    {
      // The copy goes through ProJsonUtils with this class as the type argument, so the result is
      // typed as CIMSymbolReference rather than a base CIMObject.
      return ProJsonUtils.Clone<CIMSymbolReference>(this);
    }
    #endregion

    #region Binary
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Reads the fields in exactly the order Serialize writes them, and both strings use the
      // character-count length prefix; adding, removing or reordering a field in one method but
      // not the other misaligns every read that follows.
      base.Deserialize(reader);

      BinaryUtil.ReadCIMObjectArray< CIMPrimitiveOverride>(ref _primitiveOverrides, reader);
      _stylePath = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
       // If the object read is not a CIMSymbol, the as cast yields null instead of throwing, so
       // Symbol can come back null.
       _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbol;
      _symbolName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _minScale = reader.ReadDouble();
      _maxScale = reader.ReadDouble();
      BinaryUtil.ReadCIMObjectArray< CIMScaleDependentSizeVariation>(ref _scaleDependentSizeVariation, reader);
      _minDistance = reader.ReadDouble();
      _maxDistance = reader.ReadDouble();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written only at this level; false is passed to the writeCLSID parameter
      // of base.Serialize, so the identifier written here comes before the base fields.
      if(writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObjectArray< CIMPrimitiveOverride>(_primitiveOverrides, writer);
      BinaryUtil.WriteString(_stylePath, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_symbol,writer);
      BinaryUtil.WriteString(_symbolName, writer, BinaryUtil.StringSizeType.CharacterCount);
      // BinaryWriter writes each of the four doubles as a raw 8-byte value, matching the
      // ReadDouble calls in Deserialize.
      writer.Write(_minScale);
      writer.Write(_maxScale);
      BinaryUtil.WriteCIMObjectArray< CIMScaleDependentSizeVariation>(_scaleDependentSizeVariation, writer);
      writer.Write(_minDistance);
      writer.Write(_maxDistance);
    }
    #endregion
  }
}
