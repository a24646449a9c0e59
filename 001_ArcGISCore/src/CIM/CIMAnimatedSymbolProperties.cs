/*
 * Holds the animation settings of a 3D point symbol and carries them through three formats: XML
 * elements, a JSON object and a binary stream. In every format the base class handles its part
 * first, and then the same twelve fields are read or written in declaration order. The XML element
 * names also serve as the property-change names that the setters raise. Duration and
 * EndingDuration start at 3.0 and RepeatType starts at Loop; every other field starts at its type
 * default.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Animation information for certain 3D point symbols.
	/// </summary>
	public class CIMAnimatedSymbolProperties : CIMObject
	{
		#region Member Variables
		/// <summary>
		/// These XML element names are also the names passed to RaisePropertyChanged by the setters
		/// below, so renaming one changes both the XML tag and the change notification.
		/// </summary>
		private const string _xml_element_PlayAnimation = "PlayAnimation";
		private const string _xml_element_ReverseAnimation = "ReverseAnimation";
		private const string _xml_element_RandomizeStartTime = "RandomizeStartTime";
		private const string _xml_element_RandomizeStartSeed = "RandomizeStartSeed";
		private const string _xml_element_StartTimeOffset = "StartTimeOffset";
		private const string _xml_element_Duration = "Duration";
		private const string _xml_element_EndingDuration = "EndingDuration";
		private const string _xml_element_UseEndingDuration = "UseEndingDuration";
		private const string _xml_element_RepeatType = "RepeatType";
		private const string _xml_element_RepeatDelay = "RepeatDelay";
		private const string _xml_element_PrimitiveName = "PrimitiveName";
		private const string _xml_element_Easing = "Easing";
		/// <summary>
		/// The JSON names are kept apart from the XML names because the two formats use different
		/// casing for the same twelve fields.
		/// </summary>
		private const string _json_property_playAnimation = "playAnimation";
		private const string _json_property_reverseAnimation = "reverseAnimation";
		private const string _json_property_randomizeStartTime = "randomizeStartTime";
		private const string _json_property_randomizeStartSeed = "randomizeStartSeed";
		private const string _json_property_startTimeOffset = "startTimeOffset";
		private const string _json_property_duration = "duration";
		private const string _json_property_endingDuration = "endingDuration";
		private const string _json_property_useEndingDuration = "useEndingDuration";
		private const string _json_property_repeatType = "repeatType";
		private const string _json_property_repeatDelay = "repeatDelay";
		private const string _json_property_primitiveName = "primitiveName";
		private const string _json_property_easing = "easing";

		private bool _playAnimation = default(bool);
		private bool _reverseAnimation = default(bool);
		private bool _randomizeStartTime = default(bool);
		private long _randomizeStartSeed = default(long);
		private double _startTimeOffset = default(double);
		/// <summary>
		/// The 3.0 here is also the default passed to AddValueProperty for duration and
		/// endingDuration in JSON Serialize, so the field initializers and those arguments should
		/// change together.
		/// </summary>
		private double _duration = 3.0;
		private double _endingDuration = 3.0;
		private bool _useEndingDuration = default(bool);
		/// <summary>
		/// Unlike the other enum field, this one does not start at the enum's default value but at
		/// Loop.
		/// </summary>
		private AnimatedSymbolRepeatType _repeatType = AnimatedSymbolRepeatType.Loop;
		private double _repeatDelay = default(double);
		private string _primitiveName = default(string);
		private AnimatedSymbolEasingType _easing = default(AnimatedSymbolEasingType);

		/// <summary>
		/// This GUID is written ahead of the binary data only when Serialize is called with
		/// writeCLSID true.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid("873F315C-A143-40DE-A403-34C5C971D627");

		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="CIMAnimatedSymbolProperties"/> class.
		/// </summary>
		public CIMAnimatedSymbolProperties() : base() { }
		#endregion

		#region Serialization
		/// <summary>
		/// Reads the xml element from stream advancing reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns></returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets first chance at the element; if it consumes it, this class must
			// not read it again.
			if (base.ReadXmlElement(reader))
				return true;

			// Each branch reads the current element's value into its field and returns at once, so
			// at most one branch runs per call.
			if (reader.Name == _xml_element_PlayAnimation)
			{
				_playAnimation = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ReverseAnimation)
			{
				_reverseAnimation = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_RandomizeStartTime)
			{
				_randomizeStartTime = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_RandomizeStartSeed)
			{
				_randomizeStartSeed = reader.ReadBasicElement<long>();
				return true;
			}
			if (reader.Name == _xml_element_StartTimeOffset)
			{
				_startTimeOffset = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Duration)
			{
				_duration = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_EndingDuration)
			{
				_endingDuration = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_UseEndingDuration)
			{
				_useEndingDuration = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_RepeatType)
			{
				_repeatType = reader.ReadBasicElement<AnimatedSymbolRepeatType>();
				return true;
			}
			if (reader.Name == _xml_element_RepeatDelay)
			{
				_repeatDelay = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_PrimitiveName)
			{
				_primitiveName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Easing)
			{
				_easing = reader.ReadBasicElement<AnimatedSymbolEasingType>();
				return true;
			}
			// Returning false reports that neither the base class nor this class recognised the
			// element name.
			return false;
		}

		/// <summary>
		/// Writes the xml elements.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written before this class's elements, the same base-first order
			// that ReadXmlElement uses when reading.
			base.WriteXmlElements(writer);
			writer.WriteElement<bool>(_xml_element_PlayAnimation, _playAnimation);
			writer.WriteElement<bool>(_xml_element_ReverseAnimation, _reverseAnimation);
			writer.WriteElement<bool>(_xml_element_RandomizeStartTime, _randomizeStartTime);
			writer.WriteElement<long>(_xml_element_RandomizeStartSeed, _randomizeStartSeed);
			writer.WriteElement<double>(_xml_element_StartTimeOffset, _startTimeOffset);
			writer.WriteElement<double>(_xml_element_Duration, _duration);
			writer.WriteElement<double>(_xml_element_EndingDuration, _endingDuration);
			writer.WriteElement<bool>(_xml_element_UseEndingDuration, _useEndingDuration);
			writer.WriteElement<AnimatedSymbolRepeatType>(_xml_element_RepeatType, _repeatType);
			writer.WriteElement<double>(_xml_element_RepeatDelay, _repeatDelay);
			writer.WriteElement<string>(_xml_element_PrimitiveName, _primitiveName);
			writer.WriteElement<AnimatedSymbolEasingType>(_xml_element_Easing, _easing);
		}
		#endregion

		#region Json Serialization

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			// Base properties go into the same JObject before this class adds its own.
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_playAnimation, _playAnimation, false, settings);
			jObject.AddValueProperty(_json_property_reverseAnimation, _reverseAnimation, false, settings);
			jObject.AddValueProperty(_json_property_randomizeStartTime, _randomizeStartTime, false, settings);
			// The long seed is stored in JSON as a double and compared against a 0.0 default. For
			// example, 12345 becomes 12345.0. Deserialize reads it back as a long. Doubles
			// represent integers exactly only up to 2^53 in magnitude.
			jObject.AddValueProperty(_json_property_randomizeStartSeed, (double)_randomizeStartSeed, 0.0, settings);
			jObject.AddValueProperty(_json_property_startTimeOffset, _startTimeOffset, 0.0, settings);
			jObject.AddValueProperty(_json_property_duration, _duration, 3.0, settings);
			jObject.AddValueProperty(_json_property_endingDuration, _endingDuration, 3.0, settings);
			jObject.AddValueProperty(_json_property_useEndingDuration, _useEndingDuration, false, settings);
			// RepeatType is assigned directly as the enum's name string, with no default
			// comparison, so it appears in every JSON output; Deserialize reads it back with
			// TrySetEnumMember.
			jObject[_json_property_repeatType] = _repeatType.ToString();
			jObject.AddValueProperty(_json_property_repeatDelay, _repeatDelay, 0.0, settings);
			// The string field uses an overload that takes a boolean flag instead of a default
			// value and settings.
			jObject.AddValueProperty(_json_property_primitiveName, _primitiveName, true);
			// Easing is written the same way as RepeatType, as its enum name on every call.
			jObject[_json_property_easing] = _easing.ToString();
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Fields are read in the same order Serialize writes them, after the base class has
			// read its own properties.
			jObject.TrySetSimpleMember<bool>(_json_property_playAnimation, ref _playAnimation);
			jObject.TrySetSimpleMember<bool>(_json_property_reverseAnimation, ref _reverseAnimation);
			jObject.TrySetSimpleMember<bool>(_json_property_randomizeStartTime, ref _randomizeStartTime);
			jObject.TrySetSimpleMember<long>(_json_property_randomizeStartSeed, ref _randomizeStartSeed);
			jObject.TrySetSimpleMember<double>(_json_property_startTimeOffset, ref _startTimeOffset);
			jObject.TrySetSimpleMember<double>(_json_property_duration, ref _duration);
			jObject.TrySetSimpleMember<double>(_json_property_endingDuration, ref _endingDuration);
			jObject.TrySetSimpleMember<bool>(_json_property_useEndingDuration, ref _useEndingDuration);
			jObject.TrySetEnumMember<AnimatedSymbolRepeatType>(_json_property_repeatType, ref _repeatType);
			jObject.TrySetSimpleMember<double>(_json_property_repeatDelay, ref _repeatDelay);
			jObject.TrySetSimpleMember<string>(_json_property_primitiveName, ref _primitiveName);
			jObject.TrySetEnumMember<AnimatedSymbolEasingType>(_json_property_easing, ref _easing);
		}

		#region Json Read/Write
		/// <summary>
		/// Converts from JSON.
		/// </summary>
		/// <param name="json">The json.</param>
		/// <param name="settings">The settings.</param>
		/// <returns></returns>
		public static CIMAnimatedSymbolProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The settings argument may be omitted; JsonUtils performs the parsing and builds the
			// instance.
			return JsonUtils.FromJson<CIMAnimatedSymbolProperties>(json, settings);
		}
		/// <summary>
		/// Converts to json.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// JsonUtils drives the conversion, which reaches the JObject Serialize override above.
			return JsonUtils.ToJson(this, settings);
		}
		#endregion

		#region Cloning
		/// <summary>
		/// Performs a deep clone of this object.
		/// </summary>
		/// <returns></returns>
		public CIMAnimatedSymbolProperties Clone() => ProJsonUtils.Clone<CIMAnimatedSymbolProperties>(this);
		#endregion

		#endregion

		#region Binary Serialization

		/// <summary>
		/// No GUID is read here. Serialize writes one only when writeCLSID is true, and nested base
		/// calls pass false. The reads below must consume exactly the bytes Serialize writes, in
		/// the same order and with the same widths.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// custom
			base.Deserialize(reader);
			// Booleans use BinaryUtil's variant encoding, matching WriteVariantBool in Serialize,
			// instead of BinaryReader.ReadBoolean.
			_playAnimation = BinaryUtil.ReadVariantBool(reader, true);
			_reverseAnimation = BinaryUtil.ReadVariantBool(reader, true);
			_randomizeStartTime = BinaryUtil.ReadVariantBool(reader, true);
			// The seed is read as 8 bytes and the following doubles as 8 bytes each, matching the
			// writer.Write overloads chosen by the field types.
			_randomizeStartSeed = reader.ReadInt64();
			_startTimeOffset = reader.ReadDouble();
			_duration = reader.ReadDouble();
			_endingDuration = reader.ReadDouble();
			_useEndingDuration = BinaryUtil.ReadVariantBool(reader, true);
			// The Int32 is cast straight to the enum; a C# cast does not check that the number is
			// a defined member.
			_repeatType = (AnimatedSymbolRepeatType)reader.ReadInt32();
			_repeatDelay = reader.ReadDouble();
			// The string is read with a character-count length prefix, the same size type that
			// WriteString uses in Serialize.
			_primitiveName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_easing = (AnimatedSymbolEasingType)reader.ReadInt32();
		}

		/// <summary>
		/// writeCLSID lets a caller put the type GUID ahead of the fields so the reader can tell
		/// which class to create.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// custom
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false keeps the base class from writing its own GUID, so only one GUID
			// precedes this object's data.
			base.Serialize(writer, false);
			BinaryUtil.WriteVariantBool(_playAnimation, writer);
			BinaryUtil.WriteVariantBool(_reverseAnimation, writer);
			BinaryUtil.WriteVariantBool(_randomizeStartTime, writer);
			// The writer.Write overload follows the field type: long writes 8 bytes here, and
			// double writes 8 bytes for each of the next three fields.
			writer.Write(_randomizeStartSeed);
			writer.Write(_startTimeOffset);
			writer.Write(_duration);
			writer.Write(_endingDuration);
			BinaryUtil.WriteVariantBool(_useEndingDuration, writer);
			// Convert.ToInt32 stores the enum's underlying integer, which Deserialize casts back
			// to AnimatedSymbolRepeatType.
			writer.Write(System.Convert.ToInt32(_repeatType));
			writer.Write(_repeatDelay);
			BinaryUtil.WriteString(_primitiveName, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Easing is the last value written, and Deserialize reads it last, as an Int32.
			writer.Write(System.Convert.ToInt32(_easing));
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Enables or disables the animation
		/// </summary>
		public bool PlayAnimation
		{
			get { return _playAnimation; }
			set
			{
				// Every setter stores the value and raises the notification even when the new
				// value equals the old one, and none of them checks the value's range.
				_playAnimation = value;
				RaisePropertyChanged(_xml_element_PlayAnimation);
			}
		}

		/// <summary>
		/// Enables or disables animation running in reverse
		/// </summary>
		public bool ReverseAnimation
		{
			set
			{
				_reverseAnimation = value;
				RaisePropertyChanged(_xml_element_ReverseAnimation);
			}
			get { return _reverseAnimation; }
		}

		/// <summary>
		/// Determines if animation is randomly started (useful for filling polygons with rotating symbols)
		/// </summary>
		public bool RandomizeStartTime
		{
			set
			{
				_randomizeStartTime = value;
				RaisePropertyChanged(_xml_element_RandomizeStartTime);
			}
			get { return _randomizeStartTime; }
		}

		/// <summary>
		/// The random number seed for when RandomizeStartTime is true.
		/// </summary>
		public long RandomizeStartSeed
		{
			set
			{
				// Any long is accepted, including 0, the initial value and the JSON default.
				_randomizeStartSeed = value;
				RaisePropertyChanged(_xml_element_RandomizeStartSeed);
			}
			get { return _randomizeStartSeed; }
		}

		/// <summary>
		/// Start animation at an offset in seconds from the beginning.
		/// </summary>
		public double StartTimeOffset
		{
			set
			{
				_startTimeOffset = value;
				RaisePropertyChanged(_xml_element_StartTimeOffset);
			}
			get { return _startTimeOffset; }
		}

		/// <summary>
		/// Period of animation (in seconds).
		/// </summary>
		public double Duration
		{
			get { return _duration; }
			set
			{
				// No lower bound is enforced, so a zero or negative duration is stored and
				// serialized as given.
				_duration = value;
				RaisePropertyChanged(_xml_element_Duration);
			}
		}

		/// <summary>
		/// Time that animation concludes (in seconds) before repeating
		/// </summary>
		public double EndingDuration
		{
			set
			{
				_endingDuration = value;
				RaisePropertyChanged(_xml_element_EndingDuration);
			}
			get { return _endingDuration; }
		}

		/// <summary>
		/// When checked, animation will hold on final frame for set period of time before repeating
		/// </summary>
		public bool UseEndingDuration
		{
			set
			{
				_useEndingDuration = value;
				RaisePropertyChanged(_xml_element_UseEndingDuration);
			}
			get { return _useEndingDuration; }
		}

		/// <summary>
		/// Specify what the animation does when it first runs or the loop runs
		/// </summary>
		public AnimatedSymbolRepeatType RepeatType
		{
			set
			{
				// Any AnimatedSymbolRepeatType value, defined or not, is stored as given.
				_repeatType = value;
				RaisePropertyChanged(_xml_element_RepeatType);
			}
			get { return _repeatType; }
		}

		/// <summary>
		/// Time delay before repeating animation
		/// </summary>
		public double RepeatDelay
		{
			set
			{
				_repeatDelay = value;
				RaisePropertyChanged(_xml_element_RepeatDelay);
			}
			get { return _repeatDelay; }
		}

		/// <summary>
		/// Animation applied to this primitive only.
		/// </summary>
		public string PrimitiveName
		{
			set
			{
				// Null is accepted, and null is also this field's initial value.
				_primitiveName = value;
				RaisePropertyChanged(_xml_element_PrimitiveName);
			}
			get { return _primitiveName; }
		}

		/// <summary>
		/// Easing function applied to animation
		/// </summary>
		public AnimatedSymbolEasingType Easing
		{
			set
			{
				// The notification uses the XML element name "Easing", the same name used for the
				// XML tag.
				_easing = value;
				RaisePropertyChanged(_xml_element_Easing);
			}
			get { return _easing; }
		}
		#endregion
	}
}
