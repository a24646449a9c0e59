/*
 * Holds an observer point, a set of target points and two distance values for an
 * exploratory-analysis definition, and carries them through XML, JSON and binary serialization.
 * Each format handler runs the base class's handler first and then handles these four values in
 * the order observer, targets, maximum distance, minimum distance. The two geometries use
 * geometry-specific read and write helpers, and the doubles use the plain value helpers. The
 * public setters raise PropertyChanged, and the deserializers assign the fields directly, so they
 * raise none.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using static ArcGIS.Core.Internal.CIM.BinaryUtil;
namespace ArcGIS.Core.CIM
{
	public class CIMLineOfSightEADefinition : CIMExploratoryAnalysisDefinition
	{
		/// <exclude/>
		#region XML Element Name constants
		private const string _xml_element_Observer = "Observer";
		private const string _xml_element_Targets = "Targets";
		private const string _xml_element_MaximumDistance = "MaximumDistance";
		private const string _xml_element_MinimumDistance = "MinimumDistance";
		#endregion
		/// <exclude/>
		#region Json Element Name and Default value constants
		private const string _json_property_observer = "observer";
		private const string _json_property_targets = "targets";
		private const string _json_property_maximumDistance = "maximumDistance";
		private const string _json_property_minimumDistance = "minimumDistance";
		#endregion Json Element Name and Default value constants

		/// <summary>
		/// Starts as null, as does _targets, because neither has an initializer. Only the two
		/// distances have non-zero starting values.
		/// </summary>
		private MapPoint _observer;
		public MapPoint Observer 
		{
			get { return _observer; }
			set
			{
				_observer = value;
				RaisePropertyChanged(_xml_element_Observer);
			}
		}
		private Multipoint _targets;
		public Multipoint Targets 
		{
			get { return _targets; }
			set
			{
				_targets = value;
				RaisePropertyChanged(_xml_element_Targets);
			}
		}
		/// <summary>
		/// Starts at 200, the same number that the JSON serializer passes as this property's
		/// default.
		/// </summary>
		private double _maximumDistance = 200;
		public double MaximumDistance 
		{
			get { return _maximumDistance; }
			set
			{
				_maximumDistance = value;
				RaisePropertyChanged(_xml_element_MaximumDistance);
			}
		}
		/// <summary>
		/// Starts at 3, the same number that the JSON serializer passes as this property's default.
		/// </summary>
		private double _minimumDistance = 3;
		public double MinimumDistance 
		{
			get { return _minimumDistance; }
			set
			{
				_minimumDistance = value;
				RaisePropertyChanged(_xml_element_MinimumDistance);
			}
		}

		#region Xml Serialization
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			// Geometry elements go through ReadGeometryElement, typed to the field's geometry
			// class. The doubles go through ReadBasicElement.
			if (reader.Name == _xml_element_Observer) { _observer = reader.ReadGeometryElement<MapPoint>(); return true; }
			if (reader.Name == _xml_element_Targets) { _targets = reader.ReadGeometryElement<Multipoint>(); return true; }
			if (reader.Name == _xml_element_MaximumDistance) { _maximumDistance = reader.ReadBasicElement<double>(); return true; }
			if (reader.Name == _xml_element_MinimumDistance) { _minimumDistance = reader.ReadBasicElement<double>(); return true; }
			// Returns false when neither the base class nor this class recognizes the element,
			// leaving every field unchanged.
			return false;
		}

		/// <exclude/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// The write order here mirrors the read checks above, although reading matches
			// elements by name and does not depend on position.
			writer.WriteGeometryElement<MapPoint>(_xml_element_Observer, _observer, false);
			writer.WriteGeometryElement<Multipoint>(_xml_element_Targets, _targets, false);
			writer.WriteElement<double>(_xml_element_MaximumDistance, _maximumDistance, false);
			writer.WriteElement<double>(_xml_element_MinimumDistance, _minimumDistance, false);
		}
		#endregion Xml Serialization

		#region Json (De)Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The geometries are added with AddExternalObjectProperty and take no default value,
			// while each double passes the same number as its initializer, 200 or 3.
			jObject.AddExternalObjectProperty(_json_property_observer, _observer, settings);
			jObject.AddExternalObjectProperty(_json_property_targets, _targets, settings);
			jObject.AddValueProperty(_json_property_maximumDistance, _maximumDistance, 200, settings);
			jObject.AddValueProperty(_json_property_minimumDistance, _minimumDistance, 3, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The type argument names the geometry class to build from the JSON, and the ref
			// argument lets the helper assign the field without going through the setter.
			jObject.TrySetExternalObjectMember<MapPoint>(_json_property_observer, ref _observer);
			jObject.TrySetExternalObjectMember<Multipoint>(_json_property_targets, ref _targets);
			jObject.TrySetSimpleMember(_json_property_maximumDistance, ref _maximumDistance);
			jObject.TrySetSimpleMember(_json_property_minimumDistance, ref _minimumDistance);
		}

		public static CIMLineOfSightEADefinition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLineOfSightEADefinition>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <exclude/>
		public CIMLineOfSightEADefinition Clone()
		{
			// Delegates to the generic Clone extension, typed to this class.
			return this.Clone<CIMLineOfSightEADefinition>();

		}
		#endregion Json (De)Serialization

		#region Binary (De)Serialization
		internal static Guid CLSID { get; } = new Guid("{2CC673C4-E375-46A3-A190-2C423C4C4C93}");
		internal override void Deserialize(BinaryReader reader)
		{
			// The CLSID is not read here, so the caller must already have consumed it. Each
			// geometry is read into its field by ref, and then the two 8-byte doubles follow in
			// the same order that Serialize writes them.
			base.Deserialize(reader);
			BinaryUtil.ReadGeometry(ref _observer, reader);
			BinaryUtil.ReadGeometry(ref _targets, reader);
			_maximumDistance = reader.ReadDouble();
			_minimumDistance = reader.ReadDouble();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passes false so the base class writes no GUID of its own, and only this class's
			// CLSID comes before the data.
			base.Serialize(writer, writeCLSID: false);
			BinaryUtil.WriteGeometry(_observer, writer);
			BinaryUtil.WriteGeometry(_targets, writer);
			// Writes the maximum distance before the minimum distance, matching the order of the
			// two ReadDouble calls in Deserialize.
			writer.Write(_maximumDistance);
			writer.Write(_minimumDistance);
		}

		#endregion Binary (De)Serialization

		#region ToString

		#endregion ToString
	}
}
