/*
 * Holds the inputs and results of a Huff model calibration and converts them to and from XML, JSON
 * and a binary stream. The inputs are data connections, ID and weight field names, attractiveness
 * variables and distance parameters; the results are two error values, and an author and two
 * timestamps are also kept. Each property setter stores its value in a private field and raises a
 * change notification. Each format has a read/write pair that handles the base class members first
 * and then these fields. The writer and reader of each pair must list the fields under the same
 * names (XML, JSON) or in the same order (binary).
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using ProtoBuf;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A data object whose state lives entirely in the private fields below; the serializers read and
  /// write those fields directly, so loading from any format raises no property-changed
  /// notifications.
  /// </summary>
  public class CIMHuffModelCalibrationDocument : CIMVersion
  {
    #region Public properties

    /// <summary>Root mean square error.</summary>
    public double RMSError
    {
      get
      {
        return _rMSError;
      }
      set
      {
        _rMSError = value;
        // The notification carries the XML element name rather than the property or JSON name, as
        // every setter in this class does.
        RaisePropertyChanged(_xml_element_RMSError);
      }
    }

    /// <summary>Root mean square error linear.</summary>
    public double RMSErrorLinear
    {
      get
      {
        return _rMSErrorLinear;
      }
      set
      {
        _rMSErrorLinear = value;
        RaisePropertyChanged(_xml_element_RMSErrorLinear);
      }
    }

    /// <summary>
    /// A list of the attractiveness variables used in the Huff model.
    /// </summary>
    public CIMHuffModelAttractivenessVariable[] AttractivenessVariables
    {
      get
      {
        return _attractivenessVariables;
      }
      set
      {
        _attractivenessVariables = value;
        RaisePropertyChanged(_xml_element_AttractivenessVariables);
      }
    }

    /// <summary>
    /// A CIMHuffModelDistanceParameters object defines the distance parameters used in a Huff model.
    /// </summary>
    public CIMHuffModelDistanceParameters DistanceParameters
    {
      get
      {
        return _distanceParameters;
      }
      set
      {
        _distanceParameters = value;
        RaisePropertyChanged(_xml_element_DistanceParameters);
      }
    }

    /// <summary>
    /// A CIMDataConnection object is used to define a reference to a facilities layer in a map or an input dataset on disk or within a geodatabase.
    /// </summary>
    public CIMDataConnection Facilities
    {
      get
      {
        return _facilities;
      }
      set
      {
        _facilities = value;
        RaisePropertyChanged(_xml_element_Facilities);
      }
    }

    /// <summary>
    /// The name of the the field in the facilities that is the string or numerical field used to uniquely identify the
    /// facilities features.
    /// </summary>
    public string FacilitiesIDFieldName
    {
      get
      {
        return _facilitiesIDFieldName;
      }
      set
      {
        _facilitiesIDFieldName = value;
        RaisePropertyChanged(_xml_element_FacilitiesIDFieldName);
      }
    }

    /// <summary>
    /// A CIMDataConnection object is used to define a reference to a customers layer in a map or an input dataset on disk or within a geodatabase.
    /// </summary>
    public CIMDataConnection Customers
    {
      get
      {
        return _customers;
      }
      set
      {
        _customers = value;
        RaisePropertyChanged(_xml_element_Customers);
      }
    }

    /// <summary>
    /// The name of the field in the customers that is the string or numerical field used to uniquely identify the
    /// customer features.
    /// </summary>
    public string CustomersIDFieldName
    {
      get
      {
        return _customersIDFieldName;
      }
      set
      {
        _customersIDFieldName = value;
        RaisePropertyChanged(_xml_element_CustomersIDFieldName);
      }
    }

    /// <summary>
    /// The name of the field in the customers that stores the customer weights.
    /// </summary>
    public string CustomerWeightFieldName
    {
      get
      {
        return _customerWeightFieldName;
      }
      set
      {
        _customerWeightFieldName = value;
        RaisePropertyChanged(_xml_element_CustomerWeightFieldName);
      }
    }

    /// <summary>
    /// A CIMDataConnection object is used to define a reference to a sales potential table in a map or an input dataset on disk or within a geodatabase.
    /// </summary>
    public CIMDataConnection SalesPotential
    {
      get
      {
        return _salesPotential;
      }
      set
      {
        _salesPotential = value;
        RaisePropertyChanged(_xml_element_SalesPotential);
      }
    }

    /// <summary>
    /// The name of the field in the sales potential table that is the string or numerical field used to uniquely identify
    /// the customer features.
    /// </summary>
    public string SalesPotentialIDFieldName
    {
      get
      {
        return _salesPotentialIDFieldName;
      }
      set
      {
        _salesPotentialIDFieldName = value;
        RaisePropertyChanged(_xml_element_SalesPotentialIDFieldName);
      }
    }

    /// <summary>
    /// Free-text author string; it is saved as a plain string in all three formats, and null is
    /// passed through unchanged to the writers.
    /// </summary>
    public string Author
    {
      get
      {
        return _author;
      }
      set
      {
        _author = value;
        RaisePropertyChanged(_xml_element_Author);
      }
    }

    /// <summary>
    /// The timestamp when this calibration document is created.
    /// </summary>
    public TimeInstant CreationDate
    {
      get
      {
        return _creationDate;
      }
      set
      {
        _creationDate = value;
        RaisePropertyChanged(_xml_element_CreationDate);
      }
    }
    /// <summary>
    /// The timestamp when this calibration document is last modified.
    /// </summary>
    public TimeInstant LastRevisionDate
    {
      get
      {
        return _lastRevisionDate;
      }
      set
      {
        _lastRevisionDate = value;
        RaisePropertyChanged(_xml_element_LastRevisionDate);
      }
    }

    #endregion

    #region Protected virtual methods

    /// <summary>
    /// Called once per XML child element; returning true means the element was consumed, and false
    /// leaves an unrecognised element to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, so a base member with the same
      // element name would shadow the local match below.
      if (base.ReadXmlElement(reader))
        return true;
      // Elements are matched by name, so their order in the input does not matter here; if a name
      // appears twice, the later value overwrites the earlier one.
      if (reader.Name == _xml_element_RMSError)
      {
        _rMSError = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_RMSErrorLinear)
      {
        _rMSErrorLinear = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_AttractivenessVariables)
      {
        // The array element is read as a whole into a new array that replaces the field.
        _attractivenessVariables = reader.ReadCIMArrayElement<CIMHuffModelAttractivenessVariable>();
        return true;
      }
      else if (reader.Name == _xml_element_DistanceParameters)
      {
        _distanceParameters = reader.ReadCIMElement<CIMHuffModelDistanceParameters>();
        return true;
      }
      else if (reader.Name == _xml_element_Facilities)
      {
        _facilities = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      else if (reader.Name == _xml_element_FacilitiesIDFieldName)
      {
        _facilitiesIDFieldName = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Customers)
      {
        _customers = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      else if (reader.Name == _xml_element_CustomersIDFieldName)
      {
        _customersIDFieldName = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_CustomerWeightFieldName)
      {
        _customerWeightFieldName = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_SalesPotential)
      {
        _salesPotential = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      else if (reader.Name == _xml_element_SalesPotentialIDFieldName)
      {
        _salesPotentialIDFieldName = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Author)
      {
        _author = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_CreationDate)
      {
        // Timestamps go through the external-element reader, unlike the other CIM objects, which
        // use ReadCIMElement.
        _creationDate = reader.ReadExternalElement<TimeInstant>();
        return true;
      }
      else if (reader.Name == _xml_element_LastRevisionDate)
      {
        _lastRevisionDate = reader.ReadExternalElement<TimeInstant>();
        return true;
      }
      // No match in this class or its base.
      return false;
    }

    /// <summary>
    /// Writes the base members first and then this class's members in a fixed order; each element
    /// name here must equal the one tested in ReadXmlElement, or the value is not read back on
    /// load.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Every write here passes false as the final argument, so all fourteen members are written
      // with the same option.
      writer.WriteElement(_xml_element_RMSError, _rMSError, false);
      writer.WriteElement(_xml_element_RMSErrorLinear, _rMSErrorLinear, false);
      writer.WriteArrayElement(_xml_element_AttractivenessVariables, _attractivenessVariables, false);
      writer.WriteElement(_xml_element_DistanceParameters, _distanceParameters, false);
      writer.WriteElement(_xml_element_Facilities, _facilities, false);
      writer.WriteElement(_xml_element_FacilitiesIDFieldName, _facilitiesIDFieldName, false);
      writer.WriteElement(_xml_element_Customers, _customers, false);
      writer.WriteElement(_xml_element_CustomersIDFieldName, _customersIDFieldName, false);
      writer.WriteElement(_xml_element_CustomerWeightFieldName, _customerWeightFieldName, false);
      writer.WriteElement(_xml_element_SalesPotential, _salesPotential, false);
      writer.WriteElement(_xml_element_SalesPotentialIDFieldName, _salesPotentialIDFieldName, false);
      writer.WriteElement(_xml_element_Author, _author, false);
      writer.WriteElement(_xml_element_CreationDate, _creationDate, false);
      writer.WriteElement(_xml_element_LastRevisionDate, _lastRevisionDate, false);
    }

    /// <summary>
    /// Adds the base properties first, then one JSON property per field, using the camel-cased
    /// names that Deserialize looks up.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The two doubles pass 0.0 and the settings to the value helper, while the string fields
      // below pass true instead.
      jObject.AddValueProperty(_json_property_rMSError, _rMSError, 0.0, settings);
      jObject.AddValueProperty(_json_property_rMSErrorLinear, _rMSErrorLinear, 0.0, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_attractivenessVariables, _attractivenessVariables, settings);
      jObject.AddCIMObjectProperty(_json_property_distanceParameters, _distanceParameters, settings);
      jObject.AddCIMObjectProperty(_json_property_facilities, _facilities, settings);
      // String fields are added with AddValueProperty, while nested CIM objects and arrays use the
      // CIM-object helpers with the settings.
      jObject.AddValueProperty(_json_property_facilitiesIDFieldName, _facilitiesIDFieldName, true);
      jObject.AddCIMObjectProperty(_json_property_customers, _customers, settings);
      jObject.AddValueProperty(_json_property_customersIDFieldName, _customersIDFieldName, true);
      jObject.AddValueProperty(_json_property_customerWeightFieldName, _customerWeightFieldName, true);
      jObject.AddCIMObjectProperty(_json_property_salesPotential, _salesPotential, settings);
      jObject.AddValueProperty(_json_property_salesPotentialIDFieldName, _salesPotentialIDFieldName, true);
      jObject.AddValueProperty(_json_property_author, _author, true);
      jObject.AddCIMObjectProperty(_json_property_creationDate, _creationDate, settings);
      jObject.AddCIMObjectProperty(_json_property_lastRevisionDate, _lastRevisionDate, settings);
    }
    /// <summary>
    /// Reads the base properties first, then fills each field through a ref argument, so the helper
    /// writes straight into the backing field without going through the setter.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each lookup uses the same constant as the matching line in Serialize, which keeps a JSON
      // round trip symmetric.
      jObject.TrySetSimpleMember(_json_property_rMSError, ref _rMSError);
      jObject.TrySetSimpleMember(_json_property_rMSErrorLinear, ref _rMSErrorLinear);
      jObject.TrySetCIMObjectArrayMember(_json_property_attractivenessVariables, ref _attractivenessVariables, settings);
      jObject.TrySetCIMObjectMember(_json_property_distanceParameters, ref _distanceParameters, settings);
      jObject.TrySetCIMObjectMember(_json_property_facilities, ref _facilities, settings);
      jObject.TrySetSimpleMember(_json_property_facilitiesIDFieldName, ref _facilitiesIDFieldName);
      jObject.TrySetCIMObjectMember(_json_property_customers, ref _customers, settings);
      jObject.TrySetSimpleMember(_json_property_customersIDFieldName, ref _customersIDFieldName);
      jObject.TrySetSimpleMember(_json_property_customerWeightFieldName, ref _customerWeightFieldName);
      jObject.TrySetCIMObjectMember(_json_property_salesPotential, ref _salesPotential, settings);
      jObject.TrySetSimpleMember(_json_property_salesPotentialIDFieldName, ref _salesPotentialIDFieldName);
      jObject.TrySetSimpleMember(_json_property_author, ref _author);
      jObject.TrySetCIMObjectMember(_json_property_creationDate, ref _creationDate, settings);
      jObject.TrySetCIMObjectMember(_json_property_lastRevisionDate, ref _lastRevisionDate, settings);
    }
    #endregion

    #region Json de/serializer

    /// <summary>
    /// De-serialize a CIMHuffModelCalibrationDocument from JSON.
    /// </summary>
    /// <param name="json">The JSON expression</param>
    /// <param name="settings">(Optional) Settings to customize the deserialization</param>
    /// <returns>Instance of the CIMHuffModelCalibrationDocument, or null if de-serialization failed</returns>
    public static CIMHuffModelCalibrationDocument FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Parsing is handed to the shared JSON utility, which builds the instance and calls the
      // Deserialize override above.
      return JsonUtils.FromJson<CIMHuffModelCalibrationDocument>(json, settings);
    }

    /// <summary>
    /// Serialize this instance into JSON.
    /// </summary>
    /// <param name="settings">(Optionally) customize the serialization</param>
    /// <returns>The serialized instance in JSON format</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Serialization is handed to the shared JSON utility, which ends up calling the Serialize
      // override above.
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    #region Cloner

    /// <summary>
    /// Clone an instance of CIMHuffModelCalibrationDocument
    /// </summary>
    /// <returns>The newly cloned instance of the CIMHuffModelCalibrationDocument; null if cloning fails</returns>
    public CIMHuffModelCalibrationDocument Clone()
    {
      // The copy is made through the shared JSON utility's Clone helper instead of a
      // field-by-field copy.
      return ProJsonUtils.Clone<CIMHuffModelCalibrationDocument>(this);
    }

    #endregion

    #region Private fields

    /// <summary>
    /// XML element names, which also serve as the change-notification names raised by the setters.
    /// </summary>
    private const string _xml_element_RMSError = "RMSError";
    private const string _xml_element_RMSErrorLinear = "RMSErrorLinear";
    private const string _xml_element_AttractivenessVariables = "AttractivenessVariables";
    private const string _xml_element_DistanceParameters = "DistanceParameters";
    private const string _xml_element_Facilities = "Facilities";
    private const string _xml_element_FacilitiesIDFieldName = "FacilitiesIDFieldName";
    private const string _xml_element_Customers = "Customers";
    private const string _xml_element_CustomersIDFieldName = "CustomersIDFieldName";
    private const string _xml_element_CustomerWeightFieldName = "CustomerWeightFieldName";
    private const string _xml_element_SalesPotential = "SalesPotential";
    private const string _xml_element_SalesPotentialIDFieldName = "SalesPotentialIDFieldName";
    private const string _xml_element_Author = "Author";
    private const string _xml_element_CreationDate = "CreationDate";
    private const string _xml_element_LastRevisionDate = "LastRevisionDate";
    /// <summary>
    /// JSON property names: the XML names with a lowercase first letter, for example "RMSError"
    /// becomes "rMSError".
    /// </summary>
    private const string _json_property_rMSError = "rMSError";
    private const string _json_property_rMSErrorLinear = "rMSErrorLinear";
    private const string _json_property_attractivenessVariables = "attractivenessVariables";
    private const string _json_property_distanceParameters = "distanceParameters";
    private const string _json_property_facilities = "facilities";
    private const string _json_property_facilitiesIDFieldName = "facilitiesIDFieldName";
    private const string _json_property_customers = "customers";
    private const string _json_property_customersIDFieldName = "customersIDFieldName";
    private const string _json_property_customerWeightFieldName = "customerWeightFieldName";
    private const string _json_property_salesPotential = "salesPotential";
    private const string _json_property_salesPotentialIDFieldName = "salesPotentialIDFieldName";
    private const string _json_property_author = "author";
    private const string _json_property_creationDate = "creationDate";
    private const string _json_property_lastRevisionDate = "lastRevisionDate";

    /// <summary>
    /// Backing fields shared by the properties and all three serializers.
    /// </summary>
    private double _rMSError;
    private double _rMSErrorLinear;
    private CIMHuffModelAttractivenessVariable[] _attractivenessVariables;
    private CIMHuffModelDistanceParameters _distanceParameters;
    private CIMDataConnection _facilities;
    private string _facilitiesIDFieldName;
    private CIMDataConnection _customers;
    private string _customersIDFieldName;
    private string _customerWeightFieldName;
    private CIMDataConnection _salesPotential;
    private string _salesPotentialIDFieldName;
    private string _author;
    private TimeInstant _creationDate;
    private TimeInstant _lastRevisionDate;
    #endregion

    #region BinaryReader / BinaryWriter

    /// <summary>
    /// Type identifier written ahead of the members in the binary format; the new modifier hides
    /// the base class's CLSID, so each class carries its own.
    /// </summary>
    internal static new System.Guid CLSID { get; } = new System.Guid(367305633, 25686, 18637, new byte[] {164, 145, 90, 152, 40, 255, 237, 209});

    /// <summary>
    /// Reads the members in exactly the order Serialize writes them, after the base members. It
    /// does not read the CLSID, so the caller must already have consumed it and chosen this type.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      // The base members come first in the stream, matching the base.Serialize call in the writer.
      base.Deserialize(reader);
      {
        // Read as a raw double, mirroring the BinaryWriter.Write(double) call in Serialize.
        _rMSError = reader.ReadDouble();
      }
      {
        _rMSErrorLinear = reader.ReadDouble();
      }
      {
        BinaryUtil.ReadCIMObjectArray(ref _attractivenessVariables, reader);
      }
      {
        // The as cast leaves the field null instead of throwing when the object read back is not
        // of the expected type.
        _distanceParameters = BinaryUtil.ReadCIMObject(reader) as CIMHuffModelDistanceParameters;
      }
      {
        _facilities = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      }
      {
        // Strings are length-prefixed by character count; the reader must use the same size type
        // as the writer, or every later field in the stream is misread.
        _facilitiesIDFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      }
      {
        _customers = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      }
      {
        _customersIDFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      }
      {
        _customerWeightFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      }
      {
        _salesPotential = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      }
      {
        _salesPotentialIDFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      }
      {
        _author = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      }
      {
        // Both timestamps are nested CIM objects, read back with the same cast-to-null behaviour
        // as the data connections.
        _creationDate = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      }
      {
        _lastRevisionDate = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      }
    }

    /// <summary>
    /// Writes the CLSID only when asked, then the base members, then this class's fields. Adding,
    /// removing or reordering a field here requires the same change in the binary Deserialize, or
    /// the stream misaligns.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {  
      // Only the outermost call writes the identifier, so a reader can pick the type before it
      // reads the members.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer); // Write CLSID to external writer
      // Passing false stops the base class from writing its own CLSID in the middle of the stream,
      // since one has already been written above when required.
      base.Serialize(writer, false); // Write to base without CLSID, but write its members

      // The two doubles are written without a prefix, so their position in the stream is all that
      // identifies them.
      writer.Write(_rMSError);
      writer.Write(_rMSErrorLinear);
      // The array helper writes the element objects in a form that BinaryUtil.ReadCIMObjectArray
      // reads back into the same field.
      BinaryUtil.WriteCIMObjectArray(_attractivenessVariables, writer);
      BinaryUtil.WriteCIMObject(_distanceParameters, writer);
      BinaryUtil.WriteCIMObject(_facilities, writer);
      // Uses the character-count size type, matching the ReadString call in Deserialize.
      BinaryUtil.WriteString(_facilitiesIDFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_customers, writer);
      BinaryUtil.WriteString(_customersIDFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_customerWeightFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_salesPotential, writer);
      BinaryUtil.WriteString(_salesPotentialIDFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_author, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_creationDate, writer);
      BinaryUtil.WriteCIMObject(_lastRevisionDate, writer);
    }
    #endregion
  }
}
