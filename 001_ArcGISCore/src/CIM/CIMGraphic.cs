using System;
using System.Linq;
using System.Diagnostics; // for ConditionalAttribute
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using ArcGIS.Core;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Base class for all graphic items. Deserialization will instantiate the proper base subclass.
  /// </summary>
  public abstract class CIMGraphic : CIMObject
  {
    #region CIM Properties

        /// <summary>
        /// XML element names, also used as the PropertyChanged names raised by the setters below.
        /// </summary>
        private static class XmlElements
        {
          public const string Symbol = "Symbol";
          public const string Transparency = "Transparency";
          public const string BlendingMode = "BlendingMode";
          public const string Masks = "Masks";
          public const string ReferenceScale = "ReferenceScale";
          public const string Attributes = "Attributes";
          public const string Placement = "Placement";
        }

        /// <summary>
        /// Namespace for all Json persistence property names
        /// </summary>
        private static class JsonProperties
        {
          /// <summary>
          /// Stored JSON property names. Renaming one makes older documents load without that
          /// value.
          /// </summary>
          public const string symbol = "symbol";
          public const string transparency = "transparency";
          public const string blendingMode = "blendingMode";
          public const string masks = "masks";
          public const string referenceScale = "referenceScale";
          public const string attributes = "attributes";
          public const string placement = "placement";
        }
        /// <summary>
        /// Gets or sets the symbol for the graphic
        /// </summary>
    public CIMSymbolReference Symbol
    {
      get
      {
        return _symbol;
      }
      set
      {
        _symbol = value;
        RaisePropertyChanged(XmlElements.Symbol);
      }
    }
    private CIMSymbolReference _symbol;

        /// <summary>
        /// Gets or sets the transparency of the graphic.
        /// </summary>
        /// <remarks>Value must be between 0 and 100</remarks>
    public double Transparency
    {
      get
      {
        return _transparency;
      }
      set
      {
        // The 0 to 100 range in the remarks is not enforced here, and the readers do not check it
        // either.
        _transparency = value;
        RaisePropertyChanged(XmlElements.Transparency);
      }
    }
    private double _transparency ;

    /// <summary>
    /// Gets or sets how we blend with the layers (or group of layers) beneath the layer that this symbol appears in. 
    /// </summary>
    public BlendingMode BlendingMode
    {
      get
      {
        return _blendingMode;
      }
      set
      {
        _blendingMode = value;
        RaisePropertyChanged(XmlElements.BlendingMode);
      }
    }
    /// <summary>
    /// Alpha is the starting value. Data that never sets this member leaves it at Alpha rather than
    /// the enum's zero value.
    /// </summary>
    private BlendingMode _blendingMode = BlendingMode.Alpha ;

        /// <summary>
        /// Gets or sets the masks in the underlying layers that are used to produce an effect where the underlying 
        /// layers "peeks" through this symbol. 
        /// </summary> 
        /// <remarks>Masks is deprecated at 3.3. This property is obsolete.</remarks>
        [Obsolete("Masks is deprecated at 3.3. This property is obsolete.")]
        public System.Array Masks
        {
            get
            {
                return _masks;
            }
            set
            {
                // Deprecated member, still read and written for XML and JSON. The binary layout
                // has no entry for it, so it does not survive a binary round trip.
                _masks = value;
                RaisePropertyChanged(XmlElements.Masks);
            }
        }
        private System.Array _masks;

        
        /// <summary>
        /// Gets or sets the reference scale of the graphic
        /// </summary>
    public double ReferenceScale
    {
      get
      {
        return _referenceScale;
      }
      set
      {
        _referenceScale = value;
        RaisePropertyChanged(XmlElements.ReferenceScale);
      }
    }
    private double _referenceScale = 0 ;

        
        /// <summary>
        /// Gets or sets the extra attributes for a graphic
        /// </summary>
    public System.Collections.Generic.IDictionary<string, Object> Attributes
    {
      get
      {
        return _attributes;
      }
      set
      {
        // The setter copies the incoming dictionary, so later changes to the caller's dictionary
        // do not reach this graphic. Null stays null. The getter returns the internal copy.
        _attributes = value == null ? null : new System.Collections.Generic.Dictionary<string, Object>(value);
        RaisePropertyChanged(XmlElements.Attributes);
      }
    }
    private System.Collections.Generic.Dictionary<string, Object> _attributes ;

    /// <summary>
    /// Gets or sets the anchor position of this graphic. 
    /// </summary>
    public Anchor Placement
    {
      get
      {
        return _placement;
      }
      set
      {
        _placement = value;
        RaisePropertyChanged(XmlElements.Placement);
      }
    }
    private Anchor _placement ;
    #endregion
    
    #region Xml Serialization Overrides
    /// <summary>
    /// Passes an CIM XmlReader with its location after having finished reading a descendant element of the object.
    /// </summary>
    /// <param name="reader">The XmlReader that was passed to ReadXml that is currently positioned at the end of a descendant element.</param>
    /// <returns>true if the descendant was deserialized. </returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class sees each element first, so names here must not collide with base element
      // names.
      if (base.ReadXmlElement(reader))
      {
        return true; // the element was handled by base class
      }
    
      if (reader.Name == XmlElements.Symbol) 
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == XmlElements.Transparency) 
      {
        _transparency = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == XmlElements.BlendingMode) 
      {
        _blendingMode = reader.ReadBasicElement<BlendingMode>();
        return true;
      }
      if (reader.Name == XmlElements.Masks) 
      {
        _masks = reader.ReadExternalElement<Array>();
        return true;
      }
      if (reader.Name == XmlElements.ReferenceScale) 
      {
        _referenceScale = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == XmlElements.Attributes) 
      {
        // The reader assigns the dictionary directly, without the copy made by the property
        // setter.
        _attributes = reader.ReadCIMPropertySetElement();
        return true;
      }
      if (reader.Name == XmlElements.Placement) 
      {
        _placement = reader.ReadBasicElement<Anchor>();
        return true;
      }
      // Unknown elements are left to the caller rather than treated as an error.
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
      writer.WriteElement(XmlElements.Symbol, _symbol, false);
      writer.WriteElement(XmlElements.Transparency, _transparency, false);
      writer.WriteElement(XmlElements.BlendingMode, _blendingMode, false);
      // Masks is still written to XML despite being obsolete, so XML loading keeps it.
      writer.WriteElement(XmlElements.Masks, _masks, false);
      writer.WriteElement(XmlElements.ReferenceScale, _referenceScale, false);
      writer.WritePropertySet(XmlElements.Attributes, _attributes, false);
      writer.WriteElement(XmlElements.Placement, _placement, false);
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

      jObject.AddCIMObjectProperty(JsonProperties.symbol, _symbol, settings);
      jObject.AddValueProperty(JsonProperties.transparency, _transparency, 0d, settings);
      // Enum members are always written by name, even at their default values. Renaming an enum
      // member breaks loading of saved JSON.
      jObject[JsonProperties.blendingMode] = _blendingMode.ToString();
      jObject.AddExternalObjectProperty(JsonProperties.masks, _masks, settings);
      jObject.AddValueProperty(JsonProperties.referenceScale, _referenceScale, 0d, settings);
      jObject.AddDictionaryProperty(JsonProperties.attributes, _attributes, settings);
      // Written by name unconditionally, like blendingMode.
      jObject[JsonProperties.placement] = _placement.ToString();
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

      jObject.TrySetCIMObjectMember<CIMSymbolReference>(JsonProperties.symbol, ref _symbol, settings);
      jObject.TrySetSimpleMember<double>(JsonProperties.transparency, ref _transparency);
      // Enum members are parsed back from their names. A missing key keeps the current value, for
      // example Alpha for blending.
      jObject.TrySetEnumMember<BlendingMode>(JsonProperties.blendingMode, ref _blendingMode);
      jObject.TrySetExternalObjectMember<Array>(JsonProperties.masks, ref _masks);
      jObject.TrySetSimpleMember<double>(JsonProperties.referenceScale, ref _referenceScale);
      jObject.TrySetDictionaryMember(JsonProperties.attributes, ref _attributes, settings);
      jObject.TrySetEnumMember<Anchor>(JsonProperties.placement, ref _placement);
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

      // The binary order must match Serialize(BinaryWriter) exactly: symbol, transparency,
      // blending mode, reference scale, attributes, placement. Masks has no slot.
      _symbol = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _transparency = reader.ReadDouble();
      // Enums are stored as Int32 values. Renumbering BlendingMode or Anchor changes the meaning
      // of stored data, and the cast does not check that a value is defined.
      _blendingMode = (BlendingMode)reader.ReadInt32();
      _referenceScale = reader.ReadDouble();
      _attributes = Internal.CIM.BinaryUtil.ReadPropertySet(reader);
      _placement = (Anchor)((int)reader.ReadInt32());
    }

    /// <summary>
    /// Serializes an CIM to a given stream / reader
    /// </summary>
    /// <param name="writer">Writer to write this Struct to</param>
    /// <param name="writeCLSID">CLSID is always written (except for top level document CIMObject instances). </param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // always call base, serializes base class items
      base.Serialize(writer, false);

      // No CLSID is written at this level, and writeCLSID is not consulted. The base is called
      // with false.
      Internal.CIM.BinaryUtil.WriteCIMObject(_symbol, writer);
      writer.Write(_transparency);
      // Written as Int32 so the reader's ReadInt32 cast lines up. Changing the width shifts every
      // later field.
      writer.Write(Convert.ToInt32(_blendingMode));
      writer.Write(_referenceScale);
      Internal.CIM.BinaryUtil.WritePropertySet(_attributes, writer);
      writer.Write((int)_placement);
    }
    #endregion
  }
}
