using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// <para>Defines Illumination properties.</para>
	/// </summary>
	public class CIMIlluminationProperties : CIMObject
	{
		private const string _xml_element_AmbientLight = "AmbientLight";
		private const string _xml_element_SunPositionX = "SunPositionX";
		private const string _xml_element_SunPositionY = "SunPositionY";
		private const string _xml_element_SunPositionZ = "SunPositionZ";
		private const string _xml_element_ShowAtmosphericEffects = "ShowAtmosphericEffects";
		private const string _xml_element_ShowShadows3D = "ShowShadows3D";
		private const string _xml_element_DateTime = "DateTime";
		private const string _xml_element_IlluminationSource = "IlluminationSource";
		private const string _xml_element_SunAzimuth = "SunAzimuth";
		private const string _xml_element_SunAltitude = "SunAltitude";
		private const string _xml_element_ShowStars = "ShowStars";
		private const string _xml_element_EnableAmbientOcclusion = "EnableAmbientOcclusion";
		private const string _xml_element_EnableEyeDomeLighting = "EnableEyeDomeLighting";
		private const string _json_property_ambientLight = "ambientLight";
		private const string _json_property_sunPositionX = "sunPositionX";
		private const string _json_property_sunPositionY = "sunPositionY";
		private const string _json_property_sunPositionZ = "sunPositionZ";
		private const string _json_property_showAtmosphericEffects = "showAtmosphericEffects";
		private const string _json_property_showShadows3D = "showShadows3D";
		private const string _json_property_dateTime = "dateTime";
		private const string _json_property_illuminationSource = "illuminationSource";
		private const string _json_property_sunAzimuth = "sunAzimuth";
		private const string _json_property_sunAltitude = "sunAltitude";
		private const string _json_property_showStars = "showStars";
		private const string _json_property_enableAmbientOcclusion = "enableAmbientOcclusion";
		private const string _json_property_enableEyeDomeLighting = "enableEyeDomeLighting";
		/// <summary>
		/// These initializers are the defaults for a new object and for any member missing from
		/// JSON or XML input. The JSON defaults in Serialize repeat them and must be changed
		/// together.
		/// </summary>
		private double _ambientLight = 50.0;
		/// <summary>
		/// The default sun vector is a unit vector: 0.6124² + 0.6124² + 0.5² = 0.375 + 0.375 + 0.25
		/// = 1.
		/// </summary>
		private double _sunPositionX = -0.61237243569579;
		private double _sunPositionY = 0.61237243569579;
		/// <summary>
		/// 0.5 is sin 30°, and 0.6124 is cos 30° × sin 45° (0.866 × 0.707). The default position
		/// therefore agrees with the default altitude of 30 and azimuth of 315, with x negative and
		/// y positive.
		/// </summary>
		private double _sunPositionZ = 0.5;
		private bool _showAtmosphericEffects;
		private bool _showShadows3D;
		/// <summary>
		/// Null until set or read; the XML, JSON and binary paths all pass it through as an object
		/// that may be null.
		/// </summary>
		private TimeInstant _dateTime;
		/// <summary>
		/// Decides which set of sun values applies: the X/Y/Z position or azimuth and altitude.
		/// Both sets are always stored and serialized.
		/// </summary>
		private IlluminationSource _illuminationSource = IlluminationSource.AbsoluteSunPosition;
		private double _sunAzimuth = 315.0;
		private double _sunAltitude = 30.0;
		private bool _showStars = true;
		private bool _enableAmbientOcclusion = true;
		private bool _enableEyeDomeLighting = true;

		#region Properties

		/// <summary>
		/// Defines the [0 - 100] percentage of ambient light that is applied to a scene, where 0 is the darkest while 100 is the brightest.
		/// </summary>
		public double AmbientLight
		{
			get
			{
				return _ambientLight;
			}
			// The setter does not clamp to the documented 0 to 100 range, so any double is stored.
			set
			{
				_ambientLight = value;
				RaisePropertyChanged(_xml_element_AmbientLight);
			}
		}

		/// <summary>
		/// Defines the Sun's PositionX. Applies only to AbsoluteSunPosition IlluminationSource.
		/// </summary>
		public double SunPositionX
		{
			get
			{
				return _sunPositionX;
			}
			set
			{
				_sunPositionX = value;
				RaisePropertyChanged(_xml_element_SunPositionX);
			}
		}

		/// <summary>
		/// Defines the Sun's PositionY. Applies only to AbsoluteSunPosition IlluminationSource.
		/// </summary>
		public double SunPositionY
		{
			get
			{
				return _sunPositionY;
			}
			set
			{
				_sunPositionY = value;
				RaisePropertyChanged(_xml_element_SunPositionY);
			}
		}

		/// <summary>
		/// Defines the Sun's PositionZ. Applies only to AbsoluteSunPosition IlluminationSource.
		/// </summary>
		public double SunPositionZ
		{
			get
			{
				return _sunPositionZ;
			}
			set
			{
				_sunPositionZ = value;
				RaisePropertyChanged(_xml_element_SunPositionZ);
			}
		}

		/// <summary>
		/// True if Atmospheric Effects are showing on a scene, false otherwise.
		/// </summary>
		public bool ShowAtmosphericEffects
		{
			get
			{
				return _showAtmosphericEffects;
			}
			set
			{
				_showAtmosphericEffects = value;
				RaisePropertyChanged(_xml_element_ShowAtmosphericEffects);
			}
		}

		/// <summary>
		/// True if Shadows are showing on a scene, false otherwise.
		/// </summary>
		public bool ShowShadows3D
		{
			get
			{
				return _showShadows3D;
			}
			set
			{
				_showShadows3D = value;
				RaisePropertyChanged(_xml_element_ShowShadows3D);
			}
		}

		/// <summary>
		/// The date and time of a scene.
		/// </summary>
		public TimeInstant DateTime
		{
			get
			{
				return _dateTime;
			}
			set
			{
				_dateTime = value;
				RaisePropertyChanged(_xml_element_DateTime);
			}
		}

		/// <summary>
		/// The illumination source.
		/// </summary>
		public IlluminationSource IlluminationSource
		{
			get
			{
				return _illuminationSource;
			}
			set
			{
				_illuminationSource = value;
				RaisePropertyChanged(_xml_element_IlluminationSource);
			}
		}

		/// <summary>
		/// Defines the Sun's Azimuth angle (degrees east of north, or 0 = north, 90 = east). Applies only to Azimuth and Altitude IlluminationSource.
		/// </summary>
		public double SunAzimuth
		{
			get
			{
				return _sunAzimuth;
			}
			// Not normalized, so values outside 0 to 360 are stored as given.
			set
			{
				_sunAzimuth = value;
				RaisePropertyChanged(_xml_element_SunAzimuth);
			}
		}

		/// <summary>
		/// Defines the Sun's Altitude angle (degrees from the plane). Applies only to Azimuth and Altitude IlluminationSource.
		/// </summary>
		public double SunAltitude
		{
			get
			{
				return _sunAltitude;
			}
			set
			{
				_sunAltitude = value;
				RaisePropertyChanged(_xml_element_SunAltitude);
			}
		}

		/// <summary>
		/// True if Stars are showing on a scene, false otherwise.
		/// </summary>
		public bool ShowStars
		{
			get
			{
				return _showStars;
			}
			set
			{
				_showStars = value;
				RaisePropertyChanged(_xml_element_ShowStars);
			}
		}

		/// <summary>
		/// True if Ambient Occlusion is enabled on a scene, false otherwise.
		/// </summary>
		public bool EnableAmbientOcclusion
		{
			get
			{
				return _enableAmbientOcclusion;
			}
			set
			{
				_enableAmbientOcclusion = value;
				RaisePropertyChanged(_xml_element_EnableAmbientOcclusion);
			}
		}

		/// <summary>
		/// True if Eye Dome Lighting is enabled on a scene, false otherwise.
		/// </summary>
		public bool EnableEyeDomeLighting
		{
			get
			{
				return _enableEyeDomeLighting;
			}
			set
			{
				_enableEyeDomeLighting = value;
				RaisePropertyChanged(_xml_element_EnableEyeDomeLighting);
			}
		}

		#endregion // Properties

		#region Overrides

		/// <summary>
		/// Reads a CIM element from XML. 
		///
		/// Check the private member <c>_xmlProperties</c> for handling unrecognized elements.
		/// </summary>
		/// <param name="reader">The XML reader that contains the element to read from.</param>
		/// <returns>true if the element is recognized. false to fallback to the CIMObject base class implementation.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class reads first; only elements it rejects reach the checks below.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_AmbientLight)
			{
				_ambientLight = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_SunPositionX)
			{
				_sunPositionX = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_SunPositionY)
			{
				_sunPositionY = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_SunPositionZ)
			{
				_sunPositionZ = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ShowAtmosphericEffects)
			{
				_showAtmosphericEffects = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ShowShadows3D)
			{
				_showShadows3D = reader.ReadBasicElement<bool>();
				return true;
			}
			// DateTime is read as an external element rather than a basic one because it is a
			// TimeInstant object.
			if (reader.Name == _xml_element_DateTime)
			{
				_dateTime = reader.ReadExternalElement<TimeInstant>();
				return true;
			}
			if (reader.Name == _xml_element_IlluminationSource)
			{
				_illuminationSource = reader.ReadBasicElement<IlluminationSource>();
				return true;
			}
			if (reader.Name == _xml_element_SunAzimuth)
			{
				_sunAzimuth = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_SunAltitude)
			{
				_sunAltitude = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ShowStars)
			{
				_showStars = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_EnableAmbientOcclusion)
			{
				_enableAmbientOcclusion = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_EnableEyeDomeLighting)
			{
				_enableEyeDomeLighting = reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes child elements to XML content.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_AmbientLight, _ambientLight);
			writer.WriteElement(_xml_element_SunPositionX, _sunPositionX);
			writer.WriteElement(_xml_element_SunPositionY, _sunPositionY);
			writer.WriteElement(_xml_element_SunPositionZ, _sunPositionZ);
			writer.WriteElement(_xml_element_ShowAtmosphericEffects, _showAtmosphericEffects);
			writer.WriteElement(_xml_element_ShowShadows3D, _showShadows3D);
			writer.WriteElement(_xml_element_DateTime, _dateTime);
			writer.WriteElement(_xml_element_IlluminationSource, _illuminationSource);
			writer.WriteElement(_xml_element_SunAzimuth, _sunAzimuth);
			writer.WriteElement(_xml_element_SunAltitude, _sunAltitude);
			writer.WriteElement(_xml_element_ShowStars, _showStars);
			writer.WriteElement(_xml_element_EnableAmbientOcclusion, _enableAmbientOcclusion);
			writer.WriteElement(_xml_element_EnableEyeDomeLighting, _enableEyeDomeLighting);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Each default repeats the matching field initializer; whether a value equal to its
			// default is omitted is left to the settings.
			jObject.AddValueProperty(_json_property_ambientLight, _ambientLight, 50.0, settings);
			jObject.AddValueProperty(_json_property_sunPositionX, _sunPositionX, -0.61237243569579, settings);
			jObject.AddValueProperty(_json_property_sunPositionY, _sunPositionY, 0.61237243569579, settings);
			jObject.AddValueProperty(_json_property_sunPositionZ, _sunPositionZ, 0.5, settings);
			jObject.AddValueProperty(_json_property_showAtmosphericEffects, _showAtmosphericEffects, false, settings);
			jObject.AddValueProperty(_json_property_showShadows3D, _showShadows3D, false, settings);
			// DateTime is added through the CIM object path, so a null value is handled there
			// rather than here.
			jObject.AddCIMObjectProperty(_json_property_dateTime, _dateTime, settings);
			// The enum is always written as its name, with no default check, and the reader parses
			// it back by name.
			jObject[_json_property_illuminationSource] = _illuminationSource.ToString();
			jObject.AddValueProperty(_json_property_sunAzimuth, _sunAzimuth, 315.0, settings);
			jObject.AddValueProperty(_json_property_sunAltitude, _sunAltitude, 30.0, settings);
			jObject.AddValueProperty(_json_property_showStars, _showStars, true, settings);
			jObject.AddValueProperty(_json_property_enableAmbientOcclusion, _enableAmbientOcclusion, true, settings);
			jObject.AddValueProperty(_json_property_enableEyeDomeLighting, _enableEyeDomeLighting, true, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Members missing from the JSON keep their current values, which on a fresh instance
			// are the initializers above.
			jObject.TrySetSimpleMember(_json_property_ambientLight, ref _ambientLight);
			jObject.TrySetSimpleMember(_json_property_sunPositionX, ref _sunPositionX);
			jObject.TrySetSimpleMember(_json_property_sunPositionY, ref _sunPositionY);
			jObject.TrySetSimpleMember(_json_property_sunPositionZ, ref _sunPositionZ);
			jObject.TrySetSimpleMember(_json_property_showAtmosphericEffects, ref _showAtmosphericEffects);
			jObject.TrySetSimpleMember(_json_property_showShadows3D, ref _showShadows3D);
			jObject.TrySetCIMObjectMember(_json_property_dateTime, ref _dateTime, settings);
			// Parsed by name to match the ToString output written in Serialize.
			jObject.TrySetEnumMember(_json_property_illuminationSource, ref _illuminationSource);
			jObject.TrySetSimpleMember(_json_property_sunAzimuth, ref _sunAzimuth);
			jObject.TrySetSimpleMember(_json_property_sunAltitude, ref _sunAltitude);
			jObject.TrySetSimpleMember(_json_property_showStars, ref _showStars);
			jObject.TrySetSimpleMember(_json_property_enableAmbientOcclusion, ref _enableAmbientOcclusion);
			jObject.TrySetSimpleMember(_json_property_enableEyeDomeLighting, ref _enableEyeDomeLighting);
		}
		#endregion // Overrides

		#region Json deserialization

		/// <summary>
		/// Create an instance of CIMIlluminationProperties by reading a JSON string.
		/// 
		/// Newtonsoft.Json is used to read and deserialize the JSON text.
		/// </summary>
		/// <param name="json">The JSON text to read from.</param>
		/// <param name="settings">The settings that control how deserialization works.</param>
		public static new CIMIlluminationProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMIlluminationProperties>(json, settings);
		}
		#endregion // Json deserialization
		#region Json serialization

		/// <summary>
		/// JSON text that corresponds to this object.
		/// 
		/// Newtonsoft.Json is used to serialize this object to JSON text.
		/// </summary>
		/// <param name="settings">Settings to control how serialization works.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion // Json serialization
		#region Misc CIMObject

		/// <summary>
		/// Create a copy that uses JSON serialization.
		/// </summary>
		public new CIMIlluminationProperties Clone()
		{
			return ProJsonUtils.Clone<CIMIlluminationProperties>(this);
		}
		#endregion // Misc CIMObject
		#region Binary serialization

		/// <summary>
		/// Identifies this type in the binary stream and must not change.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(4056008896U, 22034, 18555, 161, 246, 190, 217, 89, 247, 69, 174);

		/// <summary>
		/// Deserializes an object from a binary stream. This method reads variants from the input stream.
		/// 
		/// CLSID does not need to be read.
		/// </summary>
		/// <param name="reader">The binary stream to be deserialized.</param>
		/// <remarks>To ensure backwards compatibility, do not change the variant types that are read.</remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// This read order must match Serialize exactly, since the stream has no field names.
			// Inserting, removing or reordering a field shifts every later value.
			_ambientLight = reader.ReadDouble();
			_sunPositionX = reader.ReadDouble();
			_sunPositionY = reader.ReadDouble();
			_sunPositionZ = reader.ReadDouble();
			_showAtmosphericEffects = BinaryUtil.ReadVariantBool(reader);
			_showShadows3D = BinaryUtil.ReadVariantBool(reader);
			// A stored object of some other type becomes null through the "as" cast.
			_dateTime = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
			// Read as a raw Int32 and cast, so an integer with no named member is kept as an
			// unnamed enum value.
			_illuminationSource = (IlluminationSource)reader.ReadInt32();
			_sunAzimuth = reader.ReadDouble();
			_sunAltitude = reader.ReadDouble();
			_showStars = BinaryUtil.ReadVariantBool(reader);
			_enableAmbientOcclusion = BinaryUtil.ReadVariantBool(reader);
			_enableEyeDomeLighting = BinaryUtil.ReadVariantBool(reader);
		}

		/// <summary>
		/// Serializes the object to a binary stream. This method writes variants to the output stream.
		/// </summary>
		/// <param name="writer">A binary stream into which the object is to be serialized.</param>
		/// <param name="writeCLSID">Whether to write the CLSID to the stream.</param>
		/// <remarks>If you change the variant types that are written, then you will break backwards compatibility.
		/// For example, use a Long, even if the variable is a 16-bit integer.
		/// Similarly, in VB, use Variant, even if the variable is a Long.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written only at the outermost level; the base call passes false so it
			// is not repeated.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);

			writer.Write(_ambientLight);
			writer.Write(_sunPositionX);
			writer.Write(_sunPositionY);
			writer.Write(_sunPositionZ);
			BinaryUtil.WriteVariantBool(_showAtmosphericEffects, writer);
			BinaryUtil.WriteVariantBool(_showShadows3D, writer);
			BinaryUtil.WriteCIMObject(_dateTime, writer);
			// Written as a 4-byte Int32 to match ReadInt32; a different width would misalign every
			// later field.
			writer.Write(Convert.ToInt32(_illuminationSource));
			writer.Write(_sunAzimuth);
			writer.Write(_sunAltitude);
			BinaryUtil.WriteVariantBool(_showStars, writer);
			BinaryUtil.WriteVariantBool(_enableAmbientOcclusion, writer);
			BinaryUtil.WriteVariantBool(_enableEyeDomeLighting, writer);
		}
		#endregion // Binary serialization

	}
}
