using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Container class for calculating area and weighted area given a work area or administrative boundaries.
  /// </summary>
  /// <seealso cref="CIMStatisticalDataCollectionCalculator"/>
  public class CIMStatisticalDataCollectionInputPropertiesCalculator: CIMStatisticalDataCollectionCalculator
  {
    #region XML Element Name
    private const string _xml_element_Area = "Area";
    #endregion
        
    #region JSON Property Name
    private const string _json_property_area = "area";
    #endregion

    #region Members

    /// <summary>
    /// Define how to compute input property area.
    /// </summary>
    /// <value>The area.</value>
    public CIMStatisticalDataCollectionInputAreaProperty Area
    {
      // Holds a reference, not a copy, so changes made to the returned object raise no
      // notification from this calculator.
      get { return _area; }
      set
      {
        _area = value;
        RaisePropertyChanged(_xml_element_Area);
      }
    }
    /// <summary>
    /// May be null; no default object is created, so callers must check it before use.
    /// </summary>
    private CIMStatisticalDataCollectionInputAreaProperty _area;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMStatisticalDataCollectionInputPropertiesCalculator"/> class.
    /// </summary>
    public CIMStatisticalDataCollectionInputPropertiesCalculator()
    {
    }

    internal static Guid CLSID { get; } = new Guid("3089445F-82B7-4096-AB3F-43DB92776025");
    #endregion

        #region ReadXML
    /// <summary>
    /// Override to read the XML content of an element
    /// </summary>
    /// <param name="reader">The <see cref="XmlReader"/> to read from</param>
    /// <returns><b>true</b> if the element was read; otherwise <b>false</b></returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Area)
      {
        // The nested element is read as a complete CIM object of the area-property type.
        _area = XmlReaderExtensions.ReadCIMElement<CIMStatisticalDataCollectionInputAreaProperty>(reader);
        return true;
      }

      return false;
    }
        #endregion
      
    #region Write XML Elements
    /// <summary>
    /// Override to write the individual elements of the XML content
    /// </summary>
    /// <param name="writer">The <see cref="XmlWriter"/> to write to</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      XmlWriterExtensions.WriteElement<CIMStatisticalDataCollectionInputAreaProperty>(writer, _xml_element_Area, _area, false);
    }
    #endregion
    #region Read JSON
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      // The nested area object is serialized with the same settings that were passed to this
      // object.
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_area, _area, settings);
    }

    /// <summary>
    /// De-serializes this CIM object from a JObject
    /// </summary>
    /// <param name="jObject">A <see href="https://www.newtonsoft.com/json/help/html/T_Newtonsoft_Json_Linq_JObject.htm">JObject</see> containing the definition of this CIM object</param>
    /// <param name="settings">(Optional) A <see cref="JsonDeserializationSettings">JsonDeserializationSettings</see> containing all the necessary information for de-serialization decisions based on version number</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_area, ref _area, settings);
    }
    #endregion
    #region Instance Methods
    /// <summary>
    /// De-serializes this CIM object from a JSON string
    /// </summary>
    /// <param name="json">A string representing a CIM object using JSON</param>
    /// <param name="settings">(Optional) A struct containing version number and build of the ArcGIS Pro application that produced the JSON string.</param>
    /// <returns><see cref="CIMStatisticalDataCollectionInputPropertiesCalculator"/></returns>
    public static CIMStatisticalDataCollectionInputPropertiesCalculator FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMStatisticalDataCollectionInputPropertiesCalculator>(json, settings);
    }

    /// <summary>
    /// Serializes this CIM object to a JSON string
    /// </summary>
    /// <param name="settings">(Optional) A struct containing information on whether to serialize null members and the ArcGIS Pro build number that intended to consume the JSON string.</param>
    /// <returns><see cref="string"/></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns a deep copy of this object.
    /// </summary>
    /// <returns>An instance of <see cref="CIMStatisticalDataCollectionInputPropertiesCalculator"/>.</returns>
    public CIMStatisticalDataCollectionInputPropertiesCalculator Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Read Binary
    /// <summary>
    /// This method is used internally. De-serializes a binary object from the reader.
    /// </summary>
    /// <param name="reader">The input binary stream.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The "as" cast yields null when the stored object is of another type or is missing, and no
      // error is raised.
      _area = BinaryUtil.ReadCIMObject(reader) as CIMStatisticalDataCollectionInputAreaProperty;
    }
    #endregion
    #region Write Binary
    /// <summary>
    /// Writes this CIM object to the binary stream.
    /// </summary>
    /// <param name="writer">An open binary stream.</param>
    /// <param name="writeCLSID">The CLSID of the object is written to the stream when this flag is true (default). The constructor of the concrete type writes the correct CLSID if no CLSID has been set in this object yet.</param>
    /// <remarks>This method is used internally by the SDK.</remarks>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Written as a full CIM object, presumably including its own CLSID, which ReadCIMObject uses
      // to choose the type to create.
      BinaryUtil.WriteCIMObject(_area, writer);
    }
    #endregion
  }
}
