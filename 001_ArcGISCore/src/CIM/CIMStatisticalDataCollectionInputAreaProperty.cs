using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;
using AreaUnit = ArcGIS.Core.Geometry.AreaUnit;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Container class for the compute area property area units.
  /// </summary>
  /// <seealso cref="CIMStatisticalDataCollectionInputProperty"/>
  public class CIMStatisticalDataCollectionInputAreaProperty: CIMStatisticalDataCollectionInputProperty
  {
    #region XML Element Name
    /// <summary>
    /// This single name serves both as the XML tag and as the notification name raised by the Units
    /// setter.
    /// </summary>
    private const string _xml_element_Units = "Units";
    #endregion
        
    #region JSON Property Name
    private const string _json_property_units = "units";
    #endregion

    #region Members

    /// <summary>
    /// Area units to compute. Valid values are: 
    /// <see cref="ArcGIS.Core.Geometry.AreaUnit.Acres" />, 
    /// <see cref="ArcGIS.Core.Geometry.AreaUnit.Hectares" />, 
    /// <see cref="ArcGIS.Core.Geometry.AreaUnit.SquareMiles" />, 
    /// and <see cref="ArcGIS.Core.Geometry.AreaUnit.SquareKilometers" />.
    /// </summary>
    /// <value>The units.</value>
    public AreaUnit Units
    {
      get { return _units; }
      set
      {
        _units = value;
        RaisePropertyChanged(_xml_element_Units);
      }
    }
    /// <summary>
    /// No initializer is present, so the default is whatever AreaUnit's default is; the class
    /// summary lists the valid units, but the setter does not enforce them.
    /// </summary>
    private AreaUnit _units;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMStatisticalDataCollectionInputAreaProperty"/> class.
    /// </summary>
    public CIMStatisticalDataCollectionInputAreaProperty()
    {
    }

    internal static Guid CLSID { get; } = new Guid("67EBEBBF-10DD-453F-A45A-DA90448E114D");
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

      if (reader.Name == _xml_element_Units)
      {
        // Units are read through the geometry-element helper instead of the basic-element helper
        // that the other members use, and WriteXmlElements mirrors this with the geometry writer.
        _units = XmlReaderExtensions.ReadGeometryElement<AreaUnit>(reader);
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
      
      XmlWriterExtensions.WriteGeometryElement<AreaUnit>(writer, _xml_element_Units, _units, false);
    }
    #endregion
    #region Read JSON
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      // AreaUnit is not a CIM object, so it is written as an external object, and Deserialize
      // reads it back the same way.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddExternalObjectProperty(jObject, _json_property_units, _units, settings);
    }

    /// <summary>
    /// De-serializes this CIM object from a JObject
    /// </summary>
    /// <param name="jObject">A <see href="https://www.newtonsoft.com/json/help/html/T_Newtonsoft_Json_Linq_JObject.htm">JObject</see> containing the definition of this CIM object</param>
    /// <param name="settings">(Optional) A <see cref="JsonDeserializationSettings">JsonDeserializationSettings</see> containing all the necessary information for de-serialization decisions based on version number</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Only assigns when the units key is present; otherwise the current value stays unchanged.
      ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_units, ref _units);
    }
    #endregion
    #region Instance Methods
    /// <summary>
    /// De-serializes this CIM object from a JSON string
    /// </summary>
    /// <param name="json">A string representing a CIM object using JSON</param>
    /// <param name="settings">(Optional) A struct containing version number and build of the ArcGIS Pro application that produced the JSON string.</param>
    /// <returns><see cref="CIMStatisticalDataCollectionInputAreaProperty"/></returns>
    public static CIMStatisticalDataCollectionInputAreaProperty FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMStatisticalDataCollectionInputAreaProperty>(json, settings);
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
    /// <returns>An instance of <see cref="CIMStatisticalDataCollectionInputAreaProperty"/>.</returns>
    public CIMStatisticalDataCollectionInputAreaProperty Clone()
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

      // Runs after the base members have been read, matching the order used in Serialize, which
      // writes the base first and the unit last.
      BinaryUtil.ReadUnit(ref _units, reader);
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
      // The CLSID is written only when asked for, and the base is called with false so the stream
      // carries exactly one type GUID.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Must stay the last write, in step with the single ReadUnit call in Deserialize.
      BinaryUtil.WriteUnit(_units, writer);
    }
    #endregion
  }
}
