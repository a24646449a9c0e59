using System;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Concurrent;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Serialization class for CIMTraversableDirectionsAdornerPointSymbolClass.
  /// </summary>
  public class CIMTraversableDirectionsAdornerPointSymbolClass : CIMObject
  {
    #region Fields
    private const string _xml_element_TraversableDirections = "TraversableDirections";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_AdornerPointSymbol = "AdornerPointSymbol";

    private const string _json_property_traversableDirections = "traversableDirections";
    private const string _json_property_label = "label";
    private const string _json_property_adornerPointSymbol = "adornerPointSymbol";

    /// <summary>
    /// OneWay is the value kept when XML or JSON input leaves the element out, since the readers
    /// only overwrite when the element is found.
    /// </summary>
    private TraversableDirections _traversableDirections = TraversableDirections.OneWay;
    private string _label = default;
    private CIMSymbolReference _adornerPointSymbol = default;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the Traversable Directions.
    /// </summary>
    /// <value>The Traversable Directions.</value>
    public TraversableDirections TraversableDirections
    {
      get => _traversableDirections;
      set
      {
        _traversableDirections = value;
        RaisePropertyChanged(_xml_element_TraversableDirections);
      }
    }

    /// <summary>
    /// Gets or sets the Label.
    /// </summary>
    /// <value>The Label.</value>
    public string Label
    {
      get => _label;
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }

    /// <summary>
    /// Gets or sets the Adorner Point Symbol.
    /// </summary>
    /// <value>The Adorner Point Symbol.</value>
    public CIMSymbolReference AdornerPointSymbol
    {
      get => _adornerPointSymbol;
      set
      {
        _adornerPointSymbol = value;
        RaisePropertyChanged(_xml_element_AdornerPointSymbol);
      }
    }

    /// <summary>
    /// Written ahead of the fields when a caller asks for the class id; it must not change or saved
    /// binary data will stop loading.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(3250816328u, 26491, 18912, 185, 134, 186, 161, 85, 88, 35, 164);

    #endregion
    #region Methods

    /// <summary>
    /// Reads XML element.
    /// </summary>
    /// <param name="reader">A <see cref="System.Xml.XmlReader"/> pointing to the XML element to be read.</param>
    /// <returns><c>true</c> if the XML element is successfully read; otherwise, <c>false</c>.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      // Elements not named here return false so the caller can deal with them; the base class is
      // asked first.
      if (reader.Name == _xml_element_TraversableDirections)
      {
        _traversableDirections = reader.ReadBasicElement<TraversableDirections>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_AdornerPointSymbol)
      {
        _adornerPointSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Writes XML elements.
    /// </summary>
    /// <param name="writer">A <see cref="System.Xml.XmlWriter"/> to be used to serialize the object.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_TraversableDirections, _traversableDirections, false);
      writer.WriteElement(_xml_element_Label, _label, false);
      writer.WriteElement(_xml_element_AdornerPointSymbol, _adornerPointSymbol, false);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Stored in JSON by enum name rather than number, so renaming an enum member breaks JSON
      // written before the rename.
      jObject[_json_property_traversableDirections] = _traversableDirections.ToString();
      jObject.AddValueProperty(_json_property_label, _label, true);
      jObject.AddCIMObjectProperty(_json_property_adornerPointSymbol, _adornerPointSymbol, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Applied only when the property is present, so a missing value leaves the current
      // direction, OneWay on a new instance.
      jObject.TrySetEnumMember<TraversableDirections>(_json_property_traversableDirections, ref _traversableDirections);
      jObject.TrySetSimpleMember(_json_property_label, ref _label);
      jObject.TrySetCIMObjectMember(_json_property_adornerPointSymbol, ref _adornerPointSymbol, settings);
    }
		
    /// <summary>
    /// Creates an instance of <see cref="CIMTraversableDirectionsAdornerPointSymbolClass"/> from the specified Json string.
    /// </summary>
    /// <param name="json">A string representation of JSON that conforms to the CIMTraversableDirectionsAdornerPointSymbolClass schema.</param>
    /// <param name="settings">Use these settings to specify how to interpret the Json string.</param>
    /// <returns>An instance of type CIMTraversableDirectionsAdornerPointSymbolClass.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="json"/> is null.</exception>
    /// <exception cref="ArgumentException">If <paramref name="json"/> cannot be converted to CIMTraversableDirectionsAdornerPointSymbolClass.</exception>
    public static new CIMTraversableDirectionsAdornerPointSymbolClass FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMTraversableDirectionsAdornerPointSymbolClass>(json, settings);
    }

    /// <summary>
    /// Converts an instance of CIMTraversableDirectionsAdornerPointSymbolClass to its JSON string representation.
    /// </summary>
    /// <param name="settings">Use these settings to specify how the object is serialized.</param>
    /// <returns>A string representation of JSON that conforms to the CIMTraversableDirectionsAdornerPointSymbolClass schema.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a deep clone of this <see cref="CIMTraversableDirectionsAdornerPointSymbolClass"/>
    /// </summary>
    /// <returns>A deep copy clone of this instance.</returns>
    public CIMTraversableDirectionsAdornerPointSymbolClass Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion
	
		#region Binary Deserialization Methods
    /// <summary>
    /// Field order must match Serialize: base, direction as a 32-bit integer, label, symbol.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The integer is cast straight to the enum, so a number with no matching member is kept as
      // it is without error.
      _traversableDirections = (TraversableDirections)reader.ReadInt32();
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _adornerPointSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id goes first only at the top level; base.Serialize is told not to write one
      // again.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      // Stored as its numeric value, so changing enum numbers breaks binary data written earlier,
      // even though JSON uses names.
      writer.Write(Convert.ToInt32(_traversableDirections));
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_adornerPointSymbol, writer);
    }
    #endregion
  }
}
