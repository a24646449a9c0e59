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
    ///<summary>CIM for the Geoanalytics layer</summary>
  public  class CIMGALayer : ArcGIS.Core.CIM.CIMBaseLayer
  {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the CIMGALayer class.
        /// </summary>
    public CIMGALayer() 
    {}

        /// <summary>
        /// Fixed type identifier written ahead of the binary form of a layer. Changing it stops
        /// previously saved layers from being recognised as this type.
        /// </summary>
        private static Guid _clsid = new Guid("F0DC1D89-D997-448D-A322-429561A475AC");
        internal static Guid CLSID => _clsid;

    #endregion 

    #region Members

        /// <summary>
        /// Element names used in XML. They also serve as the property names raised in
        /// PropertyChanged, so renaming one changes both the saved XML and what listeners receive.
        /// </summary>
        private static class XmlElements
        {
          public const string AOI = "AOI";
          public const string Method = "Method";
          public const string Renderers = "Renderers";
          public const string RangeDefinitions = "RangeDefinitions";
          public const string ActiveRangeName = "ActiveRangeName";
          public const string IsFlattened = "IsFlattened";
        }

        /// <summary>
        /// Namespace for all Json persistence property names
        /// </summary>
        private static class JsonProperties
        {
          /// <summary>
          /// JSON property names. These are stored in saved documents, so renaming one makes
          /// existing JSON load without that value.
          /// </summary>
          public const string aOI = "aOI";
          public const string method = "method";
          public const string renderers = "renderers";
          public const string rangeDefinitions = "rangeDefinitions";
          public const string activeRangeName = "activeRangeName";
          public const string isFlattened = "isFlattened";
        }
        #endregion

        #region Properties

        
        /// <summary>
        /// Gets or sets the Area of Interest to restrict the extent of the GAPoints.
        /// </summary>
    public ArcGIS.Core.Geometry.Envelope AOI
    {
      get
      {
        return _aOI;
      }
      set
      {
        // Assignment keeps the caller's envelope instance and does not compare it with the old
        // value, so PropertyChanged fires even when the same value is set again.
        _aOI = value;
        RaisePropertyChanged(XmlElements.AOI);
      }
    }
    private ArcGIS.Core.Geometry.Envelope _aOI ;

        
        /// <summary>
        /// Gets or sets the GAMethod being applied to this layer.
        /// </summary>
    public CIMGAMethod Method
    {
      get
      {
        return _method;
      }
      set
      {
        _method = value;
        RaisePropertyChanged(XmlElements.Method);
      }
    }
    private CIMGAMethod _method ;

        
        /// <summary>
        /// Gets or sets the GARenderers used to symbolize this layer.
        /// </summary>
    public CIMRenderer[] Renderers
    {
      get
      {
        return _renderers;
      }
      set
      {
        // The array is stored as given, not copied, so changing its elements later does not raise
        // PropertyChanged.
        _renderers = value;
        RaisePropertyChanged(XmlElements.Renderers);
      }
    }
    private CIMRenderer[] _renderers ;

        
        /// <summary>
        /// Gets or sets a collection of RangeDefinitions used to filter the input dataset based on an attribute field and value range.
        /// </summary>
        /// <remarks>Multiple range definitions can be defined. The ActiveRangeName property selects the range definition that should be used for calculation.</remarks>
    public CIMRangeDefinition[] RangeDefinitions
    {
      get
      {
        return _rangeDefinitions;
      }
      set
      {
        // Stored as given, like Renderers. Nothing here checks that ActiveRangeName matches one of
        // these definitions.
        _rangeDefinitions = value;
        RaisePropertyChanged(XmlElements.RangeDefinitions);
      }
    }
    private CIMRangeDefinition[] _rangeDefinitions ;

        
        /// <summary>
        /// Gets or sets the ActiveRange name.
        /// </summary>
        /// <remarks>Used to define which RangeDefinition object should be used for calculation.</remarks>
    public string ActiveRangeName
    {
      get
      {
        return _activeRangeName;
      }
      set
      {
        // Should name one of the RangeDefinitions. This setter does not validate it, so null or an
        // unmatched name is accepted.
        _activeRangeName = value;
        RaisePropertyChanged(XmlElements.ActiveRangeName);
      }
    }
    private string _activeRangeName ;

        
        /// <summary>
        /// Gets or sets a value indicating whether z-values of the input dataset should be ignored.
        /// </summary>
    public bool IsFlattened
    {
      get
      {
        return _isFlattened;
      }
      set
      {
        _isFlattened = value;
        RaisePropertyChanged(XmlElements.IsFlattened);
      }
    }
    private bool _isFlattened ;

        #endregion

        #region Xml Serialization Overrides
        /// <summary>
        /// Passes an CIM XmlReader with its location after having finished reading a descendant element of the object.
        /// </summary>
        /// <param name="reader">The XmlReader that was passed to ReadXml that is currently positioned at the end of a descendant element.</param>
        /// <returns>true if the descendant was deserialized. </returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at every element, so an element name here that
      // matches a base element would never reach the checks below.
      if (base.ReadXmlElement(reader))
      {
        return true; // the element was handled by base class
      }
    
      // The readers assign fields directly rather than properties, so loading raises no
      // PropertyChanged events.
      if (reader.Name == XmlElements.AOI) 
      {
        _aOI = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Envelope>();
        return true;
      }
      if (reader.Name == XmlElements.Method) 
      {
        _method = reader.ReadCIMElement<CIMGAMethod>();
        return true;
      }
      if (reader.Name == XmlElements.Renderers) 
      {
        _renderers = reader.ReadCIMArrayElement<CIMRenderer>();
        return true;
      }
      if (reader.Name == XmlElements.RangeDefinitions) 
      {
        _rangeDefinitions = reader.ReadCIMArrayElement<CIMRangeDefinition>();
        return true;
      }
      if (reader.Name == XmlElements.ActiveRangeName) 
      {
        _activeRangeName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == XmlElements.IsFlattened) 
      {
        _isFlattened = reader.ReadBasicElement<bool>();
        return true;
      }
      // Returning false leaves unrecognised elements to the caller, so XML from a newer layout can
      // still be read.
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
      writer.WriteGeometryElement(XmlElements.AOI, _aOI, false);
      // The false argument appears on every element here, matching the note above about leaving
      // out default values.
      writer.WriteElement(XmlElements.Method, _method, false);
      writer.WriteArrayElement(XmlElements.Renderers, _renderers, false);
      writer.WriteArrayElement(XmlElements.RangeDefinitions, _rangeDefinitions, false);
      writer.WriteElement(XmlElements.ActiveRangeName, _activeRangeName, false);
      writer.WriteElement(XmlElements.IsFlattened, _isFlattened, false);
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

            // JSON serialization order does not matter because properties are looked up by name on
            // load. The binary order below does matter.
            jObject.AddExternalObjectProperty(JsonProperties.aOI, _aOI, settings);
            jObject.AddCIMObjectProperty(JsonProperties.method, _method, settings);
            jObject.AddCIMObjectArrayProperty(JsonProperties.renderers, _renderers, settings);
            jObject.AddCIMObjectArrayProperty(JsonProperties.rangeDefinitions, _rangeDefinitions, settings);
            jObject.AddValueProperty(JsonProperties.activeRangeName, _activeRangeName, true);
            jObject.AddValueProperty(JsonProperties.isFlattened, _isFlattened, false, settings);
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

            // Each TrySet leaves the field unchanged when its property is absent, so a missing
            // value keeps whatever the instance already held.
            jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.Envelope>(JsonProperties.aOI, ref _aOI);
            jObject.TrySetCIMObjectMember<CIMGAMethod>(JsonProperties.method, ref _method, settings);
            jObject.TrySetCIMObjectArrayMember<CIMRenderer>(JsonProperties.renderers, ref _renderers, settings);
            jObject.TrySetCIMObjectArrayMember<CIMRangeDefinition>(JsonProperties.rangeDefinitions, ref _rangeDefinitions, settings);
            jObject.TrySetSimpleMember<string>(JsonProperties.activeRangeName, ref _activeRangeName);
            jObject.TrySetSimpleMember<bool>(JsonProperties.isFlattened, ref _isFlattened);
        }

        /// <summary>
        /// De-serializes an instance of this CIM from a given JSON represented string.
        /// </summary>
        /// <param name="json">A JSon string representing the state of this CIM</param>
        /// <param name="settings">The settings to apply during deserialization</param>
        /// <returns>An instance of this CIM as defined by the input json string </returns>
        public static CIMGALayer FromJson(string json, JsonDeserializationSettings settings = null)
        { 
          // The static helper gives JSON loading a return type of this class rather than the base
          // type.
          return JsonUtils.FromJson<CIMGALayer>(json, settings);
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
        public  CIMGALayer Clone()
        { 
          // The clone round-trips through JSON, so anything not written by Serialize(JObject) is
          // not carried into the copy.
          return ProJsonUtils.Clone<CIMGALayer>(this);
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

      // The binary reads must follow exactly the same order and encodings as the writes in
      // Serialize(BinaryWriter). Adding, removing or reordering a field shifts every later read.
      Internal.CIM.BinaryUtil.ReadGeometry(ref _aOI, reader);
      // The "as" cast yields null when the stored object is not a CIMGAMethod, rather than
      // throwing.
      _method = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMGAMethod;
      Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _renderers, reader);
      Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _rangeDefinitions, reader);
      // Strings are length-prefixed by character count. The matching write must use the same
      // StringSizeType.
      _activeRangeName = (string)Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _isFlattened = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
    }

        /// <summary>
        /// Serializes an CIM to a given stream / reader
        /// </summary>
        /// <param name="writer">Writer to write this Struct to</param>
        /// <param name="writeCLSID">CLSID is always written (except for top level document CIMObject instances). </param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only at this level. The base call passes false, so each object
      // carries exactly one type identifier.
      if (writeCLSID)
      {
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      // always call base, serializes base class items
      base.Serialize(writer, false);

      // The write order here is the binary format. It must mirror Deserialize(BinaryReader)
      // one-for-one.
      Internal.CIM.BinaryUtil.WriteGeometry(_aOI, writer);
      Internal.CIM.BinaryUtil.WriteCIMObject(_method, writer);
      Internal.CIM.BinaryUtil.WriteCIMObjectArray(_renderers, writer);
      Internal.CIM.BinaryUtil.WriteCIMObjectArray(_rangeDefinitions, writer);
      Internal.CIM.BinaryUtil.WriteString(_activeRangeName, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteVariantBool(_isFlattened, writer);
    }

        #endregion
  }
  
}
