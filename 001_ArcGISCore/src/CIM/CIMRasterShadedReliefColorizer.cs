using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// CIM that defines a shaded relief colorizer.
    /// </summary>
	public class CIMRasterShadedReliefColorizer : CIMRasterColorizer
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CIMRasterShadedReliefColorizer()
        {
        }

        #region Xml Constants

        // element name constants
        private const string _xml_element_ColorRamp = "ColorRamp";
        /// <summary>
        /// Element names are the XML vocabulary, shared by the reader and the writer below.
        /// Renaming one breaks reading of existing XML.
        /// </summary>
        private const string _xml_element_HillShadeType = "HillShadeType";
        private const string _xml_element_ScalingType = "ScalingType";
        private const string _xml_element_PixelSizePower = "PixelSizePower";
        private const string _xml_element_PixelSizeFactor = "PixelSizeFactor";
        private const string _xml_element_Azimuth = "Azimuth";
        private const string _xml_element_Altitude = "Altitude";
        private const string _xml_element_RemoveEdgeEffect = "RemoveEdgeEffect";
        private const string _xml_element_UseMapIlluminationProperties = "UseMapIlluminationProperties";
        private const string _xml_element_ZFactor = "ZFactor";
        #endregion

        #region Xml Properties

        CIMColorRamp _colorRamp;
        ColorizerHillshadeType _hillShadeType;
        ColorizerScalingType _scalingType;
        /// <summary>
        /// These initial values are repeated as the defaults passed to AddValueProperty in the JSON
        /// Serialize. Change both places together, or the JSON default comparison stops matching
        /// what a new instance holds.
        /// </summary>
        private double _pixelSizePower = 0.664;
        private double _pixelSizeFactor = 0.024;
        private double _azimuth = 315.0;
        private double _altitude = 45.0;
        bool _removeEdgeEffect;
        bool _useMapIlluminationProperties;
        /// <summary>
        /// ZFactor starts at 1.0, so heights are used unscaled until it is set.
        /// </summary>
        private double _zFactor = 1.0;

        /// <summary>
        /// Gets or sets the color ramp.
        /// </summary>
		public CIMColorRamp ColorRamp
        {
            get { return _colorRamp; }
            set
            {
                _colorRamp = value;
                // The notification name is the XML element constant, which has the same text as
                // the property name. Renaming the constant changes the name that listeners
                // receive.
                RaisePropertyChanged(_xml_element_ColorRamp);
            }
        }

        /// <summary>
        /// Gets or sets the type of the hill shade.
        /// </summary>
		public ColorizerHillshadeType HillShadeType
        {
            get { return _hillShadeType; }
            set
            {
                _hillShadeType = value;
                RaisePropertyChanged(_xml_element_HillShadeType);
            }
        }

        /// <summary>
        /// Gets or sets the type of the scaling.
        /// </summary>
		public ColorizerScalingType ScalingType
        {
            get { return _scalingType; }
            set
            {
                _scalingType = value;
                RaisePropertyChanged(_xml_element_ScalingType);
            }
        }

        /// <summary>
        /// Gets or sets the pixel size power.
        /// </summary>
		public double PixelSizePower
        {
            get { return _pixelSizePower; }
            set
            {
                _pixelSizePower = value;
                RaisePropertyChanged(_xml_element_PixelSizePower);
            }
        }

        /// <summary>
        /// Gets or sets the pixel size factor.
        /// </summary>
		public double PixelSizeFactor
        {
            get { return _pixelSizeFactor; }
            set
            {
                _pixelSizeFactor = value;
                RaisePropertyChanged(_xml_element_PixelSizeFactor);
            }
        }

        /// <summary>
        /// Gets or sets the azimuth.
        /// </summary>
		public double Azimuth
        {
            get { return _azimuth; }
            set
            {
                _azimuth = value;
                RaisePropertyChanged(_xml_element_Azimuth);
            }
        }

        /// <summary>
        /// Gets or sets the altitude.
        /// </summary>
		public double Altitude
        {
            get { return _altitude; }
            set
            {
                _altitude = value;
                RaisePropertyChanged(_xml_element_Altitude);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [remove edge effect].
        /// </summary>
		public bool RemoveEdgeEffect
        {
            get { return _removeEdgeEffect; }
            set
            {
                _removeEdgeEffect = value;
                RaisePropertyChanged(_xml_element_RemoveEdgeEffect);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use map illumination properties].
        /// </summary>
		public bool UseMapIlluminationProperties
        {
            get { return _useMapIlluminationProperties; }
            set
            {
                _useMapIlluminationProperties = value;
                RaisePropertyChanged(_xml_element_UseMapIlluminationProperties);
            }
        }

        /// <summary>
        /// Gets or sets the z-factor.
        /// </summary>
		public double ZFactor
        {
            get { return _zFactor; }
            set
            {
                _zFactor = value;
                RaisePropertyChanged(_xml_element_ZFactor);
            }
        }


        #endregion


        /// <summary>
        /// Reads the XML element.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance at each element. Only names it does not claim
            // are matched against this class's elements.
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_ColorRamp)
            {
                // Assigning to the fields rather than the properties means XML loading raises no
                // RaisePropertyChanged events.
                _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
                return true;
            }

            if (reader.Name == _xml_element_HillShadeType)
            {
                _hillShadeType = reader.ReadBasicElement<ColorizerHillshadeType>();
                return true;
            }

            if (reader.Name == _xml_element_ScalingType)
            {
                _scalingType = reader.ReadBasicElement<ColorizerScalingType>();
                return true;
            }

            if (reader.Name == _xml_element_PixelSizePower)
            {
                _pixelSizePower = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_PixelSizeFactor)
            {
                _pixelSizeFactor = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_Azimuth)
            {
                _azimuth = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_Altitude)
            {
                _altitude = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_RemoveEdgeEffect)
            {
                _removeEdgeEffect = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_UseMapIlluminationProperties)
            {
                _useMapIlluminationProperties = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_ZFactor)
            {
                _zFactor = reader.ReadBasicElement<double>();
                return true;
            }

            // False tells the caller that the element is not one of this class's, so it can be
            // handled elsewhere.
            return false;
        }

        /// <summary>
        /// Writes the XML elements.
        /// </summary>
        /// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
        {
            // Base elements are written before this class's own, keeping the same
            // base-then-derived order used by the JSON and binary writers.
            base.WriteXmlElements(writer);

            // All ten elements are always written, including those still at their initial values.
            writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
            writer.WriteElement(_xml_element_HillShadeType, _hillShadeType);
            writer.WriteElement(_xml_element_ScalingType, _scalingType);
            writer.WriteElement(_xml_element_PixelSizePower, _pixelSizePower);
            writer.WriteElement(_xml_element_PixelSizeFactor, _pixelSizeFactor);
            writer.WriteElement(_xml_element_Azimuth, _azimuth);
            writer.WriteElement(_xml_element_Altitude, _altitude);
            writer.WriteElement(_xml_element_RemoveEdgeEffect, _removeEdgeEffect);
            writer.WriteElement(_xml_element_UseMapIlluminationProperties, _useMapIlluminationProperties);
            writer.WriteElement(_xml_element_ZFactor, _zFactor);
        }

        #region Json Constants

        // property name constants
        private const string _json_property_colorRamp = "colorRamp";
        /// <summary>
        /// JSON names are camelCase forms of the XML element names, and saved JSON depends on them
        /// staying as they are.
        /// </summary>
        private const string _json_property_hillShadeType = "hillShadeType";
        private const string _json_property_scalingType = "scalingType";
        private const string _json_property_pixelSizePower = "pixelSizePower";
        private const string _json_property_pixelSizeFactor = "pixelSizeFactor";
        private const string _json_property_azimuth = "azimuth";
        private const string _json_property_altitude = "altitude";
        private const string _json_property_removeEdgeEffect = "removeEdgeEffect";
        private const string _json_property_useMapIlluminationProperties = "useMapIlluminationProperties";
        private const string _json_property_zFactor = "zFactor";

        #endregion

        /// <summary>
		/// Do not make a public instance of this class
        /// <para/>
        /// Implementation supporting .json file format.
        /// <para>
        /// This method is used by the ToJson method. It is separated out from ToJson so that derived classes
        /// have an opportunity to add their specific properties to JObject, prior to it being rendered out as JSON
        /// string.
        /// </para>
        /// </summary>
        /// <param name="jObject">The j object.</param>
        /// <param name="settings">The settings.</param>
        [SuppressMessage("Microsoft.Design", "CA1062: Validate arguments of public methods", Justification = "Internal Only")]
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
            // Enums go into JSON as member names, not numbers. Renaming a member of
            // ColorizerHillshadeType or ColorizerScalingType changes the JSON that is written and
            // what TrySetEnumMember can read back.
            jObject[_json_property_hillShadeType] = _hillShadeType.ToString();
            jObject[_json_property_scalingType] = _scalingType.ToString();
            // The third argument is the default for the property and must equal the matching field
            // initializer: 0.664, 0.024, 315.0, 45.0, false, false and 1.0.
            jObject.AddValueProperty(_json_property_pixelSizePower, _pixelSizePower, 0.664, settings);
            jObject.AddValueProperty(_json_property_pixelSizeFactor, _pixelSizeFactor, 0.024, settings);
            jObject.AddValueProperty(_json_property_azimuth, _azimuth, 315.0, settings);
            jObject.AddValueProperty(_json_property_altitude, _altitude, 45.0, settings);
            jObject.AddValueProperty(_json_property_removeEdgeEffect, _removeEdgeEffect, false, settings);
            jObject.AddValueProperty(_json_property_useMapIlluminationProperties, _useMapIlluminationProperties, false, settings);
            jObject.AddValueProperty(_json_property_zFactor, _zFactor, 1.0, settings);
        }

        /// <summary>
        /// Do not make a public instance of this class
        /// <para/>
        /// Implementation supporting .json file format.
        /// </summary>
        /// <param name="jObject">The j object.</param>
        /// <param name="settings">The settings.</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            // Base properties are read first, the same order Serialize uses.
            base.Deserialize(jObject, settings);

            // The Try setters assign through ref straight into the fields, so JSON loading raises
            // no property-changed notifications.
            jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
            jObject.TrySetEnumMember(_json_property_hillShadeType, ref _hillShadeType);
            jObject.TrySetEnumMember(_json_property_scalingType, ref _scalingType);
            jObject.TrySetSimpleMember(_json_property_pixelSizePower, ref _pixelSizePower);
            jObject.TrySetSimpleMember(_json_property_pixelSizeFactor, ref _pixelSizeFactor);
            jObject.TrySetSimpleMember(_json_property_azimuth, ref _azimuth);
            jObject.TrySetSimpleMember(_json_property_altitude, ref _altitude);
            jObject.TrySetSimpleMember(_json_property_removeEdgeEffect, ref _removeEdgeEffect);
            jObject.TrySetSimpleMember(_json_property_useMapIlluminationProperties, ref _useMapIlluminationProperties);
            jObject.TrySetSimpleMember(_json_property_zFactor, ref _zFactor);
        }


        /// <summary>
        /// Deserializes a <see cref="CIMRasterShadedReliefColorizer"/> from a string of JSON.
        /// </summary>
		/// <param name="json">The input JSON string.</param>
        /// <param name="settings">Settings object providing additional settings for the deserialization.</param>
        /// <returns>A <see cref="CIMRasterShadedReliefColorizer"/> instance implementing the JSON.</returns>
		public static CIMRasterShadedReliefColorizer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Type-specific entry point. JsonUtils builds the instance and fills it through the
            // Deserialize override above.
            return JsonUtils.FromJson<CIMRasterShadedReliefColorizer>(json, settings);
        }

        /// <summary>
        /// Return a string of JSON for this <see cref="CIMRasterShadedReliefColorizer"/> object.
        /// </summary>
        /// <param name="settings">Settings object providing additional settings for the serialization.</param>
        /// <returns>A JSON string representing the object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
        {
            // Output is built from the Serialize override, so what this returns follows that
            // method's property list and defaults.
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Clone this CIMRasterShadedReliefColorizer object.
        /// </summary>
        /// <returns>A new CIMRasterShadedReliefColorizer that is a clone of this instance.</returns>
        public CIMRasterShadedReliefColorizer Clone()
        {
            // The copy is built through the serialization path, so a field that is not serialized
            // is not carried into the clone.
            return ProJsonUtils.Clone(this);
        }


        #region Implementation supporting .pctx/.gsca/.lrcx

        /// <summary>
        /// Do not make a public instance of this object
        /// <para/>
        /// Implementation supporting the .pctx/.gsca/.lrcx methods. This is used internally by the .pctx/.gsca/.lrcx methods.
        /// </summary>
        /// <param name="reader">The reader.</param>
        [SuppressMessage("Microsoft.Design", "CA1062: Validate arguments of public methods", Justification = "ArcGIS Pro Only")]
        internal override void Deserialize(BinaryReader reader)
        {

            // Fields are read back in exactly the order Serialize writes them and carry no tags.
            // Adding, removing or reordering a field here without the same change in Serialize
            // shifts every later read.
            base.Deserialize(reader);
            // The "as" cast gives null, not an exception, when the stored object is some other CIM
            // type, so a ramp of the wrong type loads as no ramp.
            _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
            // Both enums are stored as their underlying Int32, so renumbering a member of either
            // enum changes how saved binary content reads back. No range check is made, so an
            // unknown number still becomes an enum value.
            _hillShadeType = (ColorizerHillshadeType)reader.ReadInt32();
            _scalingType = (ColorizerScalingType)reader.ReadInt32();
            _pixelSizePower = reader.ReadDouble();
            _pixelSizeFactor = reader.ReadDouble();
            _azimuth = reader.ReadDouble();
            _altitude = reader.ReadDouble();
            // The two flags use the variant-bool encoding on both sides, not BinaryWriter's
            // one-byte bool. Reading them with ReadBoolean would misalign every later field.
            _removeEdgeEffect = BinaryUtil.ReadVariantBool(reader);
            _useMapIlluminationProperties = BinaryUtil.ReadVariantBool(reader);
            _zFactor = reader.ReadDouble();
        }

        /// <summary>
        /// Do not make a public instance of this object
        /// <para/>
        /// Implementation supporting the .pctx/.gsca/.lrcx methods. This is used internally by the .pctx/.gsca/.lrcx methods.
        /// </summary>
        /// <param name="writer">The writer.</param>
        [SuppressMessage("Microsoft.Design", "CA1062: Validate arguments of public methods", Justification = "ArcGIS Pro Only")]
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The GUID is written only by the outermost call. Passing false to the base keeps the
            // class identifier from being written twice in the stream.
            if (writeCLSID)
            {
                BinaryUtil.WriteGuid(CLSID, writer);
            }

            // Base fields come first, then this class's fields, in the same order Deserialize
            // reads them.
            base.Serialize(writer, false);
            BinaryUtil.WriteCIMObject(_colorRamp, writer);
            // Convert.ToInt32 writes the enum's numeric value, which is what the ReadInt32 casts
            // in Deserialize expect.
            writer.Write(Convert.ToInt32(_hillShadeType));
            writer.Write(Convert.ToInt32(_scalingType));
            writer.Write(_pixelSizePower);
            writer.Write(_pixelSizeFactor);
            writer.Write(_azimuth);
            writer.Write(_altitude);
            BinaryUtil.WriteVariantBool(_removeEdgeEffect, writer);
            BinaryUtil.WriteVariantBool(_useMapIlluminationProperties, writer);
            writer.Write(_zFactor);
        }

        /// <summary>
        /// CLSID for this object.
        /// </summary>
        internal new static Guid CLSID { get; } = new Guid(0xFE6DD1C7, 0x4762, 0x4465, 0xA3, 0xEB, 0xED, 0xDC, 0x26, 0x52, 0x3A, 0xDD);
        #endregion
    }
}
