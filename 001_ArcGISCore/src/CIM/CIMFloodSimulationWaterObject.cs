/*
 * Abstract base shared by water sources and water sink areas. It adds a flow-rate schedule held as
 * an array of CIMRateDuration objects, a transition time and a linear display unit. Its fields
 * extend the inherited simulation-object data in XML, JSON and binary, and each concrete subclass
 * calls into it before handling its own fields. It has no CLSID, FromJson or Clone of its own; the
 * subclasses supply those.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public abstract class CIMFloodSimulationWaterObject : CIMFloodSimulationObject
	{
		/// <summary>
		/// Null until it is set or read; the XML path leaves it null when the element is absent.
		/// </summary>
		private CIMRateDuration[] _waterFlowRate;
		private double _waterRateTransitionTime;
		/// <summary>
		/// Not a CIM object. XML reads it as a geometry element, JSON as an external object, and
		/// binary through the unit helpers, so each format needs its own kind of helper.
		/// </summary>
		private LinearUnit _waterRateDisplayUnit;

		private const string _xml_element_WaterFlowRate = "WaterFlowRate";
		public CIMRateDuration[] WaterFlowRate
		{
			get { return _waterFlowRate; }
			set { _waterFlowRate = value; RaisePropertyChanged(_xml_element_WaterFlowRate); }
		}

		private const string _xml_element_WaterRateTransitionTime = "WaterRateTransitionTime";
		public double WaterRateTransitionTime
		{
			get { return _waterRateTransitionTime; }
			set { _waterRateTransitionTime = value; RaisePropertyChanged(_xml_element_WaterRateTransitionTime); }
		}

		private const string _xml_element_WaterRateDisplayUnit = "WaterRateDisplayUnit";
		public LinearUnit WaterRateDisplayUnit
		{
			get { return _waterRateDisplayUnit; }
			set { _waterRateDisplayUnit = value; RaisePropertyChanged(_xml_element_WaterRateDisplayUnit); }
		}

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader) == true)
				return true;

			// Matching is by exact element name; anything unmatched returns false so the caller
			// can deal with it.
			if (reader.Name == _xml_element_WaterFlowRate)
			{
				_waterFlowRate = XmlReaderExtensions.ReadCIMArrayElement<CIMRateDuration>(reader);
				return true;
			}
			if (reader.Name == _xml_element_WaterRateTransitionTime)
			{
				_waterRateTransitionTime = XmlReaderExtensions.ReadBasicElement<Double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_WaterRateDisplayUnit)
			{
				_waterRateDisplayUnit = XmlReaderExtensions.ReadGeometryElement<LinearUnit>(reader);
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteArrayElement<CIMRateDuration>(writer, _xml_element_WaterFlowRate, _waterFlowRate);
			XmlWriterExtensions.WriteElement<Double>(writer, _xml_element_WaterRateTransitionTime, _waterRateTransitionTime);
			XmlWriterExtensions.WriteGeometryElement<LinearUnit>(writer, _xml_element_WaterRateDisplayUnit, _waterRateDisplayUnit);
		}

		private const string _json_property_waterFlowRate = "waterFlowRate";
		private const string _json_property_waterRateTransitionTime = "waterRateTransitionTime";
		private const string _json_property_waterRateDisplayUnit = "waterRateDisplayUnit";
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_waterFlowRate, _waterFlowRate, settings);
			// The transition time is added with 0 as its default value, alongside the settings.
			jObject.AddValueProperty(_json_property_waterRateTransitionTime, _waterRateTransitionTime, 0d, settings);
			jObject.AddExternalObjectProperty(_json_property_waterRateDisplayUnit, _waterRateDisplayUnit, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_waterFlowRate, ref _waterFlowRate, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_waterRateTransitionTime, ref _waterRateTransitionTime);
			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_waterRateDisplayUnit, ref _waterRateDisplayUnit);
		}
		/// <summary>
		/// Reads the base first, then the three fields in the order Serialize writes them; a
		/// derived reader continues right after the unit.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			BinaryUtil.ReadCIMObjectArray(ref _waterFlowRate, reader);
			_waterRateTransitionTime = reader.ReadDouble();
			BinaryUtil.ReadUnit(ref _waterRateDisplayUnit, reader);
		}
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// writeCLSID is ignored because this class has no CLSID. The base is always told not
			// to write one, since the concrete subclass has already written its own GUID before
			// calling here.
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray<CIMRateDuration>(_waterFlowRate, writer);
			writer.Write(_waterRateTransitionTime);
			BinaryUtil.WriteUnit(_waterRateDisplayUnit, writer);
		}
	}
}
