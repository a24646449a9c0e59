/*
 * Describes one link from a water source to a sink, held as the sink's name plus a delay value,
 * and round-trips both through XML, JSON and binary. Each format handles the inherited CIMObject
 * data first, then the name, then the delay. The binary form has no field tags, so that order is
 * all that lines up reads with writes.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMFloodSimulationSinkConnection : CIMObject
	{
		/// <summary>
		/// The sink is identified by this string alone, not by an object reference.
		/// </summary>
		private string _waterSinkName;
		private double _delayTime;

		private const string _xml_element_WaterSinkName = "WaterSinkName";
		public string WaterSinkName
		{
			get { return _waterSinkName; }
			set { _waterSinkName = value; RaisePropertyChanged(_xml_element_WaterSinkName); }
		}

		private const string _xml_element_DelayTime = "DelayTime";
		public double DelayTime
		{
			get { return _delayTime; }
			set { _delayTime = value; RaisePropertyChanged(_xml_element_DelayTime); }
		}

		/// <summary>
		/// Elements are matched by exact, case-sensitive name, so their order in the XML does not
		/// matter; an unmatched name returns false to the caller.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader) == true)
				return true;

			if (reader.Name == _xml_element_WaterSinkName)
			{
				_waterSinkName = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_DelayTime)
			{
				_delayTime = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_WaterSinkName, _waterSinkName);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_DelayTime, _delayTime);
		}

		private const string _json_property_waterSinkName = "waterSinkName";
		private const string _json_property_delayTime = "delayTime";
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_waterSinkName, _waterSinkName, true);
			// The delay goes in with 0 as its default value and the settings, while the name is
			// added with a true flag and no settings.
			jObject.AddValueProperty(_json_property_delayTime, _delayTime, 0d, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Fields are passed by ref so the helper can assign them in place.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_waterSinkName, ref _waterSinkName);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_delayTime, ref _delayTime);
		}
		public static CIMFloodSimulationSinkConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMFloodSimulationSinkConnection>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		public CIMFloodSimulationSinkConnection Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		internal static readonly Guid CLSID = new Guid("8B1ECE47-9BAA-4749-A649-45DE3DEE1A83");
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The name carries a character-count length prefix, matching WriteString below;
			// changing the size type on only one side would shift every byte read after it,
			// including the delay.
			_waterSinkName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_delayTime = reader.ReadDouble();
		}
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID, and the base is told not to write one.
			// Deserialize does not read it, so the caller must consume it first.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_waterSinkName, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_delayTime);
		}
	}
}
