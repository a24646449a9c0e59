/*
 * A water object covering a polygon area, with a maximum intake value added to the flow-rate data
 * it inherits from CIMFloodSimulationWaterObject. In every format the inherited chain is handled
 * first, then the area, then the intake. When asked, the binary output starts with this type's
 * CLSID.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMFloodSimulationWaterSinkArea : CIMFloodSimulationWaterObject
	{
		/// <summary>
		/// Polygon geometry is read and written by geometry helpers in each format, not as a CIM
		/// object.
		/// </summary>
		private Polygon _area;
		private double _maximumIntake;

		private const string _xml_element_Area = "Area";
		public Polygon Area
		{
			get { return _area; }
			set { _area = value; RaisePropertyChanged(_xml_element_Area); }
		}

		private const string _xml_element_MaximumIntake = "MaximumIntake";
		public double MaximumIntake
		{
			get { return _maximumIntake; }
			set { _maximumIntake = value; RaisePropertyChanged(_xml_element_MaximumIntake); }
		}

		/// <summary>
		/// The inherited chain gets the first claim on each element; only names it does not take
		/// reach the two checks below.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader) == true)
				return true;

			if (reader.Name == _xml_element_Area)
			{
				_area = XmlReaderExtensions.ReadGeometryElement<Polygon>(reader);
				return true;
			}
			if (reader.Name == _xml_element_MaximumIntake)
			{
				_maximumIntake = XmlReaderExtensions.ReadBasicElement<Double>(reader);
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteGeometryElement<Polygon>(writer, _xml_element_Area, _area);
			XmlWriterExtensions.WriteElement<Double>(writer, _xml_element_MaximumIntake, _maximumIntake);
		}

		private const string _json_property_area = "area";
		private const string _json_property_maximumIntake = "maximumIntake";
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddExternalObjectProperty(_json_property_area, _area, settings);
			// The intake is added with 0 as its default value.
			jObject.AddValueProperty(_json_property_maximumIntake, _maximumIntake, 0d, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The polygon goes through the external-object helper, unlike the plain double below.
			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_area, ref _area);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_maximumIntake, ref _maximumIntake);
		}
		public static CIMFloodSimulationWaterSinkArea FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMFloodSimulationWaterSinkArea>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		public CIMFloodSimulationWaterSinkArea Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		internal static readonly Guid CLSID = new Guid("3006EC22-582E-4FCD-B793-CF63E3FD5D7A");
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Read order mirrors Serialize: base chain, polygon, then an 8-byte double.
			BinaryUtil.ReadGeometry(ref _area, reader);
			_maximumIntake = reader.ReadDouble();
		}
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID, and the base is passed false so the
			// water-object layer does not try to add one. Deserialize assumes the GUID was already
			// consumed.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			
			base.Serialize(writer, false);
			BinaryUtil.WriteGeometry<Polygon>(_area, writer);
			writer.Write(_maximumIntake);
		}
	}
}
