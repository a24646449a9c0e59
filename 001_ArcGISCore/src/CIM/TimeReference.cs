using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///<summary>Class that represents a time reference.</summary>
  [Serializable]
  public class TimeReference : CIMObject
	{
		#region Fields

		/// <summary>
		/// This class id tags the binary form of this type and must stay stable for stored data to
		/// read back.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xEFB2E7DBu, 0x78F4, 0x4E24, 0xB0, 0x1F, 0x4F,
																									 0x9C, 0x7A, 0xB8, 0x00, 0xC5);

		private String timeZoneNameIDField;
		private String timeZoneIanaIDField;
		private Boolean respectsDaylightSavingTimeField;
		private Boolean respectsDynamicAdjustmentRulesField;

		private const string _xml_element_TimeZoneNameID = "TimeZoneNameID";
		private const string _xml_element_TimeZoneIanaID = "TimeZoneIanaID";
		private const string _xml_element_RespectsDaylightSavingTime = "RespectsDaylightSavingTime";
		private const string _xml_element_RespectsDynamicAdjustmentRules = "RespectsDynamicAdjustmentRules";

		// Time reference json names
		private const string _json_property_TimeZone = "timeZone";
		private const string _json_property_TimeZoneIana = "timeZoneIANA";
		private const string _json_property_RespectsDaylightSaving = "respectsDaylightSaving";
		private const string _json_property_RespectsDynamicAdjustmentRules = "respectsDynamicAdjustmentRules";

		#endregion

		#region Properties

		/// <summary>
		/// The time zone IANA ID. The IANA time zone ID of the time reference.
		/// </summary>
		///<remarks>The time zone ID should be an ICU-supported time zone (see http://userguide.icu-project.org/datetime/timezone#TOC-Available-System-Timezone-IDs), and should be a canonical time zone name (see http://userguide.icu-project.org/datetime/timezone). 
		///</remarks>
		public string TimeZoneIanaID
		{
			get { return timeZoneIanaIDField; }
			// The change notification uses the XML element name as the property name; here that
			// matches the C# property name.
			set { this.timeZoneIanaIDField = value; RaisePropertyChanged(_xml_element_TimeZoneIanaID); }
		}

		/// <summary>
		/// The time zone name ID. The name of the time zone of the time reference.
		/// </summary>
		public string TimeZoneNameID
		{
			get { return timeZoneNameIDField; }
			set { this.timeZoneNameIDField = value; RaisePropertyChanged(_xml_element_TimeZoneNameID); }
		}

		/// <summary>
		/// Indicates whether changes to daylight saving time respected.
		/// </summary>
		public System.Boolean RespectsDaylightSavingTime
		{
			get { return respectsDaylightSavingTimeField; }
			set { this.respectsDaylightSavingTimeField = value; RaisePropertyChanged(_xml_element_RespectsDaylightSavingTime); }
		}

		/// <summary>
		/// Indicates whether changes to DynamicAdjustmentRules respected.
		/// </summary>
		public System.Boolean RespectsDynamicAdjustmentRules
		{
			get { return respectsDynamicAdjustmentRulesField; }
			set { this.respectsDynamicAdjustmentRulesField = value; RaisePropertyChanged(_xml_element_RespectsDynamicAdjustmentRules); }
		}

		#endregion

		#region Xml Serialization

		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element; only names it does not handle
			// reach the checks here.
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_TimeZoneNameID)
			{
				timeZoneNameIDField = reader.ReadBasicElement<String>();
				return true;
			}

			if (reader.Name == _xml_element_RespectsDaylightSavingTime)
			{
				respectsDaylightSavingTimeField = reader.ReadBasicElement<Boolean>();
				return true;
			}

			if (reader.Name == _xml_element_RespectsDynamicAdjustmentRules)
			{
				respectsDynamicAdjustmentRulesField = reader.ReadBasicElement<Boolean>();
				return true;
			}

			if (reader.Name == _xml_element_TimeZoneIanaID)
			{
				timeZoneIanaIDField = reader.ReadBasicElement<String>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// All four elements are always written, with no specified flags, so false booleans and
			// null strings still go through the writer.
			writer.WriteElement(_xml_element_TimeZoneNameID, TimeZoneNameID, false);
			writer.WriteElement(_xml_element_RespectsDaylightSavingTime, RespectsDaylightSavingTime, false);
			writer.WriteElement(_xml_element_RespectsDynamicAdjustmentRules, RespectsDynamicAdjustmentRules, false);
			writer.WriteElement(_xml_element_TimeZoneIanaID, TimeZoneIanaID, false);
		}

		#endregion

		#region Json Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The name ID and IANA ID are written under separate JSON names, "timeZone" and
			// "timeZoneIANA", which differ from the XML element names. A reader must use the
			// matching set of names.
			jObject.AddValueProperty(_json_property_TimeZone, timeZoneNameIDField, true);
			jObject.AddValueProperty(_json_property_RespectsDaylightSaving, respectsDaylightSavingTimeField, true, settings);
			jObject.AddValueProperty(_json_property_RespectsDynamicAdjustmentRules, respectsDynamicAdjustmentRulesField, true, settings);
			jObject.AddValueProperty(_json_property_TimeZoneIana, timeZoneIanaIDField, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each property is read only if present in the JSON, so any that are missing keep
			// their current values, usually the type defaults.
			jObject.TrySetSimpleMember(_json_property_TimeZone, ref timeZoneNameIDField);
			jObject.TrySetSimpleMember(_json_property_RespectsDaylightSaving, ref respectsDaylightSavingTimeField);
			jObject.TrySetSimpleMember(_json_property_RespectsDynamicAdjustmentRules, ref respectsDynamicAdjustmentRulesField);
			jObject.TrySetSimpleMember(_json_property_TimeZoneIana, ref timeZoneIanaIDField);
		}

		/// <summary>
		/// Creates a TimeReference object from JSON.
		/// </summary>
		/// <param name="json">JSON object</param> 
		/// <returns>TimeReference</returns>
		public static TimeReference FromJson(string json)
		{
      return JsonUtils.FromJson<TimeReference>(json, null);
		}

    /// <summary>
    /// Produces a JSON representation of this TimeReference.
    /// </summary>
    /// <param name="settings">Serialization settings (optional).</param>
    /// <returns>JSON string.</returns>
    /// <remarks>Note: The JSON string could be sent to a WebGIS or other non-ArcGIS client.  Certain object types may not be supported by
    /// other clients.</remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
		{
      return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Binary Serialization
		internal override void Deserialize(BinaryReader reader)
		{
			// Binary reading and writing are delegated as a whole; the field order seen in XML and
			// JSON plays no part here.
			BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
		}
		#endregion
	}
}
