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
  ///<summary>Class that represents a time two value tuple of Time and TimeZoneOffset</summary>
  [Serializable]
  public class TimestampOffset : CIMObject
	{
		#region Fields

		/// <summary>
		/// This class id tags the binary form of this type and must stay stable for previously
		/// written data to read back.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x6EE80AACu, 0xAA85, 0x4A29, 0xBF, 0x7A, 0xCB, 0x67,
																									 0x02, 0xD6, 0x48, 0xF7);

		private DateTime timestampField;
		private Boolean timestampFieldInitialized;

		/// <summary>
		/// Hours and minutes are kept as separate fields and are never combined or range-checked
		/// here, so any short value is accepted and written back unchanged.
		/// </summary>
		private short hoursOffsetField;
		private short minutesOffsetField;

		private const string _xml_element_Timestamp = "Timestamp";
		private const string _xml_element_HoursOffset = "HoursOffset";
		private const string _xml_element_MinutesOffset = "MinutesOffset";

		// TimestampOffset json names
		private const string _json_property_Timestamp = "timestamp";
		private const string _json_property_HoursOffset = "hoursOffset";
		private const string _json_property_MinutesOffset = "minutesOffset";

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the timestamp.
		/// </summary>
		/// <value>
		/// Timestamp value in UTC
		/// </value>
		public DateTime Timestamp
		{
			get { return timestampField; }
			// Setting the timestamp also marks it as set, which is what lets JSON serialization
			// include it.
			set { this.timestampField = value; timestampFieldInitialized = true; RaisePropertyChanged(_xml_element_Timestamp); }
		}

		/// <summary>
		/// Gets or sets the hours offset.
		/// </summary>
		public short HoursOffset
		{
			get { return hoursOffsetField; }
			set { this.hoursOffsetField = value; RaisePropertyChanged(_xml_element_HoursOffset); }
		}

		/// <summary>
		/// Gets or sets the minutes offset.
		/// </summary>
		public short MinutesOffset
		{
			get { return minutesOffsetField; }
			set { this.minutesOffsetField = value; RaisePropertyChanged(_xml_element_MinutesOffset); }
		}

		#endregion

		#region Xml Serialization

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_Timestamp)
			{
				// ReadDateTime is called with true here; the flag is then set so that JSON written
				// later from this object includes the value.
				timestampField = reader.ReadDateTime(true);
				timestampFieldInitialized = true;
				return true;
			}

			if (reader.Name == _xml_element_HoursOffset)
			{
				hoursOffsetField = reader.ReadBasicElement<short>();
				return true;
			}

			if (reader.Name == _xml_element_MinutesOffset)
			{
				minutesOffsetField = reader.ReadBasicElement<short>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Timestamp, Timestamp, false);
			writer.WriteElement(_xml_element_HoursOffset, HoursOffset, false);
			writer.WriteElement(_xml_element_MinutesOffset, MinutesOffset, false);
		}

		#endregion

		#region Json Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The timestamp is emitted only after it was set through the property, XML or JSON, so
			// an untouched default DateTime never appears in JSON output.
			if (this.timestampFieldInitialized)
				jObject.AddValueProperty(_json_property_Timestamp, timestampField);

			// Passing a null default means a zero offset is still written, because zero is a valid
			// offset and is not treated as an omitted value.
			jObject.AddValueProperty(_json_property_HoursOffset, hoursOffsetField, default(short?), settings);
			jObject.AddValueProperty(_json_property_MinutesOffset, minutesOffsetField, default(short?), settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// TrySetDateMember reports whether the member was present; only then is the timestamp
			// marked as set, so a round trip keeps an absent timestamp absent.
			if (jObject.TrySetDateMember(_json_property_Timestamp, ref timestampField))
				this.timestampFieldInitialized = true;
			jObject.TrySetSimpleMember(_json_property_HoursOffset, ref hoursOffsetField);
			jObject.TrySetSimpleMember(_json_property_MinutesOffset, ref minutesOffsetField);
		}

		/// <summary>
		/// Creates a TimestampOffset object from JSON.
		/// </summary>
		/// <param name="json">JSON object</param> 
		/// <returns>TimestampOffset</returns>
		public static TimestampOffset FromJson(string json)
		{
      return JsonUtils.FromJson<TimestampOffset>(json, null);
		}

    /// <summary>
    /// Produces a JSON representation of this TimestampOffset.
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
			BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
		}
		#endregion
	}
}
