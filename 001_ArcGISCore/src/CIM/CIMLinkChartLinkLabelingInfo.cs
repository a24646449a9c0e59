using System;

using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;

using ArcGIS.Core.Internal.CIM;

using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// <para> CIM Link Chart Link Labeling Info </para>
	/// </summary>
	/// <remarks><para>Contains properties to appearance of link labels.</para>
	/// </remarks>
	public class CIMLinkChartLinkLabelingInfo : CIMLinkChartLabelingInfo
	{
		#region protected fields
		/// <summary>
		/// These two settings extend the label settings inherited from CIMLinkChartLabelingInfo.
		/// The element names double as change-notice names.
		/// </summary>
		private const string _xml_element_LabelPlacement = "LabelPlacement";
		private const string _xml_element_DefaultLabel = "DefaultLabel";

		private const string _json_property_labelPlacement = "labelPlacement";
		private const string _json_property_defaultLabel = "defaultLabel";

		private LinkChartLinkLabelPlacement _labelPlacement;
		private string _defaultLabel;

		#endregion

		#region public properties
		/// <summary>
		/// Gets or sets the LinkChartLinkLabelPlacement for this instance.
		/// </summary>
		public LinkChartLinkLabelPlacement LabelPlacement
		{
			get
			{
				return _labelPlacement;
			}
			set
			{
				_labelPlacement = value;
				RaisePropertyChanged(_xml_element_LabelPlacement);
			}
		}

		/// <summary>
		/// Gets or sets the label that is used where a link has no label field value.
		/// </summary>
		public string DefaultLabel
		{
			get
			{
				return _defaultLabel;
			}
			set
			{
				_defaultLabel = value;
				RaisePropertyChanged(_xml_element_DefaultLabel);
			}
		}

		#endregion

		#region Read Xml

		/// <summary>
		/// The base chain handles the inherited label elements before this class sees them. An
		/// element name here that a base class also claims would never reach this class.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_LabelPlacement)
			{
				_labelPlacement = (LinkChartLinkLabelPlacement)reader.ReadBasicElement<LinkChartLinkLabelPlacement>();
				return true;
			}

			if (reader.Name == _xml_element_DefaultLabel)
			{
				_defaultLabel = (string)reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		#endregion

		#region Write Xml

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<LinkChartLinkLabelPlacement>(_xml_element_LabelPlacement, _labelPlacement, false);
			writer.WriteElement<string>(_xml_element_DefaultLabel, _defaultLabel, false);
		}

		#endregion

		#region Serialize

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// JSON stores the placement member name, while the binary form stores its integer
			// value. Renaming a member breaks JSON, and renumbering breaks binary.
			jObject[_json_property_labelPlacement] = _labelPlacement.ToString();
			jObject.AddValueProperty(_json_property_defaultLabel, _defaultLabel, true);
		}

		#endregion

		#region Deserialize

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetEnumMember<LinkChartLinkLabelPlacement>(_json_property_labelPlacement, ref _labelPlacement);
			jObject.TrySetSimpleMember<string>(_json_property_defaultLabel, ref _defaultLabel);
		}

		#endregion

		#region JSON Methods

		/// <summary>
		/// Creates a CIMLinkChartLinkLabelingInfo instance from JSON.
		/// </summary>
		/// <param name="json">The json string to serialize.</param>
		/// <param name="settings">The deserialization settings. If null, the default settings are used.</param>
		/// <returns>A CIMLinkChartLinkLabelingInfo serialized from JSON.</returns>
		public static CIMLinkChartLinkLabelingInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLinkChartLinkLabelingInfo>(json, settings);
		}

		/// <summary>
		/// Serializes the instance into JSON.
		/// </summary>
		/// <param name="settings">The serialization settings to use. If left null, the default settings are used.</param>
		/// <returns>The JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clones the instance into a new instance.
		/// </summary>
		/// <returns>The cloned instance.</returns>
		public CIMLinkChartLinkLabelingInfo Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Native Methods

		/// <summary>
		/// The base reads the inherited label fields first. These two follow in the same order
		/// Serialize writes them.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			_labelPlacement = (LinkChartLinkLabelPlacement)reader.ReadInt32();
			_defaultLabel = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The abstract base writes no GUID, so this one is the only type tag in front of the
			// inherited and local fields.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write((int)_labelPlacement);
			BinaryUtil.WriteString(_defaultLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Tags this type in the binary form. Changing it makes data already written with the old
		/// value unreadable as this type.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(826036155, 41596, 19700, 142, 209, 39, 84, 173, 118, 59, 100);

		#endregion
	}
}
