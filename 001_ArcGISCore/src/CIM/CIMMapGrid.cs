using System.Linq;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A base representation of a map grid.
  /// </summary>
  /// <seealso cref="ArcGIS.Core.CIM.CIMMapFrame"/>
  public abstract class CIMMapGrid : CIMObject
  {
    #region Xml element/attribute names

    private const string _xml_element_Name = "Name";
    private const string _xml_element_IsVisible = "IsVisible";
    private const string _xml_element_NeatlineSymbol = "NeatlineSymbol";
    private const string _xml_element_MaxInteriorAngle = "MaxInteriorAngle";
    private const string _xml_element_EdgeMinimumLength = "EdgeMinimumLength";
    private const string _xml_element_MapGridEdges = "MapGridEdges";
    private const string _xml_element_MinScale = "MinScale";
    private const string _xml_element_MaxScale = "MaxScale";

    #endregion

    #region Json property names

    private const string _json_property_name = "name";
    private const string _json_property_isVisible = "isVisible";
    private const string _json_property_neatlineSymbol = "neatlineSymbol";
    private const string _json_property_maxInteriorAngle = "maxInteriorAngle";
    private const string _json_property_edgeMinimumLength = "edgeMinimumLength";
    private const string _json_property_mapGridEdges = "mapGridEdges";
    private const string _json_property_minScale = "minScale";
    private const string _json_property_maxScale = "maxScale";

    #endregion

    #region Member variables

    private string _name;
    private bool _isVisible = true;
    private CIMSymbolReference _neatlineSymbol;
    /// <summary>
    /// 150 is the default shared by the JSON writer, which passes the same value, and by any reader
    /// that leaves the field untouched.
    /// </summary>
    private double _maxInteriorAngle = 150;
    private double _edgeMinimumLength;
    /// <summary>
    /// Can be null; every serializer hands it to an array helper rather than indexing it here.
    /// </summary>
    private CIMMapGridEdge[] _mapGridEdges;
    /// <summary>
    /// MinScale and MaxScale both start at 0, and 0 is also the value the JSON writer receives for
    /// each of them.
    /// </summary>
    private double _minScale;
    private double _maxScale;

    #endregion

    #region Public properties

    /// <summary>
    /// The name of the map grid.
    /// </summary>
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        // The XML element name doubles as the property-changed name, so renaming an element
        // constant also changes what listeners receive.
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    /// <summary>
    /// True if the map grid is visible in the map frame.
    /// </summary>
    public bool IsVisible
    {
      get { return _isVisible; }
      set
      {
        _isVisible = value;
        RaisePropertyChanged(_xml_element_IsVisible);
      }
    }

    /// <summary>
    /// Gets or sets the neatline symbol.
    /// </summary>
    public CIMSymbolReference NeatlineSymbol
    {
      get { return _neatlineSymbol; }
      set
      {
        _neatlineSymbol = value;
        RaisePropertyChanged(_xml_element_NeatlineSymbol);
      }
    }

    /// <summary>
    /// Gets or sets the maximum interior angle at a corner of the map grid
    /// </summary>
    public double MaxInteriorAngle
    {
      get { return _maxInteriorAngle; }
      set
      {
        _maxInteriorAngle = value;
        RaisePropertyChanged(_xml_element_MaxInteriorAngle);
      }
    }

    /// <summary>
    ///  Minimum edge length below which a corner vertex will be pulled inward to
    ///  avoid artifacts in the projection. Typically used during the full world projection
    /// </summary>
    public double EdgeMinimumLength
    {
      get { return _edgeMinimumLength; }
      set
      {
        _edgeMinimumLength = value;
        RaisePropertyChanged(_xml_element_EdgeMinimumLength);
      }
    }

    /// <summary>
    /// Gets or sets the edges.
    /// </summary>
    public CIMMapGridEdge[] MapGridEdges
    {
      // Returns the stored array itself, so changes made to its elements do not go through the
      // setter and raise no property-changed notification.
      get { return _mapGridEdges; }
      set
      {
        _mapGridEdges = value;
        RaisePropertyChanged(_xml_element_MapGridEdges);
      }
    }

    /// <summary>
    /// The minimum scale for this map grid.
    /// </summary>
    public double MinScale
    {
      get { return _minScale; }
      set
      {
        _minScale = value;
        RaisePropertyChanged(_xml_element_MinScale);
      }
    }

    /// <summary>
    /// The maximum scale for this map grid.
    /// </summary>
    public double MaxScale
    {
      get { return _maxScale; }
      set
      {
        _maxScale = value;
        RaisePropertyChanged(_xml_element_MaxScale);
      }
    }


    #endregion

    #region Xml deserialization

    /// <summary>
    /// Read the current Xml element being pointed to by the given XmlReader.
    /// </summary>
    /// <param name="reader">The XmlReader to read the contents of the Xml element from</param>
    /// <returns>True if the element with the given name was successfully read, false if not.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, and only names it does not claim are
      // matched against this grid's own elements.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_IsVisible)
      {
        _isVisible = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_NeatlineSymbol)
      {
        _neatlineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_MaxInteriorAngle)
      {
        _maxInteriorAngle = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_EdgeMinimumLength)
      {
        _edgeMinimumLength = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_MapGridEdges)
      {
        _mapGridEdges = reader.ReadCIMArrayElement<CIMMapGridEdge>();
        return true;
      }
      if (reader.Name == _xml_element_MinScale)
      {
        _minScale = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_MaxScale)
      {
        _maxScale = reader.ReadBasicElement<double>();
        return true;
      }
      // Returning false tells the caller this element belongs to neither the base nor this grid.
      return false;
    }

    #endregion

    #region Xml serialization

    /// <summary>
    /// Write the Xml elements to the given XmlWriter
    /// </summary>
    /// <param name="writer">The XmlWriter to send Xml element elements to</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Unlike the binary format, each XML value is written under its element name, so the read
      // side matches by name and does not depend on this order.
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_IsVisible, _isVisible);
      writer.WriteElement(_xml_element_NeatlineSymbol, _neatlineSymbol);
      writer.WriteElement(_xml_element_MaxInteriorAngle, _maxInteriorAngle);
      writer.WriteElement(_xml_element_EdgeMinimumLength, _edgeMinimumLength);
      writer.WriteArrayElement(_xml_element_MapGridEdges, _mapGridEdges);
      writer.WriteElement(_xml_element_MinScale, _minScale);
      writer.WriteElement(_xml_element_MaxScale, _maxScale);
    }

    #endregion

    #region JSON serialization

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_isVisible, _isVisible, true, settings);
      jObject.AddCIMObjectProperty(_json_property_neatlineSymbol, _neatlineSymbol, settings);
      // The 150 here must stay equal to the field initializer; it is the default for this property
      // and differs from the 0 used for the other doubles.
      jObject.AddValueProperty(_json_property_maxInteriorAngle, _maxInteriorAngle, 150, settings);
      jObject.AddValueProperty(_json_property_edgeMinimumLength, _edgeMinimumLength, 0, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_mapGridEdges, _mapGridEdges, settings);
      jObject.AddValueProperty(_json_property_minScale, _minScale, 0, settings);
      jObject.AddValueProperty(_json_property_maxScale, _maxScale, 0, settings);
    }

    #endregion

    #region JSON deserialization

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each TrySet call leaves the field unchanged when its property is absent, so a missing
      // property keeps the field initializer: visible stays true and MaxInteriorAngle stays 150.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_isVisible, ref _isVisible);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_neatlineSymbol, ref _neatlineSymbol, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_maxInteriorAngle, ref _maxInteriorAngle);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_edgeMinimumLength, ref _edgeMinimumLength);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_mapGridEdges, ref _mapGridEdges, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_minScale, ref _minScale);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_maxScale, ref _maxScale);
    }

    #endregion

    #region Binary deserialization

    /// <summary>
    /// Deserialize this object from the given reader.
    /// </summary>
    /// <param name="reader">The BinaryReader to deserialize this object from.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Fields are read in exactly the order Serialize(BinaryWriter) writes them, with no names or
      // markers in the stream, so this order is part of the binary format.
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The true passed here matches the field default, so visibility falls back to on rather than
      // off.
      _isVisible = BinaryUtil.ReadVariantBool(reader, true);
      // The as cast leaves the symbol null when the stored object is not a CIMSymbolReference,
      // instead of throwing.
      _neatlineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _maxInteriorAngle = reader.ReadDouble();
      _edgeMinimumLength = reader.ReadDouble();
      BinaryUtil.ReadCIMObjectArray(ref _mapGridEdges, reader);
      _minScale = reader.ReadDouble();
      _maxScale = reader.ReadDouble();
    }

    #endregion

    #region Binary serialization

    /// <summary>
    /// Serialize this object to the given writer.
    /// </summary>
    /// <param name="writer">The BinaryWriter to serialize this object to.</param>
    /// <param name="writeCLSID">True to also write the CLSID to the writer.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The base call passes false, so no class id is written here whatever writeCLSID says; the
      // fields then follow in a fixed order that Deserialize(BinaryReader) reads back one for one.
      // Adding, removing or reordering a field here must be mirrored there, or every later field
      // is read from the wrong bytes.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_isVisible, writer);
      BinaryUtil.WriteCIMObject(_neatlineSymbol, writer);
      writer.Write(_maxInteriorAngle);
      writer.Write(_edgeMinimumLength);
      BinaryUtil.WriteCIMObjectArray(_mapGridEdges, writer);
      writer.Write(_minScale);
      writer.Write(_maxScale);
    }

    #endregion
  }
}
