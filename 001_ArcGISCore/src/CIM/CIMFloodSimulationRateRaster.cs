/*
 * Adds one time-unit value, defaulting to hours, to the depth-raster settings it inherits, and
 * carries that unit through XML, JSON and binary round trips. Each format handles the inherited
 * data first and then the unit. When asked, the binary path writes this type's CLSID once, ahead
 * of everything else.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMFloodSimulationRateRaster : CIMFloodSimulationDepthRaster
	{
		/// <summary>
		/// Defaults to hours, so an XML document with no TimeUnit element leaves hours in place.
		/// </summary>
		private esriTimeUnits _timeUnit = esriTimeUnits.esriTimeUnitsHours;

		private const string _xml_element_TimeUnit = "TimeUnit";
		public esriTimeUnits TimeUnit
		{
			get { return _timeUnit; }
			set { _timeUnit = value; RaisePropertyChanged(_xml_element_TimeUnit); }
		}

		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first claim on each element, and true means it was consumed;
			// false from this method tells the caller the element belongs to neither level.
			if (base.ReadXmlElement(reader) == true)
				return true;

			if (reader.Name == _xml_element_TimeUnit)
			{
				_timeUnit = XmlReaderExtensions.ReadBasicElement<esriTimeUnits>(reader);
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<esriTimeUnits>(writer, _xml_element_TimeUnit, _timeUnit);
		}

		private const string _json_property_timeUnit = "timeUnit";
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// JSON stores the enum member name, so the default becomes "esriTimeUnitsHours", while
			// the binary form stores the integer value.
			jObject[_json_property_timeUnit] = _timeUnit.ToString();
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_timeUnit, ref _timeUnit);
		}
		public static CIMFloodSimulationRateRaster FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMFloodSimulationRateRaster>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		public CIMFloodSimulationRateRaster Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		internal static readonly Guid CLSID = new Guid("7D419F0E-1D87-419A-8FBC-A64FAD008745");
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Reads in the order Serialize writes: base fields first, then this 32-bit integer
			// cast back to the enum.
			_timeUnit = (esriTimeUnits)reader.ReadInt32();
		}
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID, and the base is passed false so no second
			// GUID lands in the stream; Deserialize does not read it, so the stream must already
			// be past it.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			
			base.Serialize(writer, false);
			writer.Write(Convert.ToInt32(_timeUnit));
		}
	}
}
