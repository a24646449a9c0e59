/*
 * Holds three loading options for missing data, two bools and a KGMergePropertiesWithMissingData
 * mode, and converts them to and from XML, JSON and a binary stream. Each property setter stores
 * its field and raises a notification named after the XML element, while the readers assign fields
 * directly. Every format handles the base class first and then the three fields in one fixed
 * order. The binary form stores the enum as a 32-bit integer, and JSON stores it as the text from
 * ToString.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#nullable disable

namespace ArcGIS.Core.CIM
{
	public  class CIMKnowledgeGraphDataLoadingMissingDataOptions : CIMObject 
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMKnowledgeGraphDataLoadingMissingDataOptions"/> class.
		/// </summary>
		public CIMKnowledgeGraphDataLoadingMissingDataOptions() {}


		#region Persistence 

		/// <summary>
		/// Class id written ahead of the binary payload when Serialize is asked to; it marks this
		/// concrete type in the stream and should not change.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x90350375u, 0xE1F3, 0x4FDC, 0x9D, 0x1F, 0x86, 0x54, 0x47, 0x54, 0x12, 0x26);
		#endregion Persistence

		#endregion Constructors

		#region Fields
		/// <summary>
		/// XML element names, also used as the notification names in the setters.
		/// </summary>
		private const string _xml_element_AllowCreationWhenAllDataMissing = @"AllowCreationWhenAllDataMissing";
		private const string _xml_element_OverwriteWithMissingValuesWhenMerging = @"OverwriteWithMissingValuesWhenMerging";
		private const string _xml_element_MergePropertiesWithMissingData = @"MergePropertiesWithMissingData";

		/// <summary>
		/// JSON keys, used only by the JSON methods.
		/// </summary>
		private const string _json_property_allowCreationWhenAllDataMissing = @"allowCreationWhenAllDataMissing";
		private const string _json_property_overwriteWithMissingValuesWhenMerging = @"overwriteWithMissingValuesWhenMerging";
		private const string _json_property_mergePropertiesWithMissingData = @"mergePropertiesWithMissingData";
		private bool _allowCreationWhenAllDataMissing;
		private bool _overwriteWithMissingValuesWhenMerging;
		/// <summary>
		/// Holds the enum's zero value until set or loaded.
		/// </summary>
		private KGMergePropertiesWithMissingData _mergePropertiesWithMissingData;
		#endregion Fields

		#region Properties
		public bool AllowCreationWhenAllDataMissing
		{
			get { return _allowCreationWhenAllDataMissing; }
			// Notifies on every assignment, including one that stores the same value.
			set 
			{ 
				_allowCreationWhenAllDataMissing = value;
				RaisePropertyChanged(_xml_element_AllowCreationWhenAllDataMissing);
			}
		}
		public bool OverwriteWithMissingValuesWhenMerging
		{
			get { return _overwriteWithMissingValuesWhenMerging; }
			set 
			{ 
				_overwriteWithMissingValuesWhenMerging = value;
				RaisePropertyChanged(_xml_element_OverwriteWithMissingValuesWhenMerging);
			}
		}
		public KGMergePropertiesWithMissingData MergePropertiesWithMissingData
		{
			get { return _mergePropertiesWithMissingData; }
			set 
			{ 
				_mergePropertiesWithMissingData = value;
				RaisePropertyChanged(_xml_element_MergePropertiesWithMissingData);
			}
		}
		#endregion Properties

		#region Formatters

		#region XML

		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// Base elements are tried first. False means the element matched none of these names
			// and is left for the caller.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_AllowCreationWhenAllDataMissing) { _allowCreationWhenAllDataMissing = reader.ReadBasicElement<bool>(); return true; }
			if (reader.Name == _xml_element_OverwriteWithMissingValuesWhenMerging) { _overwriteWithMissingValuesWhenMerging = reader.ReadBasicElement<bool>(); return true; }
			// The enum is read with the same generic basic-element reader as the bools.
			if (reader.Name == _xml_element_MergePropertiesWithMissingData) { _mergePropertiesWithMissingData = reader.ReadBasicElement<KGMergePropertiesWithMissingData>(); return true; }

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// N.B. Call the base to ensure any inherited stuff is written out..
			base.WriteXmlElements(writer);

			// Written in a fixed order after the base elements; reading matches by name, so this
			// order only affects the output.
			writer.WriteElement<bool>(_xml_element_AllowCreationWhenAllDataMissing, _allowCreationWhenAllDataMissing, false);
			writer.WriteElement<bool>(_xml_element_OverwriteWithMissingValuesWhenMerging, _overwriteWithMissingValuesWhenMerging, false);
			writer.WriteElement<KGMergePropertiesWithMissingData>(_xml_element_MergePropertiesWithMissingData, _mergePropertiesWithMissingData, false);
		}

		#endregion XML

		#region JSON

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_allowCreationWhenAllDataMissing, _allowCreationWhenAllDataMissing, false, settings);
			jObject.AddValueProperty(_json_property_overwriteWithMissingValuesWhenMerging, _overwriteWithMissingValuesWhenMerging, false, settings);
			// The enum bypasses AddValueProperty and is written as its ToString text. A value that
			// matches no named member is written as its digits, for example 7 becomes "7".
			jObject[_json_property_mergePropertiesWithMissingData] = _mergePropertiesWithMissingData.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Keys are looked up individually, so their order in the JSON does not matter.
			jObject.TrySetSimpleMember(_json_property_allowCreationWhenAllDataMissing, ref _allowCreationWhenAllDataMissing);
			jObject.TrySetSimpleMember(_json_property_overwriteWithMissingValuesWhenMerging, ref _overwriteWithMissingValuesWhenMerging);
			// The enum is read back from the text Serialize produced, through the enum-specific
			// helper.
			jObject.TrySetEnumMember<KGMergePropertiesWithMissingData>(_json_property_mergePropertiesWithMissingData, ref _mergePropertiesWithMissingData);
		}
		#endregion JSON

		/// <summary>
		/// Deserializes a JSON object from a value.
		/// </summary>
		public static CIMKnowledgeGraphDataLoadingMissingDataOptions FromJson(string json, JsonDeserializationSettings settings = null) 
  		{
  			return JsonUtils.FromJson<CIMKnowledgeGraphDataLoadingMissingDataOptions>(json, settings);
  		}
  
  		/// <summary>
  		/// Serializes a JSON object to string value.
  		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null) 
  		{
  			return JsonUtils.ToJson(this, settings);
  		}
  
		/// <summary>
		/// Performs a deep copy of the object.
		/// </summary>
		/// <remarks>Object cannot be null. 'this' object is used to denote starting point of graph walk.</remarks>
		public CIMKnowledgeGraphDataLoadingMissingDataOptions Clone()
		{
			return ProJsonUtils.Clone<CIMKnowledgeGraphDataLoadingMissingDataOptions>(this);
		}

		#region Persistence
		internal override void Deserialize(BinaryReader reader)
		{
			// No class id is read here. The caller must have consumed the id that Serialize writes
			// first.
			base.Deserialize(reader);

			// Reads must follow the write order exactly: two bools, then a 4-byte integer.
			_allowCreationWhenAllDataMissing = BinaryUtil.ReadVariantBool(reader, true);
			_overwriteWithMissingValuesWhenMerging = BinaryUtil.ReadVariantBool(reader, true);
			// The integer is cast without a range check, so any stored number, named or not,
			// becomes the field's value.
			_mergePropertiesWithMissingData = (KGMergePropertiesWithMissingData) reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the class id. The base gets false, so the id appears
			// once.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteVariantBool(_allowCreationWhenAllDataMissing, writer);
			BinaryUtil.WriteVariantBool(_overwriteWithMissingValuesWhenMerging, writer);
			// Written as an Int32 to match the ReadInt32 above. Changing the enum's numeric values
			// changes what previously written streams decode to.
			writer.Write((Int32)_mergePropertiesWithMissingData);
		}
		#endregion Persistence

		#endregion Formatters
	}
}
