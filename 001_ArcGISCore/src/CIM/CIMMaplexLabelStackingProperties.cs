using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Settings for stacking a long label onto several lines. Fields are read and written in the
	/// same fixed order by the XML, JSON and binary paths, so a new field must be added to all of
	/// them at the same position.
	/// </summary>
	public class CIMMaplexLabelStackingProperties : CIMObject
	{
		/// <summary>
		/// Identifies this type in the binary stream; it is written ahead of the fields only when
		/// the caller asks for it, and readers rely on it to pick this class.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(1248316155,(ushort)56011,(ushort)18367,(byte)146,(byte)215,(byte)180,(byte)60,(byte)123,(byte)106,(byte)66,(byte)232);

		#region Constructor
		public CIMMaplexLabelStackingProperties()
			: base()
		{
		}
		#endregion

		#region Public Properties
		private const string _xml_element_StackAlignment = "StackAlignment";
		private const string _xml_element_MaximumNumberOfLines = "MaximumNumberOfLines";
		private const string _xml_element_MinimumNumberOfCharsPerLine = "MinimumNumberOfCharsPerLine";
		private const string _xml_element_MaximumNumberOfCharsPerLine = "MaximumNumberOfCharsPerLine";
		private const string _xml_element_Separators = "Separators";
		private const string _xml_element_TrimStackingSeparators = "TrimStackingSeparators";
		private const string _xml_element_PreferToStackLongLabels = "PreferToStackLongLabels";

		/// <summary> 
		/// Stacked label alignment.
		/// </summary>
		public MaplexStackingAlignment StackAlignment
		{
			get => _stackAlignment;
			set
			{
				_stackAlignment = value;
				RaisePropertyChanged(_xml_element_StackAlignment);
			}
		}
		private MaplexStackingAlignment _stackAlignment;

		/// <summary>
		/// The maximum number of lines a label will be stacked onto.
		/// </summary>
		public int MaximumNumberOfLines
		{
			get => _maximumNumberOfLines;
			set
			{
				_maximumNumberOfLines = value;
				RaisePropertyChanged(_xml_element_MaximumNumberOfLines);
			}
		}
		/// <summary>
		/// This default of 3 is repeated as the JSON default value, so changing it here without
		/// changing the JSON writer would make some values vanish from the JSON output.
		/// </summary>
		private int _maximumNumberOfLines = 3;

		/// <summary>
		/// The minimum number of characters per line.
		/// </summary>
		public int MinimumNumberOfCharsPerLine
		{
			get => _minimumNumberOfCharsPerLine;
			set
			{
				_minimumNumberOfCharsPerLine = value;
				RaisePropertyChanged(_xml_element_MinimumNumberOfCharsPerLine);
			}
		}
		private int _minimumNumberOfCharsPerLine = 3;

		/// <summary>
		/// The maximum number of characters that a label will be stacked per line.
		/// </summary>
		public int MaximumNumberOfCharsPerLine
		{
			get => _maximumNumberOfCharsPerLine;
			set
			{
				_maximumNumberOfCharsPerLine = value;
				RaisePropertyChanged(_xml_element_MaximumNumberOfCharsPerLine);
			}
		}
		/// <summary>
		/// The default of 24 is mirrored in the JSON writer; keep the two in step.
		/// </summary>
		private int _maximumNumberOfCharsPerLine = 24;

		/// <summary>
		/// The separators at which a label may be stacked.
		/// </summary>
		public CIMMaplexStackingSeparator[] Separators
		{
			get => _separators;
			set
			{
				_separators = value;
				RaisePropertyChanged(_xml_element_Separators);
			}
		}
		/// <summary>
		/// Left null by default; the XML, JSON and binary writers all receive it as it is, so an
		/// absent array and an empty array may not come back the same.
		/// </summary>
		private CIMMaplexStackingSeparator[] _separators;

		/// <summary> 
		/// True if separator characters at stack break point is trimmed off, false if not.
		/// </summary>
		public bool TrimStackingSeparators
		{
			get => _trimStackingSeparators;
			set
			{
				_trimStackingSeparators = value;
				RaisePropertyChanged(_xml_element_TrimStackingSeparators);
			}
		}
		/// <summary>
		/// Defaults to true, and both the JSON writer and the binary reader also assume true, so
		/// all three must change together.
		/// </summary>
		private bool _trimStackingSeparators = true;

		/// <summary> 
		/// Indicates whether long labels are preferred to be stacked.
		/// </summary> 
		public bool PreferToStackLongLabels
		{
			get => _preferToStackLongLabels;
			set
			{
				_preferToStackLongLabels = value;
				RaisePropertyChanged(_xml_element_PreferToStackLongLabels);
			}
		}
		private bool _preferToStackLongLabels = true;
		#endregion Public Properties

		#region Internal XML Methods
		/// <summary>
		/// Read xml element from CIM xml
		/// </summary>
		/// <param name="reader">xml reader</param>
		/// <returns>true if the element has been read from the xml</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at every element, so a name it already handles
			// is never read here.
			if (base.ReadXmlElement(reader))
				return true;

			// Assigns the field directly rather than the property, so reading XML raises no change
			// notices.
			if (reader.Name == _xml_element_StackAlignment)
			{
				this._stackAlignment = reader.ReadBasicElement<MaplexStackingAlignment>();
				return true;
			}

			if (reader.Name == _xml_element_MaximumNumberOfLines)
			{
				this._maximumNumberOfLines = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_MinimumNumberOfCharsPerLine)
			{
				this._minimumNumberOfCharsPerLine = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_MaximumNumberOfCharsPerLine)
			{
				this._maximumNumberOfCharsPerLine = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_Separators)
			{
				this._separators = reader.ReadCIMArrayElement<CIMMaplexStackingSeparator>();
				return true;
			}

			if (reader.Name == _xml_element_TrimStackingSeparators)
			{
				this._trimStackingSeparators = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_PreferToStackLongLabels)
			{
				this._preferToStackLongLabels = reader.ReadBasicElement<bool>();
				return true;
			}

			// Returning false leaves an unknown element to the caller, and the fields keep
			// whatever value they held before.
			return false;
		}

		/// <summary>
		/// Write CIM xml elements to XML
		/// </summary>
		/// <param name="writer">xml writer</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// The written order matches the order the binary reader expects only by convention;
			// XML matching is by name, so here the order is cosmetic.
			writer.WriteElement<MaplexStackingAlignment>(_xml_element_StackAlignment, _stackAlignment, false);
			writer.WriteElement<int>(_xml_element_MaximumNumberOfLines, _maximumNumberOfLines, false);
			writer.WriteElement<int>(_xml_element_MinimumNumberOfCharsPerLine, _minimumNumberOfCharsPerLine, false);
			writer.WriteElement<int>(_xml_element_MaximumNumberOfCharsPerLine, _maximumNumberOfCharsPerLine, false);
			writer.WriteArrayElement<CIMMaplexStackingSeparator>(_xml_element_Separators, _separators, false);
			writer.WriteElement<bool>(_xml_element_TrimStackingSeparators, _trimStackingSeparators, false);
			writer.WriteElement<bool>(_xml_element_PreferToStackLongLabels, _preferToStackLongLabels, false);
		}
		#endregion Internal XML Methods

		#region Internal JSON Methods
		private const string _json_property_stackAlignment = "stackAlignment";
		private const string _json_property_maximumNumberOfLines = "maximumNumberOfLines";
		private const string _json_property_minimumNumberOfCharsPerLine = "minimumNumberOfCharsPerLine";
		private const string _json_property_maximumNumberOfCharsPerLine = "maximumNumberOfCharsPerLine";
		private const string _json_property_separators = "separators";
		private const string _json_property_trimStackingSeparators = "trimStackingSeparators";
		private const string _json_property_preferToStackLongLabels = "preferToStackLongLabels";

		/// <summary>
		/// Serialize this object to json
		/// </summary>
		/// <param name="jObject">Json object to serialize to.</param>
		/// <param name="settings">The json serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The enum is always written as its name, never omitted, unlike the numeric fields
			// that pass a default.
			jObject[_json_property_stackAlignment] = _stackAlignment.ToString();
			// The third argument is the default value; depending on the settings, a value equal to
			// it may be left out, and Deserialize then keeps the field initializer, which must be
			// the same number.
			jObject.AddValueProperty(_json_property_maximumNumberOfLines, _maximumNumberOfLines, 3, settings);
			jObject.AddValueProperty(_json_property_minimumNumberOfCharsPerLine, _minimumNumberOfCharsPerLine, 3, settings);
			jObject.AddValueProperty(_json_property_maximumNumberOfCharsPerLine, _maximumNumberOfCharsPerLine, 24, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_separators, _separators, settings);
			jObject.AddValueProperty(_json_property_trimStackingSeparators, _trimStackingSeparators, true, settings);
			jObject.AddValueProperty(_json_property_preferToStackLongLabels, _preferToStackLongLabels, true, settings);
		}

		/// <summary>
		/// Deserialize this object from json
		/// </summary>
		/// <param name="jObject">Dictionary of json properies.</param>
		/// <param name="settings">The json deserialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each TrySet call changes the field only when the property is present, so missing
			// keys keep the constructor defaults.
			jObject.TrySetEnumMember<MaplexStackingAlignment>(_json_property_stackAlignment, ref _stackAlignment);
			jObject.TrySetSimpleMember<int>(_json_property_maximumNumberOfLines, ref _maximumNumberOfLines);
			jObject.TrySetSimpleMember<int>(_json_property_minimumNumberOfCharsPerLine, ref _minimumNumberOfCharsPerLine);
			jObject.TrySetSimpleMember<int>(_json_property_maximumNumberOfCharsPerLine, ref _maximumNumberOfCharsPerLine);
			jObject.TrySetCIMObjectArrayMember<CIMMaplexStackingSeparator>(_json_property_separators, ref _separators, settings);
			jObject.TrySetSimpleMember<bool>(_json_property_trimStackingSeparators, ref _trimStackingSeparators);
			jObject.TrySetSimpleMember<bool>(_json_property_preferToStackLongLabels, ref _preferToStackLongLabels);
		}

		/// <summary>
		/// Parse an instance of a CIMMaplexLabelStackingProperties from json.
		/// </summary>
		/// <param name="json">A json string expected to contain properties of the CIMMaplexLabelStackingProperties to parse.</param>
		/// <param name="settings">(optional) Settings to help with deserializing json content.</param>
		/// <returns>The deserialized object, or null in case of failure.</returns>
		public static CIMMaplexLabelStackingProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMaplexLabelStackingProperties>(json, settings);
		}

		/// <summary>
		/// Serialize this object to json.
		/// </summary>
		/// <param name="settings">(optional) Settings to help with serializing this object.</param>
		/// <returns>A json string containing properties of this object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a copy of this instance.
		/// </summary>
		/// <returns>A copy of this object implemented with a deep copy.</returns>
		public CIMMaplexLabelStackingProperties Clone()
		{
			// The copy is made by a JSON round trip, so only fields handled by Serialize and
			// Deserialize survive into the clone.
			return ProJsonUtils.Clone(this);
		}
		#endregion Internal JSON Methods

		#region Internal Binary Methods
		/// <summary> 
		/// Deserialize CIM primitives from a binary stream
		/// </summary>
		/// <param name="reader">The BinaryReader to read from</param> 
		internal override void Deserialize(BinaryReader reader)
		{
			// CLSID for this type is implied and assumed to have already been read.
			base.Deserialize(reader);
			// Binary reads must follow exactly the order and widths written in Serialize below;
			// there are no names, so any mismatch shifts every later field.
			this._stackAlignment = (MaplexStackingAlignment)reader.ReadInt32();
			this._maximumNumberOfLines = reader.ReadInt32();
			this._minimumNumberOfCharsPerLine = reader.ReadInt32();
			this._maximumNumberOfCharsPerLine = reader.ReadInt32();
			BinaryUtil.ReadCIMObjectArray(ref _separators, reader);
			// The second argument is the fallback for this flag, matching the field default of
			// true.
			this._trimStackingSeparators = BinaryUtil.ReadVariantBool(reader, true);
			this._preferToStackLongLabels = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary> 
		/// Serialize CIM primitives to a binary stream
		/// </summary>
		/// <param name="writer">The BinaryWriter to write to</param> 
		/// <param name="writeCLSID">if set to <c>true</c> write the CLSID to the stream.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// The base writes its own fields without a CLSID, because a single identifier for the
			// whole object has already been written above.
			base.Serialize(writer, false);
			// Enums are stored as 32-bit integers so they match the ReadInt32 cast in Deserialize.
			writer.Write(System.Convert.ToInt32(this._stackAlignment));
			writer.Write(this._maximumNumberOfLines);
			writer.Write(this._minimumNumberOfCharsPerLine);
			writer.Write(this._maximumNumberOfCharsPerLine);
			// Called as an extension method, so a null array reaches the helper instead of
			// throwing here.
			_separators.WriteCIMObjectArray(writer);
			this._trimStackingSeparators.WriteVariantBool(writer);
			this._preferToStackLongLabels.WriteVariantBool(writer);
		}
		#endregion Internal Binary Methods
	}
}
