/*
 * Describes one association entry in a popup: a caption, an association kind from
 * PopupUtilityNetworkAssociationType, a title, and three long IDs for the associated network
 * source, asset group and asset type. Each setter stores its value and raises a change
 * notification under the XML element name, while the XML, JSON and binary readers write the fields
 * directly. The three IDs start at -1, and the JSON writer is given -1.0 as their default. The
 * enum travels by name in JSON and by integer value in binary, so renaming a member affects JSON
 * data and renumbering one affects binary data.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace ArcGIS.Core.CIM
{
  public class CIMPopupUtilityNetworkAssociation : CIMObject
	{
		private const string _xml_element_Caption = "Caption";
		private const string _xml_element_AssociationType = "AssociationType";
		private const string _xml_element_Title = "Title";
		private const string _xml_element_AssociatedNetworkSourceID = "AssociatedNetworkSourceID";
		private const string _xml_element_AssociatedAssetGroupID = "AssociatedAssetGroupID";
		private const string _xml_element_AssociatedAssetTypeID = "AssociatedAssetTypeID";
		private const string _json_property_caption = "caption";
		private const string _json_property_associationType = "associationType";
		private const string _json_property_title = "title";
		private const string _json_property_associatedNetworkSourceID = "associatedNetworkSourceID";
		private const string _json_property_associatedAssetGroupID = "associatedAssetGroupID";
		private const string _json_property_associatedAssetTypeID = "associatedAssetTypeID";
		private string _caption;
		private PopupUtilityNetworkAssociationType _associationType;
		private string _title;
		private long _associatedNetworkSourceID = -1L;
		private long _associatedAssetGroupID = -1L;
		private long _associatedAssetTypeID = -1L;

		public string Caption
		{
			get
			{
				return _caption;
			}
			set
			{
				_caption = value;
				RaisePropertyChanged(_xml_element_Caption);
			}
		}

		public PopupUtilityNetworkAssociationType AssociationType
		{
			get
			{
				return _associationType;
			}
			set
			{
				_associationType = value;
				RaisePropertyChanged(_xml_element_AssociationType);
			}
		}

		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
				RaisePropertyChanged(_xml_element_Title);
			}
		}

		public long AssociatedNetworkSourceID
		{
			get
			{
				return _associatedNetworkSourceID;
			}
			set
			{
				_associatedNetworkSourceID = value;
				RaisePropertyChanged(_xml_element_AssociatedNetworkSourceID);
			}
		}

		public long AssociatedAssetGroupID
		{
			get
			{
				return _associatedAssetGroupID;
			}
			set
			{
				_associatedAssetGroupID = value;
				RaisePropertyChanged(_xml_element_AssociatedAssetGroupID);
			}
		}

		public long AssociatedAssetTypeID
		{
			get
			{
				return _associatedAssetTypeID;
			}
			set
			{
				_associatedAssetTypeID = value;
				RaisePropertyChanged(_xml_element_AssociatedAssetTypeID);
			}
		}

		/// <summary>
		/// The base class reads first. The six names here are distinct, so the order of the checks
		/// after it does not change which branch runs.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_Caption)
			{
				_caption = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_AssociationType)
			{
				_associationType = reader.ReadBasicElement<PopupUtilityNetworkAssociationType>();
				return true;
			}
			if (reader.Name == _xml_element_Title)
			{
				_title = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_AssociatedNetworkSourceID)
			{
				_associatedNetworkSourceID = reader.ReadBasicElement<long>();
				return true;
			}
			if (reader.Name == _xml_element_AssociatedAssetGroupID)
			{
				_associatedAssetGroupID = reader.ReadBasicElement<long>();
				return true;
			}
			if (reader.Name == _xml_element_AssociatedAssetTypeID)
			{
				_associatedAssetTypeID = reader.ReadBasicElement<long>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Caption, _caption);
			writer.WriteElement(_xml_element_AssociationType, _associationType);
			writer.WriteElement(_xml_element_Title, _title);
			writer.WriteElement(_xml_element_AssociatedNetworkSourceID, _associatedNetworkSourceID);
			writer.WriteElement(_xml_element_AssociatedAssetGroupID, _associatedAssetGroupID);
			writer.WriteElement(_xml_element_AssociatedAssetTypeID, _associatedAssetTypeID);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_caption, _caption, true);
			// Written as the member's name through the indexer rather than a helper, so the
			// property is set whatever the value. An undefined numeric value shows up as its
			// digits, because Enum.ToString returns the number when no member matches.
			jObject[_json_property_associationType] = _associationType.ToString();
			jObject.AddValueProperty(_json_property_title, _title, true);
			// Each long is converted to double before writing, with -1.0 matching the field's
			// initial -1. Doubles represent integers exactly up to 2^53 (9007199254740992), which
			// bounds the IDs this conversion keeps exact.
			jObject.AddValueProperty(_json_property_associatedNetworkSourceID, (double)_associatedNetworkSourceID, -1.0, settings);
			jObject.AddValueProperty(_json_property_associatedAssetGroupID, (double)_associatedAssetGroupID, -1.0, settings);
			jObject.AddValueProperty(_json_property_associatedAssetTypeID, (double)_associatedAssetTypeID, -1.0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_caption, ref _caption);
			// The enum is restored from the name Serialize wrote, through the enum-aware helper
			// rather than the simple one.
			jObject.TrySetEnumMember(_json_property_associationType, ref _associationType);
			jObject.TrySetSimpleMember(_json_property_title, ref _title);
			jObject.TrySetSimpleMember(_json_property_associatedNetworkSourceID, ref _associatedNetworkSourceID);
			jObject.TrySetSimpleMember(_json_property_associatedAssetGroupID, ref _associatedAssetGroupID);
			jObject.TrySetSimpleMember(_json_property_associatedAssetTypeID, ref _associatedAssetTypeID);
		}

		public static CIMPopupUtilityNetworkAssociation FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMPopupUtilityNetworkAssociation>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMPopupUtilityNetworkAssociation Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		/// <summary>
		/// Field order here must match Serialize exactly. The stream holds a character-count
		/// string, a four-byte enum value, another string, and three eight-byte IDs, which take 24
		/// bytes in all.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_caption = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// Casting an int to an enum does not check that a member exists, so an unknown stored
			// number is kept as it is rather than rejected.
			_associationType = (PopupUtilityNetworkAssociationType)reader.ReadInt32();
			_title = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			_associatedNetworkSourceID = reader.ReadInt64();
			_associatedAssetGroupID = reader.ReadInt64();
			_associatedAssetTypeID = reader.ReadInt64();
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID goes out only when the caller asks; the base call passes false, so the GUID
			// is written once, at the front.
			if (writeCLSID)
			{
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_caption, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// Convert.ToInt32 turns the enum into its underlying number, written as four bytes
			// that the reader turns back with the cast in Deserialize.
			writer.Write(Convert.ToInt32(_associationType));
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_title, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_associatedNetworkSourceID);
			writer.Write(_associatedAssetGroupID);
			writer.Write(_associatedAssetTypeID);
		}

		/// <summary>
		/// Type tag placed before this type's binary data when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(229864762, 28498, 17847, 173, 122, 102, 86, 78, 233, 89, 239);
	}
}
