using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
#if WPF
#endif
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
    ///<summary>Class used to define symbology at different isolevels</summary>
  public  class CIMGAIsoRenderer : ArcGIS.Core.CIM.CIMClassBreaksRendererBase
  {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the CIMGAIsoRenderer class.
        /// </summary>
    public CIMGAIsoRenderer() 
    {}

        private static Guid _clsid = new Guid("B79924B9-5AB0-4C67-84C9-8906EA12E04C");
        internal static Guid CLSID => _clsid;

    #endregion 

    #region Members

        private static class XmlElements
        {
          public const string IsoQuality = "IsoQuality";
          public const string IsoType = "IsoType";
          public const string NoResultSymbol = "NoResultSymbol";
          public const string RefineOnZoom = "RefineOnZoom";
        }

        /// <summary>
        /// Namespace for all Json persistence property names
        /// </summary>
        private static class JsonProperties
        {
          public const string isoQuality = "isoQuality";
          public const string isoType = "isoType";
          public const string noResultSymbol = "noResultSymbol";
          public const string refineOnZoom = "refineOnZoom";
        }
        #endregion

        #region Properties

        
        /// <summary>
        /// Gets or sets the IsoQuality value.
        /// </summary>
    public int IsoQuality
    {
      get
      {
        return _isoQuality;
      }
      set
      {
        _isoQuality = value;
        RaisePropertyChanged(XmlElements.IsoQuality);
      }
    }
    private int _isoQuality ;

        /// <summary>
        /// Gets or sets a type which contains important information about the ISO renderer
        /// eg. it may represent the type of Isolevel.
        /// </summary>
    public string IsoType
    {
      get
      {
        return _isoType;
      }
      set
      {
        _isoType = value;
        RaisePropertyChanged(XmlElements.IsoType);
      }
    }
    private string _isoType ;

        
        /// <summary>
        /// Gets or sets the symbol reference for the the no result symbol properties
        /// </summary>
    public CIMSymbolReference NoResultSymbol
    {
      get
      {
        return _noResultSymbol;
      }
      set
      {
        _noResultSymbol = value;
        RaisePropertyChanged(XmlElements.NoResultSymbol);
      }
    }
    private CIMSymbolReference _noResultSymbol ;
    
        /// <summary>
        /// Gets or sets the RefineOnZoom value
        /// </summary>
    public bool RefineOnZoom
    {
      get
      {
        return _refineOnZoom;
      }
      set
      {
        _refineOnZoom = value;
        RaisePropertyChanged(XmlElements.RefineOnZoom);
      }
    }
    private bool _refineOnZoom ;

        #endregion

        #region Xml Serialization Overrides
        /// <summary>
        /// Passes an CIM XmlReader with its location after having finished reading a descendant element of the object.
        /// </summary>
        /// <param name="reader">The XmlReader that was passed to ReadXml that is currently positioned at the end of a descendant element.</param>
        /// <returns>true if the descendant was deserialized. </returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true; // the element was handled by base class
      }
    
      if (reader.Name == XmlElements.IsoQuality) 
      {
        _isoQuality = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == XmlElements.IsoType) 
      {
        _isoType = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == XmlElements.NoResultSymbol) 
      {
        _noResultSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == XmlElements.RefineOnZoom) 
      {
        _refineOnZoom = reader.ReadBasicElement<bool>();
        return true;
      }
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
      writer.WriteElement(XmlElements.IsoQuality, _isoQuality, false);
      writer.WriteElement(XmlElements.IsoType, _isoType, false);
      writer.WriteElement(XmlElements.NoResultSymbol, _noResultSymbol, false);
      writer.WriteElement(XmlElements.RefineOnZoom, _refineOnZoom, false);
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

            jObject.AddValueProperty(JsonProperties.isoQuality, _isoQuality, 0, settings);
            jObject.AddValueProperty(JsonProperties.isoType, _isoType, true);
            jObject.AddCIMObjectProperty(JsonProperties.noResultSymbol, _noResultSymbol, settings);
            jObject.AddValueProperty(JsonProperties.refineOnZoom, _refineOnZoom, false, settings);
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

            jObject.TrySetSimpleMember<int>(JsonProperties.isoQuality, ref _isoQuality);
            jObject.TrySetSimpleMember<string>(JsonProperties.isoType, ref _isoType);
            jObject.TrySetCIMObjectMember<CIMSymbolReference>(JsonProperties.noResultSymbol, ref _noResultSymbol, settings);
            jObject.TrySetSimpleMember<bool>(JsonProperties.refineOnZoom, ref _refineOnZoom);
        }

        /// <summary>
        /// De-serializes an instance of this CIM from a given JSON represented string.
        /// </summary>
        /// <param name="json">A JSon string representing the state of this CIM</param>
        /// <param name="settings">The settings to apply during deserialization</param>
        /// <returns>An instance of this CIM as defined by the input json string </returns>
        public static CIMGAIsoRenderer FromJson(string json, JsonDeserializationSettings settings = null)
        { 
          return JsonUtils.FromJson<CIMGAIsoRenderer>(json, settings);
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
        public  CIMGAIsoRenderer Clone()
        { 
          return ProJsonUtils.Clone<CIMGAIsoRenderer>(this);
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

      _isoQuality = reader.ReadInt32();
      _isoType = (string)Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _noResultSymbol = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _refineOnZoom = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
    }

        /// <summary>
        /// Serializes an CIM to a given stream / reader
        /// </summary>
        /// <param name="writer">Writer to write this Struct to</param>
        /// <param name="writeCLSID">CLSID is always written (except for top level document CIMObject instances). </param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      // always call base, serializes base class items
      base.Serialize(writer, false);

      writer.Write(_isoQuality);
      Internal.CIM.BinaryUtil.WriteString(_isoType, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteCIMObject(_noResultSymbol, writer);
      Internal.CIM.BinaryUtil.WriteVariantBool(_refineOnZoom, writer);
    }

        #endregion
  }

}
