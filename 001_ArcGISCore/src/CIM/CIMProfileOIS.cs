using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// An object inspector profile object. 
  /// <para>Profile objects define what object and geometry properties have what OIS label, 
  /// where they are displayed in the object inspector or how they are symbolized.</para>
  /// </summary>
  public class CIMProfileOIS : CIMObject
  {
    #region Private members

    /// <summary>
    /// These element names double as the property names passed to RaisePropertyChanged, so renaming
    /// one changes both the XML element and the change-notification name that listeners see.
    /// </summary>
    private const string _xml_element_OISDescription = "OISDescription";
    private const string _xml_element_OISLabel = "OISLabel";
    private const string _xml_element_ShowOIS = "ShowOIS";
    private const string _xml_element_IsPrimary = "IsPrimary";
    private const string _xml_element_DisplayOrder = "DisplayOrder";
    private const string _xml_element_OISSymbol = "OISSymbol";
    private const string _xml_element_OISTextSymbol = "OISTextSymbol";

    /// <summary>
    /// JSON names are camel-cased forms of the XML names; they must keep matching between Serialize
    /// and Deserialize, or values written by one are not found by the other.
    /// </summary>
    private const string _json_property_oISDescription = "oISDescription";
    private const string _json_property_oISLabel = "oISLabel";
    private const string _json_property_showOIS = "showOIS";
    private const string _json_property_isPrimary = "isPrimary";
    private const string _json_property_displayOrder = "displayOrder";
    private const string _json_property_oISSymbol = "oISSymbol";
    private const string _json_property_oISTextSymbol = "oISTextSymbol";

    private string _oISDescription;
    private string _oISLabel;
    /// <summary>
    /// ShowOIS starts as true, unlike the other flags; that same true is passed as the default to
    /// the JSON writer, so the field default and that argument should change together.
    /// </summary>
    private bool _showOIS = true;
    private bool _isPrimary;
    private int _displayOrder;
    private CIMSymbolReference _oISSymbol;
    private CIMSymbolReference _oISTextSymbol;
    #endregion

    #region Public Properties

    /// <summary>
    /// Provides metadata information regarding the object or geometry property.
    /// </summary>
    public string OISDescription
    {
      get { return _oISDescription; }
      // Every setter raises a notification even when the new value equals the old one.
      set { _oISDescription = value; RaisePropertyChanged(_xml_element_OISDescription); }
    }

    /// <summary>
    /// The label for the associated object or geometry property.
    /// </summary>
    public string OISLabel
    {
      get { return _oISLabel; }
      set { _oISLabel = value; RaisePropertyChanged(_xml_element_OISLabel); }
    }

    /// <summary>
    /// Whether this object property should be shown in the Object Inspector.
    /// </summary>
    public bool ShowOIS
    {
      get { return _showOIS; }
      set { _showOIS = value; RaisePropertyChanged(_xml_element_ShowOIS); }
    }

    /// <summary>
    /// Whether this object property is a primary property that should show up at the top of the inspector.
    /// </summary>
    public bool IsPrimary
    {
      get { return _isPrimary; }
      set { _isPrimary = value; RaisePropertyChanged(_xml_element_IsPrimary); }
    }

    /// <summary>
    /// The order in which this property should show up in the Object Inspector.
    /// </summary>
    public int DisplayOrder
    {
      get { return _displayOrder; }
      set { _displayOrder = value; RaisePropertyChanged(_xml_element_DisplayOrder); }
    }

    /// <summary>
    /// The symbol used to represent this geometry property in the Object Inspector.
    /// </summary> 
    public CIMSymbolReference OISSymbol
    {
      get { return _oISSymbol; }
      set { _oISSymbol = value; RaisePropertyChanged(_xml_element_OISSymbol); }
    }

    /// <summary>
    /// The text symbol used to represent this geometry property in the Object Inspector.
    /// </summary> 
    public CIMSymbolReference OISTextSymbol
    {
      get { return _oISTextSymbol; }
      set { _oISTextSymbol = value; RaisePropertyChanged(_xml_element_OISTextSymbol); }
    }
    #endregion

    #region XML Serialization
    /// <summary>
    /// Read a element from the reader.  Return false to handoff to base class for deserialization.
    /// </summary>
    /// <param name="reader">The reader to read.</param>
    /// <returns>True if this class has handled the element, false if not and it should be passed to the base class.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      //For missing elements in Pro Speak it means not to change the current value.
      if (base.ReadXmlElement(reader))
        return true;
      // Each branch consumes the element and returns true; an unknown name falls through to false
      // so the caller can handle or skip it. An element that is absent leaves the field as it was,
      // so ShowOIS stays true unless the XML says otherwise.
      if (reader.Name == _xml_element_OISDescription)
      { _oISDescription = reader.ReadBasicElement<string>(); return true; }
      if (reader.Name == _xml_element_OISLabel)
      { _oISLabel = reader.ReadBasicElement<string>(); return true; }
      if (reader.Name == _xml_element_ShowOIS)
      { _showOIS = reader.ReadBasicElement<bool>(); return true; }
      if (reader.Name == _xml_element_IsPrimary)
      { _isPrimary = reader.ReadBasicElement<bool>(); return true; }
      if (reader.Name == _xml_element_DisplayOrder)
      { _displayOrder = reader.ReadBasicElement<int>(); return true; }
      if (reader.Name == _xml_element_OISSymbol)
      { _oISSymbol = reader.ReadCIMElement<CIMSymbolReference>(); return true; }
      if (reader.Name == _xml_element_OISTextSymbol)
      { _oISTextSymbol = reader.ReadCIMElement<CIMSymbolReference>(); return true; }
      return false;
    }

    ///<summary>Write out the public and non-basic XML elements of this CIM object.</summary>
    ///<param name="writer">The writer to write to.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      //base.WriteXmlElements(writer) writes out elements like CIMType and Version that are properly written at a higher level.
      //All derived xml serialization methods should remember to call the base class.
      base.WriteXmlElements(writer);

      // Elements are written in declaration order, after the base class elements; ReadXmlElement
      // matches by name, so the order here is not what reading relies on.
      writer.WriteElement(_xml_element_OISDescription, _oISDescription, false);

      writer.WriteElement(_xml_element_OISLabel, _oISLabel, false);

      writer.WriteElement(_xml_element_ShowOIS, _showOIS, false);

      writer.WriteElement(_xml_element_IsPrimary, _isPrimary, false);

      writer.WriteElement(_xml_element_DisplayOrder, _displayOrder, false);

      writer.WriteElement(_xml_element_OISSymbol, _oISSymbol, false);

      writer.WriteElement(_xml_element_OISTextSymbol, _oISTextSymbol, false);
    }
    #endregion
    #region JSON Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      //base.Serialize will write out the fully qualified type name for the object
      //All derived serialization methods should remember to call the base class.
      base.Serialize(jObject, settings);

      // Strings are added with a flag of true, while the value-type members below take an explicit
      // default and the settings; the two kinds are handled by different overloads.
      jObject.AddValueProperty(_json_property_oISDescription, _oISDescription, true);

      jObject.AddValueProperty(_json_property_oISLabel, _oISLabel, true);

      //required bool default "true"
      jObject.AddValueProperty(_json_property_showOIS, _showOIS, true, settings);

      //required bool default "false"
      jObject.AddValueProperty(_json_property_isPrimary, _isPrimary, false, settings);

      //required int default "0"
      jObject.AddValueProperty(_json_property_displayOrder, _displayOrder, 0, settings);

      //optional
      jObject.AddCIMObjectProperty(_json_property_oISSymbol, _oISSymbol, settings);

      //optional
      jObject.AddCIMObjectProperty(_json_property_oISTextSymbol, _oISTextSymbol, settings);

    }

    /// <summary>
    /// Deserialize from json.
    /// </summary>
    /// <param name="jObject">The json jObject to read from.</param>
    /// <param name="settings">The settings for deserialization.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      //All derived deserialization methods should remember to call the base class.
      base.Deserialize(jObject, settings);

      // The TrySet calls take the field by ref, so a property missing from the JSON leaves the
      // current value untouched, for example ShowOIS staying true. Because they write the field
      // directly, no change notification is raised while loading.
      jObject.TrySetSimpleMember(_json_property_oISDescription, ref _oISDescription);

      jObject.TrySetSimpleMember(_json_property_oISLabel, ref _oISLabel);

      jObject.TrySetSimpleMember(_json_property_showOIS, ref _showOIS);

      jObject.TrySetSimpleMember(_json_property_isPrimary, ref _isPrimary);

      jObject.TrySetSimpleMember(_json_property_displayOrder, ref _displayOrder);

      jObject.TrySetCIMObjectMember(_json_property_oISSymbol, ref _oISSymbol, settings);

      jObject.TrySetCIMObjectMember(_json_property_oISTextSymbol, ref _oISTextSymbol, settings);
    }

    /// <summary>
    /// Initialize the object from JSON.
    /// </summary>
    /// <param name="json">The JSON to initialize from.</param>
    /// <param name="settings">The settings for deserialization.</param>
    /// <returns>The object being initialized.</returns>
    public static CIMProfileOIS FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // This builds a new instance and fills it through Deserialize(JObject, ...), so members
      // missing from the JSON keep the constructor defaults.
      return JsonUtils.FromJson<CIMProfileOIS>(json, settings);
    }

    /// <summary>
    /// Write the object to JSON.
    /// </summary>
    /// <param name="settings">The settings for serialization.</param>
    /// <returns>The JSON representing the object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion
  
    /// <summary>
    /// Creates a deep copy of this object
    /// </summary>
    /// <returns>Object of type CIMProfileOIS which is a deep copy of this instance</returns>
    public CIMProfileOIS Clone()
    {
      // The copy goes through the JSON path, so anything Serialize(JObject, ...) does not write is
      // not carried into the clone.
      return ProJsonUtils.Clone(this);
    }

    #region Binary Serialization

    /// <summary>
    /// Deserialize the object from the BinaryReader
    /// </summary>
    /// <param name="reader"></param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      //Base we serialize the CIMObject
      base.Deserialize(reader);
      //And then the CIMProfileOIS
      _oISDescription = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // Same field order as Serialize(BinaryWriter): description, label, two bools, Int32, then
      // the two symbol references. The format carries no names, so a field added, removed or
      // reordered here must change identically in Serialize, or every later field is read from the
      // wrong bytes.
      _oISLabel = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _showOIS = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _isPrimary = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _displayOrder = reader.ReadInt32();
      // The "as" cast turns a stored object of another CIM type into null rather than throwing, so
      // the symbol is silently dropped instead of failing the whole load.
      _oISSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _oISTextSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;

    }

    /// <summary>
    /// Serialize the object to a materialized CIM in the given the BinaryWriter.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="writeCLSID">Whether to write the class id first.</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        // The class id is written only when asked; the base call below passes false so that just
        // one id, this class's, leads the record.
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      //And the baseclass (CIMObject)
      base.Serialize(writer, false);
      //Write out the CIMProfileOIS
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_oISDescription, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_oISLabel, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_showOIS, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isPrimary, writer);
      // Written as a fixed four-byte Int32 to match reader.ReadInt32() in
      // Deserialize(BinaryReader).
      writer.Write(_displayOrder);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_oISSymbol, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_oISTextSymbol, writer);
    
    }
    /// <summary>
    /// "new" hides the base CIMObject CLSID, so Serialize writes this class's id when writeCLSID is
    /// true. The GUID identifies this type in stored binary data and must not change, or data
    /// already saved under it can no longer be matched to this class.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("55cbb8e0-0d77-45e4-af02-b254e76c3b5e");
    #endregion
  }
}
