/*
 * Describes one presentation page: its transition, hold time and automatic advancement, background
 * color and border, margin, element storage and thumbnail URIs, extent, visibility, lock state, a
 * color vision deficiency mode and speaker notes. Each property setter stores the value and raises
 * a change notice named after the matching XML element. The XML, JSON and binary readers and
 * writers each hand control to the base class first. They then process this type's thirteen fields
 * in the order the fields are declared, and the binary pair relies on that order because the
 * stream holds no field names. FromJson, ToJson and Clone are typed JSON entry points, and the
 * CLSID can prefix the binary payload.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    public class CIMPresentationPage : CIMObject
    {
        #region  Member Variables

        private const string _xml_element_Transition = "Transition";
        private const string _xml_element_HoldTime = "HoldTime";
        private const string _xml_element_IsAutomaticAdvancement = "IsAutomaticAdvancement";
        private const string _xml_element_BackgroundColor = "BackgroundColor";
        private const string _xml_element_ShowBackgroundBorder = "ShowBackgroundBorder";
        private const string _xml_element_Margin = "Margin";
        private const string _xml_element_ElementStorageURI = "ElementStorageURI";
        private const string _xml_element_Extent = "Extent";
        private const string _xml_element_ThumbnailURI = "ThumbnailURI";
        private const string _xml_element_Visibility = "Visibility";
        private const string _xml_element_Locked = "Locked";
        private const string _xml_element_ColorVisionDeficiencyMode = "ColorVisionDeficiencyMode";
        private const string _xml_element_SpeakerNotes = "SpeakerNotes";

        private const string _json_property_transition = "transition";
        private const string _json_property_holdTime = "holdTime";
        private const string _json_property_isAutomaticAdvancement = "isAutomaticAdvancement";
        private const string _json_property_backgroundColor = "backgroundColor";
        private const string _json_property_showBackgroundBorder = "showBackgroundBorder";
        private const string _json_property_margin = "margin";
        private const string _json_property_elementStorageURI = "elementStorageURI";
        private const string _json_property_extent = "extent";
        private const string _json_property_thumbnailURI = "thumbnailURI";
        private const string _json_property_visibility = "visibility";
        private const string _json_property_locked = "locked";
        private const string _json_property_colorVisionDeficiencyMode = "colorVisionDeficiencyMode";
        private const string _json_property_speakerNotes = "speakerNotes";



        private CIMPresentationTransition _transition;
        /// <summary>
        /// The JSON Serialize passes 10.0 as this value's default; keep both in step.
        /// </summary>
        private double _holdTime = 10.0;
        /// <summary>
        /// These bool initializers (false for advancement, true for border, true for visibility,
        /// false for lock) match the defaults passed in the JSON Serialize. Changing one means
        /// changing the other.
        /// </summary>
        private bool _isAutomaticAdvancement = false;
        private CIMColor _backgroundColor;
        private bool _showBackgroundBorder = true;
        private CIMMargin _margin;
        /// <summary>
        /// The three string fields have no initializer, so they start null until set or read.
        /// </summary>
        private System.String _elementStorageURI;
        /// <summary>
        /// Envelope is a geometry type, not a CIM object. It goes through the geometry XML helpers,
        /// the external-object JSON helpers and the geometry binary helpers instead of the CIM
        /// object ones.
        /// </summary>
        private ArcGIS.Core.Geometry.Envelope _extent;
        private System.String _thumbnailURI;
        private bool _visibility = true;
        private bool _locked = false;
        /// <summary>
        /// With no initializer this holds the enum value 0, whichever member that is.
        /// </summary>
        private ColorVisionDeficiencyType _colorVisionDeficiencyMode;
        private System.String _speakerNotes;

        #endregion  Member Variables

        /// <summary>
        /// A fixed type GUID that Serialize writes ahead of the payload when asked. Nothing else in
        /// the binary output names the type.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid("807f49e6-976a-41ed-b2a2-ab9f44bbc9db");

        #region Constructors

    /// <summary>
    /// The body is empty; every default comes from the field initializers, which run before it.
    /// </summary>
    public CIMPresentationPage()
    {
    }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// If no transition was configured, then this property is set to null.
        /// </summary>
        public CIMPresentationTransition Transition
        {
            get { return _transition; }
            set
            {
                _transition = value;
                RaisePropertyChanged(_xml_element_Transition);
            }
        }

        public double HoldTime
        {
            get { return _holdTime; }
            set
            {
                _holdTime = value;
                RaisePropertyChanged(_xml_element_HoldTime);
            }
        }

        public bool IsAutomaticAdvancement
        {
            get { return _isAutomaticAdvancement; }
            set
            {
                _isAutomaticAdvancement = value;
                RaisePropertyChanged(_xml_element_IsAutomaticAdvancement);
            }
        }

        public CIMColor BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                RaisePropertyChanged(_xml_element_BackgroundColor);
            }
        }

        public bool ShowBackgroundBorder
        {
            get { return _showBackgroundBorder; }
            set
            {
                _showBackgroundBorder = value;
                RaisePropertyChanged(_xml_element_ShowBackgroundBorder);
            }
        }

        public CIMMargin Margin
        {
            get { return _margin; }
            set
            {
                _margin = value;
                RaisePropertyChanged(_xml_element_Margin);
            }
        }

        public System.String ElementStorageURI
        {
            get { return _elementStorageURI; }
            set
            {
                _elementStorageURI = value;
                RaisePropertyChanged(_xml_element_ElementStorageURI);
            }
        }

        public ArcGIS.Core.Geometry.Envelope Extent
        {
            get { return _extent; }
            set
            {
                _extent = value;
                RaisePropertyChanged(_xml_element_Extent);
            }
        }

        public System.String ThumbnailURI
        {
            get { return _thumbnailURI; }
            set
            {
                _thumbnailURI = value;
                RaisePropertyChanged(_xml_element_ThumbnailURI);
            }
        }

        public bool Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                RaisePropertyChanged(_xml_element_Visibility);
            }
        }

        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                RaisePropertyChanged(_xml_element_Locked);
            }
        }

        /// <summary>
        /// Only the public property carries the attribute. The readers and writers below use the
        /// backing field directly, so the value still round-trips in all three formats.
        /// </summary>
        [System.Obsolete("ColorVisionDeficiencyMode is deprecated at 3.5. Use CIMPresentation.ColorVisionDeficiencyMode instead.")]
        public ColorVisionDeficiencyType ColorVisionDeficiencyMode
        {
            get { return _colorVisionDeficiencyMode; }
            set
            {
                _colorVisionDeficiencyMode = value;
                RaisePropertyChanged(_xml_element_ColorVisionDeficiencyMode);
            }
        }

        public System.String SpeakerNotes
        {
            get { return _speakerNotes; }
            set
            {
                _speakerNotes = value;
                RaisePropertyChanged(_xml_element_SpeakerNotes);
            }
        }

    #endregion  Properties

    #region XmlIO

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base sees each element first. Each element then matches at most one name below, and
      // unmatched names fall through to false so the caller can deal with them.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_Transition)
      {
        // Reads a nested CIM object. An absent Transition element leaves the field as it was, null
        // on a new page.
        _transition = reader.ReadCIMElement<CIMPresentationTransition>();
        return true;
      }
      if (reader.Name == _xml_element_HoldTime)
      {
        _holdTime = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_IsAutomaticAdvancement)
      {
        _isAutomaticAdvancement = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_BackgroundColor)
      {
        _backgroundColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_ShowBackgroundBorder)
      {
        _showBackgroundBorder = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Margin)
      {
        _margin = reader.ReadCIMElement<CIMMargin>();
        return true;
      }
      if (reader.Name == _xml_element_ElementStorageURI)
      {
        _elementStorageURI = reader.ReadBasicElement<System.String>();
        return true;
      }
      if (reader.Name == _xml_element_Extent)
      {
        // The extent needs the geometry reader, not ReadCIMElement, because Envelope is not a CIM
        // object.
        _extent = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Envelope>();
        return true;
      }
      if (reader.Name == _xml_element_ThumbnailURI)
      {
        _thumbnailURI = reader.ReadBasicElement<System.String>();
        return true;
      }
      if (reader.Name == _xml_element_Visibility)
      {
        _visibility = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Locked)
      {
        _locked = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ColorVisionDeficiencyMode)
      {
        // The enum goes through the same basic-element reader as the numbers and strings.
        _colorVisionDeficiencyMode = reader.ReadBasicElement<ColorVisionDeficiencyType>();
        return true;
      }
      if (reader.Name == _xml_element_SpeakerNotes)
      {
        _speakerNotes = reader.ReadBasicElement<System.String>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // The base's elements come first, then this type's elements in declaration order. The extent
      // uses the geometry writer.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Transition, _transition, false);
      writer.WriteElement(_xml_element_HoldTime, _holdTime, false);
      writer.WriteElement(_xml_element_IsAutomaticAdvancement, _isAutomaticAdvancement, false);
      writer.WriteElement(_xml_element_BackgroundColor, _backgroundColor, false);
      writer.WriteElement(_xml_element_ShowBackgroundBorder, _showBackgroundBorder, false);
      writer.WriteElement(_xml_element_Margin, _margin, false);
      writer.WriteElement(_xml_element_ElementStorageURI, _elementStorageURI, false);
      writer.WriteGeometryElement(_xml_element_Extent, _extent, false);
      writer.WriteElement(_xml_element_ThumbnailURI, _thumbnailURI, false);
      writer.WriteElement(_xml_element_Visibility, _visibility, false);
      writer.WriteElement(_xml_element_Locked, _locked, false);
      writer.WriteElement(_xml_element_ColorVisionDeficiencyMode, _colorVisionDeficiencyMode, false);
      writer.WriteElement(_xml_element_SpeakerNotes, _speakerNotes, false);
    }

    #endregion  XmlIO

    #region JsonIo

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
            JsonSerializationSettings settings)
        {
            // Object-valued members use AddCIMObjectProperty, while numbers and bools use
            // AddValueProperty with a default that matches their field initializer.
            base.Serialize(jObject, settings);
            jObject.AddCIMObjectProperty(_json_property_transition, this._transition, settings);
            jObject.AddValueProperty(_json_property_holdTime, this._holdTime, 10.0, settings);
            jObject.AddValueProperty(_json_property_isAutomaticAdvancement, this._isAutomaticAdvancement, false, settings);
            jObject.AddCIMObjectProperty(_json_property_backgroundColor, this._backgroundColor, settings);
            jObject.AddValueProperty(_json_property_showBackgroundBorder, this._showBackgroundBorder, true, settings);
            jObject.AddCIMObjectProperty(_json_property_margin, this._margin, settings);
            // The three string properties use an overload that takes true and no settings rather
            // than a default value and settings; new string members would follow the same pattern.
            jObject.AddValueProperty(_json_property_elementStorageURI, this._elementStorageURI, true);
            jObject.AddExternalObjectProperty(_json_property_extent, this._extent, settings);
            jObject.AddValueProperty(_json_property_thumbnailURI, this._thumbnailURI, true);
            jObject.AddValueProperty(_json_property_visibility, this._visibility, true, settings);
            jObject.AddValueProperty(_json_property_locked, this._locked, false, settings);
            // The enum is written through the JObject indexer on every call, whatever the
            // settings, and replaces any property already stored under that name. ToString gives
            // the member name, or the bare number as text when the value matches no member, for
            // example "7".
            jObject[_json_property_colorVisionDeficiencyMode] = this._colorVisionDeficiencyMode.ToString();
            jObject.AddValueProperty(_json_property_speakerNotes, this._speakerNotes, true);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
            JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetCIMObjectMember(_json_property_transition, ref this._transition, settings);
            jObject.TrySetSimpleMember(_json_property_holdTime, ref this._holdTime);
            jObject.TrySetSimpleMember(_json_property_isAutomaticAdvancement, ref this._isAutomaticAdvancement);
            // Unlike its ref-based neighbours, the background color is assigned from the helper's
            // return value, so the field always takes whatever TryGetCIMColorMember returns.
            this._backgroundColor = jObject.TryGetCIMColorMember(_json_property_backgroundColor, settings);
            jObject.TrySetSimpleMember(_json_property_showBackgroundBorder, ref this._showBackgroundBorder);
            jObject.TrySetCIMObjectMember(_json_property_margin, ref this._margin, settings);
            jObject.TrySetSimpleMember(_json_property_elementStorageURI, ref this._elementStorageURI);
            // The extent is read through a static ProJsonUtils call that pairs with
            // AddExternalObjectProperty in Serialize.
            ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_extent, ref this._extent);
            jObject.TrySetSimpleMember(_json_property_thumbnailURI, ref this._thumbnailURI);
            jObject.TrySetSimpleMember(_json_property_visibility, ref this._visibility);
            jObject.TrySetSimpleMember(_json_property_locked, ref this._locked);
            // The enum has its own helper, matching the string form written by ToString in
            // Serialize.
            jObject.TrySetEnumMember(_json_property_colorVisionDeficiencyMode, ref this._colorVisionDeficiencyMode);
            jObject.TrySetSimpleMember(_json_property_speakerNotes, ref this._speakerNotes);
        }

        public static CIMPresentationPage FromJson(string json, JsonDeserializationSettings settings = null)
            => JsonUtils.FromJson<CIMPresentationPage>(json, settings);
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
       
        /// <summary>
        /// Returns the result already typed as CIMPresentationPage, so callers need no cast.
        /// </summary>
        public CIMPresentationPage Clone() => ProJsonUtils.Clone<CIMPresentationPage>(this);
    
    #endregion JsonIo

    #region BinaryIO

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // No GUID is read here even though Serialize may write one, so whoever calls this must
      // already have consumed it. Each following read must match the write of the same position in
      // Serialize.
      base.Deserialize(reader);
      // The as cast gives null instead of throwing when the object read has another type.
      this._transition = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMPresentationTransition;
      this._holdTime = reader.ReadDouble();
      this._isAutomaticAdvancement = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      this._backgroundColor = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColor;
      this._showBackgroundBorder = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      this._margin = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMMargin;
      // Strings are read with a character-count size, the same size type used for all three string
      // writes in Serialize.
      this._elementStorageURI = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The geometry is read into the field by ref rather than returned.
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadGeometry(ref this._extent, reader);
      this._thumbnailURI = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      this._visibility = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      this._locked = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      // Casting a raw Int32 to the enum succeeds for any number, including one that matches no
      // defined member.
      this._colorVisionDeficiencyMode = (ColorVisionDeficiencyType)reader.ReadInt32();
      this._speakerNotes = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
            // The base is passed false so it writes no second GUID after the optional one above.
            base.Serialize(writer, false);

      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._transition, writer);
      writer.Write(this._holdTime);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(this._isAutomaticAdvancement, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._backgroundColor, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(this._showBackgroundBorder, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._margin, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(this._elementStorageURI, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGeometry(this._extent, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(this._thumbnailURI, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(this._visibility, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(this._locked, writer);
      // The cast to int writes exactly 4 bytes, matching the ReadInt32 in Deserialize.
      writer.Write((int)this._colorVisionDeficiencyMode);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(this._speakerNotes, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion  BinaryIO
  }
}
