/*
 * Groups five collections of flood-simulation objects (source areas, point sources, barriers,
 * culverts and sink areas) and serializes each one as an array of CIM objects in XML, JSON and
 * binary. All three formats visit the arrays in the same fixed order, after the base CIMObject
 * data. XML and JSON tag each array with a name. Binary relies on position alone, so an array's
 * place in the sequence is part of the format.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMFloodSimulationStorage : CIMObject
	{
		/// <summary>
		/// Every array starts null, and XML input that lacks an element leaves its array null. The
		/// writers receive whatever the field holds, null included.
		/// </summary>
		private CIMFloodSimulationWaterSourceArea[] _waterSourceAreas;
		private CIMFloodSimulationWaterSource[] _waterSources;
		private CIMFloodSimulationBarrier[] _barriers;
		private CIMFloodSimulationCulvert[] _culverts;
		private CIMFloodSimulationWaterSinkArea[] _waterSinkAreas;

		private const string _xml_element_WaterSourceAreas = "WaterSourceAreas";
		/// <summary>
		/// Each setter replaces the whole array and raises a change notification named after the
		/// XML element. Changing an item inside the array in place goes through no setter, so this
		/// class raises no notification for it.
		/// </summary>
		public CIMFloodSimulationWaterSourceArea[] WaterSourceAreas
		{
			get { return _waterSourceAreas; }
			set { _waterSourceAreas = value; RaisePropertyChanged(_xml_element_WaterSourceAreas); }
		}

		private const string _xml_element_WaterSources = "WaterSources";
		public CIMFloodSimulationWaterSource[] WaterSources
		{
			get { return _waterSources; }
			set { _waterSources = value; RaisePropertyChanged(_xml_element_WaterSources); }
		}

		private const string _xml_element_Barriers = "Barriers";
		public CIMFloodSimulationBarrier[] Barriers
		{
			get { return _barriers; }
			set { _barriers = value; RaisePropertyChanged(_xml_element_Barriers); }
		}

		private const string _xml_element_Culverts = "Culverts";
		public CIMFloodSimulationCulvert[] Culverts
		{
			get { return _culverts; }
			set { _culverts = value; RaisePropertyChanged(_xml_element_Culverts); }
		}

		private const string _xml_element_WaterSinkAreas = "WaterSinkAreas";
		public CIMFloodSimulationWaterSinkArea[] WaterSinkAreas
		{
			get { return _waterSinkAreas; }
			set { _waterSinkAreas = value; RaisePropertyChanged(_xml_element_WaterSinkAreas); }
		}

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader) == true)
				return true;

			// Each branch replaces the whole array with the one read from the element, so if the
			// same element appears twice the later one wins.
			if (reader.Name == _xml_element_WaterSourceAreas)
			{
				_waterSourceAreas = XmlReaderExtensions.ReadCIMArrayElement<CIMFloodSimulationWaterSourceArea>(reader);
				return true;
			}
			if (reader.Name == _xml_element_WaterSources)
			{
				_waterSources = XmlReaderExtensions.ReadCIMArrayElement<CIMFloodSimulationWaterSource>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Barriers)
			{
				_barriers = XmlReaderExtensions.ReadCIMArrayElement<CIMFloodSimulationBarrier>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Culverts)
			{
				_culverts = XmlReaderExtensions.ReadCIMArrayElement<CIMFloodSimulationCulvert>(reader);
				return true;
			}
			if (reader.Name == _xml_element_WaterSinkAreas)
			{
				_waterSinkAreas = XmlReaderExtensions.ReadCIMArrayElement<CIMFloodSimulationWaterSinkArea>(reader);
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// This write order fixes the element order in the XML, but reading does not depend on
			// it because elements are matched by name.
			XmlWriterExtensions.WriteArrayElement<CIMFloodSimulationWaterSourceArea>(writer, _xml_element_WaterSourceAreas, _waterSourceAreas);
			XmlWriterExtensions.WriteArrayElement<CIMFloodSimulationWaterSource>(writer, _xml_element_WaterSources, _waterSources);
			XmlWriterExtensions.WriteArrayElement<CIMFloodSimulationBarrier>(writer, _xml_element_Barriers, _barriers);
			XmlWriterExtensions.WriteArrayElement<CIMFloodSimulationCulvert>(writer, _xml_element_Culverts, _culverts);
			XmlWriterExtensions.WriteArrayElement<CIMFloodSimulationWaterSinkArea>(writer, _xml_element_WaterSinkAreas, _waterSinkAreas);
		}

		/// <summary>
		/// JSON names are camelCase and separate from the XML element constants, so a new
		/// collection needs a constant in both sets.
		/// </summary>
		private const string _json_property_waterSourceAreas = "waterSourceAreas";
		private const string _json_property_waterSources = "waterSources";
		private const string _json_property_barriers = "barriers";
		private const string _json_property_culverts = "culverts";
		private const string _json_property_waterSinkAreas = "waterSinkAreas";
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Same order as the XML writer. JSON keys are named, so here the order only affects
			// how the output looks.
			jObject.AddCIMObjectArrayProperty(_json_property_waterSourceAreas, _waterSourceAreas, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_waterSources, _waterSources, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_barriers, _barriers, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_culverts, _culverts, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_waterSinkAreas, _waterSinkAreas, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Arrays are passed by ref so the helper can assign the field directly; settings are
			// passed through so nested objects deserialize under the same options.
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_waterSourceAreas, ref _waterSourceAreas, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_waterSources, ref _waterSources, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_barriers, ref _barriers, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_culverts, ref _culverts, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_waterSinkAreas, ref _waterSinkAreas, settings);
		}
		public static CIMFloodSimulationStorage FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMFloodSimulationStorage>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		public CIMFloodSimulationStorage Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		internal static readonly Guid CLSID = new Guid("261333C7-2D89-4C5E-9788-7F3025FB4080");
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// These reads must mirror the write order below exactly: source areas, sources,
			// barriers, culverts, then sink areas. Swapping two lines would hand one array's bytes
			// to another type's reader, and the error would surface in the fields that follow.
			BinaryUtil.ReadCIMObjectArray(ref _waterSourceAreas, reader);
			BinaryUtil.ReadCIMObjectArray(ref _waterSources, reader);
			BinaryUtil.ReadCIMObjectArray(ref _barriers, reader);
			BinaryUtil.ReadCIMObjectArray(ref _culverts, reader);
			BinaryUtil.ReadCIMObjectArray(ref _waterSinkAreas, reader);
		}
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID; the base is passed false. Deserialize
			// expects the stream to be already past the GUID.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			
			base.Serialize(writer, false);
			// A new collection must be appended in the same position here and in the binary
			// Deserialize, or every object stored after it will misread.
			BinaryUtil.WriteCIMObjectArray<CIMFloodSimulationWaterSourceArea>(_waterSourceAreas, writer);
			BinaryUtil.WriteCIMObjectArray<CIMFloodSimulationWaterSource>(_waterSources, writer);
			BinaryUtil.WriteCIMObjectArray<CIMFloodSimulationBarrier>(_barriers, writer);
			BinaryUtil.WriteCIMObjectArray<CIMFloodSimulationCulvert>(_culverts, writer);
			BinaryUtil.WriteCIMObjectArray<CIMFloodSimulationWaterSinkArea>(_waterSinkAreas, writer);
		}
	}
}
