using ArcGIS.Core.Geometry;
using System.IO;
using System.Xml;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using Unit = ArcGIS.Core.Geometry.Unit;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;
using System;
using System.Resources;
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>A spatial merge that merges features for subsequent disambiguation processing based on the distance between the spatial
	/// geometries of the two features. Distance calculations are based on the geodesic distance between the geometries which applies to any
	/// type of geometry.
	///
	/// Serializable CIM Type Name: CIMKnowledgeGraphSpatialMergeWithinDistanceGeodesic
	///</summary>
	public class CIMKnowledgeGraphSpatialMergeWithinDistanceGeodesic : CIMKnowledgeGraphSpatialMerge
	{
		/// <summary>
		/// Identifies the geodesic variant in the binary form; it differs from the planar one so
		/// the two are told apart on read, while their field layouts are the same.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(1806598636u, 49228, 17309, 145, 174, 16, 32, 131, 161, 69, 103);

		private const string _xml_element_Distance = "Distance";
		private const string _xml_element_DistanceUnit = "DistanceUnit";

		private const string _json_property_distance = "distance";
		private const string _json_property_distanceUnit = "distanceUnit";

		private double _distance;
		private Unit _distanceUnit;

		#region Properties
		/// <summary>Gets or sets the value of the threshold in a spatial merge.</summary>
		public double Distance
		{
			get => _distance;
			set
			{
				_distance = value;
				// The XML element name doubles as the change notification name, so renaming the
				// constant changes what listeners receive.
				RaisePropertyChanged(_xml_element_Distance);
			}
		}

		/// <summary>Gets or sets the unit of measure for the threshold of a spatial merge.</summary>
		public Unit DistanceUnit
		{
			get => _distanceUnit;
			set
			{
				_distanceUnit = value;
				RaisePropertyChanged(_xml_element_DistanceUnit);
			}
		}
		#endregion

		#region XML Serialization

		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so inherited fields keep their
			// names and a same-named element here would never be reached.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Distance)
			{
				_distance = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_DistanceUnit)
			{
				_distanceUnit = reader.ReadGeometryElement<Unit>();
				return true;
			}

			// Returning false leaves an unrecognised element to the caller rather than treating it
			// as an error.
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Distance, _distance);
			writer.WriteGeometryElement(_xml_element_DistanceUnit, _distanceUnit);
		}

		#endregion

		#region JSON Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// A distance of 0.0 is the default passed here, so a zero threshold may be left out of
			// the JSON and read back as the field's initial zero.
			jObject.AddValueProperty(_json_property_distance, _distance, 0.0, settings);
			jObject.AddExternalObjectProperty(_json_property_distanceUnit, _distanceUnit, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Absent JSON members leave the current field value in place rather than resetting it.
			jObject.TrySetSimpleMember(_json_property_distance, ref _distance);
			jObject.TrySetExternalObjectMember(_json_property_distanceUnit, ref _distanceUnit);
		}

		/// <summary>Creates a new instance of the class from its JSON representation.</summary>
		/// <param name="json">A JSON string corresponding to a CIMKnowledgeGraphSpatialMergeWithinDistanceGeodesic.</param>
		/// <param name="settings">Settings for configuring the deserialization process.</param>
		/// <returns>A new instance of the CIMKnowledgeGraphSpatialMergeWithinDistanceGeodesic class.</returns>
		public static CIMKnowledgeGraphSpatialMergeWithinDistanceGeodesic FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphSpatialMergeWithinDistanceGeodesic>(json, settings);
		}

		/// <summary>Creates a JSON representation of this class instance.</summary>
		/// <param name="settings">Settings for configuring the serialization process.</param>
		/// <returns>A JSON string representation of the specified object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion JSON Serialization


		#region Cloning

		/// <summary>Creates a copy of this instance.</summary>
		public CIMKnowledgeGraphSpatialMergeWithinDistanceGeodesic Clone()
		{
			return this.Clone<CIMKnowledgeGraphSpatialMergeWithinDistanceGeodesic>();
		}

		#endregion


		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_distance = reader.ReadDouble();
			BinaryUtil.ReadUnit(ref _distanceUnit, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Nested writes pass false so only the outermost type's identifier goes into the
			// stream.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CIMKnowledgeGraphSpatialMergeWithinDistanceGeodesic.CLSID, writer);

			// The base fields come first, then distance, then unit; Deserialize reads in this same
			// order, so the two must change together.
			base.Serialize(writer, false);

			writer.Write(_distance);
			BinaryUtil.WriteUnit(_distanceUnit, writer);
		}
		#endregion
	}
}
