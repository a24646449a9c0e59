using System;
using System.Linq;
using System.Diagnostics; // for ConditionalAttribute
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
    ///<summary>Represents a GeoAnalytics Tool.</summary>
  public class CIMGAMethod : CIMObject
  {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the CIMGAMethod class.
        /// </summary>
    public CIMGAMethod() 
    {}

        /// <summary>
        /// Fixed type identifier for the binary form of a method. Changing it breaks recognition of
        /// stored data.
        /// </summary>
        private static Guid _clsid = new Guid("351D5AC8-FC2F-4318-89C2-3F2A40A84CF5");
        internal static Guid CLSID => _clsid;

    #endregion 

    #region Members

        /// <summary>
        /// XML element names. They double as the names passed to RaisePropertyChanged.
        /// </summary>
        private static class XmlElements
        {
          public const string Model = "Model";
          public const string DataConnection = "DataConnection";
        }

        /// <summary>
        /// Namespace for all Json persistence property names
        /// </summary>
        private static class JsonProperties
        {
          /// <summary>
          /// JSON property names as stored in documents. Renaming one drops that value when older
          /// JSON is loaded.
          /// </summary>
          public const string model = "model";
          public const string dataConnection = "dataConnection";
        }
        #endregion

        #region Properties

        
        /// <summary>
        /// Gets or sets the Model name
        /// </summary>
    public string Model
    {
      get
      {
        return _model;
      }
      set
      {
        // Any string is accepted, including null. No check is made against a set of known models.
        _model = value;
        RaisePropertyChanged(XmlElements.Model);
      }
    }
    private string _model ;

        /// <summary>
        /// Gets or sets the input and output dataconnection for GAMethod
        /// </summary>
    public CIMDataConnection DataConnection
    {
      get
      {
        return _dataConnection;
      }
      set
      {
        // The connection object is stored by reference. Changes made inside it later do not raise
        // PropertyChanged here.
        _dataConnection = value;
        RaisePropertyChanged(XmlElements.DataConnection);
      }
    }
    private CIMDataConnection _dataConnection ;

        #endregion

        #region Xml Serialization Overrides
        /// <summary>
        /// Passes an CIM XmlReader with its location after having finished reading a descendant element of the object.
        /// </summary>
        /// <param name="reader">The XmlReader that was passed to ReadXml that is currently positioned at the end of a descendant element.</param>
        /// <returns>true if the descendant was deserialized. </returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are tried first. A name shared with the base would be consumed there and
      // never reach this class.
      if (base.ReadXmlElement(reader))
      {
        return true; // the element was handled by base class
      }
    
      if (reader.Name == XmlElements.Model) 
      {
        _model = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == XmlElements.DataConnection) 
      {
        _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      // An unknown element is reported back unread, so the caller decides how to skip it.
      return false; // unknown element
    }

        /// <summary>
        /// Passes an XmlWriter for serializing own elements.
        /// </summary>
        /// <param name="writer">XmlWriter to which members of this CIM.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // always call base, serializes base class xml elements
      base.WriteXmlElements(writer);

      // serialize only non-default values, reduces size of xml
      writer.WriteElement(XmlElements.Model, _model, false);
      // Each element passes false, consistent with the note above about omitting default values to
      // keep the XML small.
      writer.WriteElement(XmlElements.DataConnection, _dataConnection, false);
    }

        #endregion

        #region JSon Serialization Overrides

        /// <summary>
        /// Serializes the object to json
        /// </summary>
        /// <param name="jObject">The json object being serialized</param>
        /// <param name="settings">The json serialization  settings</param>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            // always call base, serializes base members
            base.Serialize(jObject, settings);

            // The JSON keys are matched by name on load, so their order here is free. The binary
            // order below is not.
            jObject.AddValueProperty(JsonProperties.model, _model, true);
            jObject.AddCIMObjectProperty(JsonProperties.dataConnection, _dataConnection, settings);
        }

        /// <summary>
        /// Deserializes the object from json
        /// </summary>
        /// <param name="jObject">The json object being serialized</param>
        /// <param name="settings">The json deserialization settings.</param>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            // always call base, deserializes base class members
            base.Deserialize(jObject, settings);

            // An absent key leaves the field at its current value, null for a new instance.
            jObject.TrySetSimpleMember<string>(JsonProperties.model, ref _model);
            jObject.TrySetCIMObjectMember<CIMDataConnection>(JsonProperties.dataConnection, ref _dataConnection, settings);
        }

        /// <summary>
        /// De-serializes an instance of this CIM from a given JSON represented string.
        /// </summary>
        /// <param name="json">A JSon string representing the state of this CIM</param>
        /// <param name="settings">The settings to apply during deserialization</param>
        /// <returns>An instance of this CIM as defined by the input json string </returns>
        public static CIMGAMethod FromJson(string json, JsonDeserializationSettings settings = null)
        { 
          // Returns this concrete type, so callers need no cast.
          return JsonUtils.FromJson<CIMGAMethod>(json, settings);
        }

        /// <summary>
        /// Converts this instance into a JSon representation. </summary>
        /// <param name="settings">The settings to apply during serialization to JSon</param>
        /// <returns>A JSon string representing the state of this CIM</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        { 
          return JsonUtils.ToJson(this, settings);
        }

        /// <summary>Clones an instance of a CIM</summary>
        /// <returns>A deep clone of the current CIM</returns>
        public  CIMGAMethod Clone()
        { 
          // Deep copy by JSON round trip. Only what the JSON serializer writes survives into the
          // clone.
          return ProJsonUtils.Clone<CIMGAMethod>(this);
        }

        #endregion

        #region Binary Serialization Overrides

        /// <summary>
        /// De-serializes an CIM from a given stream / reader
        /// </summary>
        /// <param name="reader">Reader to read the stream from</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // always call base, serializes base class items
      base.Deserialize(reader);

      // Must read the same fields in the same order as Serialize(BinaryWriter) writes them: the
      // model string, then the connection.
      _model = (string)Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // A stored object of another type becomes null through the "as" cast.
      _dataConnection = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
    }

        /// <summary>
        /// Serializes an CIM to a given stream / reader
        /// </summary>
        /// <param name="writer">Writer to write this Struct to</param>
        /// <param name="writeCLSID">CLSID is always written (except for top level document CIMObject instances). </param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID precedes the base fields. The base is called with false so it does not write a
      // second identifier.
      if (writeCLSID)
      {
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      // always call base, serializes base class items
      base.Serialize(writer, false);

      // Character-count length prefix. The reader above must use the same StringSizeType.
      Internal.CIM.BinaryUtil.WriteString(_model, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteCIMObject(_dataConnection, writer);
    }

        #endregion
  }
  
}
