using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Newtonsoft.Json.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Shared.Internal;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{  /// <summary>
   /// Proportional renderer authoring information
   /// </summary>
   public class CIMProportionalRendererAuthoringInfo : CIMRendererAuthoringInfo
  {
    #region Private members

    /// <summary>
    /// The XML element name is also the property name passed to RaisePropertyChanged, so renaming
    /// it changes both the stored XML and the name listeners receive.
    /// </summary>
    private const string _xml_element_NumberOfHistogramBins = "NumberOfHistogramBins";
    /// <summary>
    /// The JSON key is camel-cased apart from the XML element, so the two formats must be renamed
    /// separately.
    /// </summary>
    private const string _json_property_numberOfHistogramBins = "numberOfHistogramBins";
    #endregion

    #region Constructors

    /// <summary>
    /// A new instance starts with ten histogram bins, taken from the field initializer below.
    /// </summary>
    public CIMProportionalRendererAuthoringInfo(): base()
    {
    }

    #endregion

    #region Public properties

    /// <summary>
    /// The number of histogram bins.
    /// </summary>
    public int NumberOfHistogramBins
    {
      // No range check is made here, so zero or a negative bin count is stored and serialized as
      // given.
      get { return _numberOfHistogramBins; }
      set
      {
        // The value is assigned even when it equals the current one, so every set raises a change
        // notification.
        _numberOfHistogramBins = value;
        RaisePropertyChanged(_xml_element_NumberOfHistogramBins);
      }
    }
    #endregion

    #region IXmlIO implementation

    /// <summary>
    /// XmlReader extension method. Nested CIM Classes need to override the method if they contain
    /// Properties.
    /// </summary>
    /// <param name="reader">The XmlReader object.</param>
    /// <returns>bool. False if the reader is not at the right position to read the CIM Class,
    /// true otherwise.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // check the base class
      if (base.ReadXmlElement(reader))
        return true;

        // read all our xml properties
        if (reader.Name == _xml_element_NumberOfHistogramBins)
      {
        // Reading writes the field directly rather than the property, so loading XML raises no
        // change notification.
        _numberOfHistogramBins = reader.ReadBasicElement<int>();
        return true;
      }

      // Returning false tells the caller this element belongs to neither this class nor its bases.
      return false;
    }

    /// <summary>
    /// XmlWriter extension method. Nested CIM Classes need to override the method if they contain
    /// Properties.
    /// </summary>
    /// <param name="writer">The XmlWriter object</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // xml all our base class properties
      base.WriteXmlElements(writer);

      // xml all our class properties       
      writer.WriteElement<int>(_xml_element_NumberOfHistogramBins, _numberOfHistogramBins);
    }

      #endregion

      #region IJSonIO implementation

      /// <summary>
      /// Json Serialization. Nested CIM Classes need to override the method if they contain
      /// Properties and their values must be stored as compatible CIM JSON.
      /// </summary>
      /// <param name="jObject">The JSON object representing the class</param>
      /// <param name="settings">The serialization settings</param>
      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // serialize our base class properties
      base.Serialize(jObject, settings);

      // serialize our class properties
      jObject.AddValueProperty(_json_property_numberOfHistogramBins, _numberOfHistogramBins, 10, settings);
    }

    /// <summary>
    /// Json Deserialization. Nested CIM Classes need to override the method if they contain
    /// Properties.
    /// </summary>
    /// <param name="jObject">The JSON object representing the class</param>
    /// <param name="settings">The deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // deserialize our base class
      base.Deserialize(jObject, settings);

      // deserialize our properties
      jObject.TrySetSimpleMember(_json_property_numberOfHistogramBins, ref _numberOfHistogramBins);
    }

    /// <summary>
    /// Converts a JSON string into an instance of the CIMProportionalRendererAuthoringInfo type.
    /// </summary>
    /// <param name="json">The JSON string to convert.&#160; May not be <b>null</b> and must contain
    /// valid JSON for the type.
    /// </param>
    /// <param name="settings">Optional deserialization settings</param>
    /// <returns>An instance of the type. <b>Null</b> is never returned.</returns>
    public static new CIMProportionalRendererAuthoringInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // The type argument fixes the concrete type created, so the result is always this class and
      // never a subclass.
      return JsonUtils.FromJson<CIMProportionalRendererAuthoringInfo>(json, settings);
    }

    /// <summary>
    /// Converts to this instance to it's JSON representation.
    /// </summary>
    /// <param name="settings">Optional serialization settings</param>
    /// <returns>A JSON representation of this instance</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Serialization runs through the virtual JSON overrides, so a subclass's extra members are
      // included.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Copies an object of the CIMProportionalRendererAuthoringInfo type by value through JSON serialization and deserialization.
    /// </summary>
    /// <returns>A true copy of the object.</returns>
    public new CIMProportionalRendererAuthoringInfo Clone()
    {
      // The copy is a JSON round trip, so any member the JSON overrides skip is lost in the clone.
      return ProJsonUtils.Clone<CIMProportionalRendererAuthoringInfo>(this);
    }
    #endregion

    #region IBinaryIO implementation

    /// <summary>
    /// Binary deserialization for this instance.
    /// </summary>
    /// <param name="reader"></param>
    internal override void Deserialize(BinaryReader reader)
    {
      // deserialize the base class
      base.Deserialize(reader);

      // deserialize our class
      _numberOfHistogramBins = reader.ReadInt32();
    }

    /// <summary>
    /// Binary serialization for this instance.
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="writeCLSID">(Optional) Indicates if the CLSID is to be written.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the class id; the base call below passes false so the id is
      // never written twice.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // write our base class
      base.Serialize(writer, false); 

      // write our class
      writer.Write(_numberOfHistogramBins);
    }
    #endregion

    #region Private Members

    /// <summary>
    /// This ten must match the default passed to AddValueProperty in the JSON serializer, or a
    /// default value may be dropped or written inconsistently.
    /// </summary>
    private int _numberOfHistogramBins = 10;
    #endregion

    /// <summary>
    ///  Class Constant. All CIM Serializable Classes have one. 
    /// </summary>
    new internal static readonly Guid CLSID = new Guid("B7A50933-1BA8-4D46-BB2C-B92EEF2381B1");
  }

}
