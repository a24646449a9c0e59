using System;
using Newtonsoft.Json.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	// A placement type used to place markers at a ratio along a line. For example, 0.9 0.95 0.98 [shows a marker at 90%, 95%, 98% along each line].

	public class CIMMarkerPlacementAtRatioPositions : CIMMarkerStrokePlacement
	{
		/// <summary>
		/// The XML element names also serve as the property-changed names raised by the setters, so
		/// renaming one changes both the saved XML and change notifications.
		/// </summary>
		private const string _xml_element_BeginPosition = @"BeginPosition";
		private const string _xml_element_EndPosition = @"EndPosition";
		private const string _xml_element_FlipFirst = @"FlipFirst";
		private const string _xml_element_PositionArray = @"PositionArray";

		private const string _json_property_beginPosition = @"beginPosition";
		private const string _json_property_endPosition = @"endPosition";
		private const string _json_property_flipFirst = @"flipFirst";
		private const string _json_property_positionArray = @"positionArray";

		private double _beginPosition;
		/// <summary>
		/// Defaults to true, matching the JSON default and the binary read fallback, so a missing
		/// value reads back as flipped.
		/// </summary>
		private bool _flipFirst = true;
		private double _endPosition;
		private double[] _positionArray;

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMMarkerPlacementAtRatioPositions"/> class.
		/// </summary>
		public CIMMarkerPlacementAtRatioPositions() { }

		static internal Guid CLSID { get; } = new Guid(@"ee521d3d-a558-479c-b23c-a8a9ae105d3e");

		/// <summary>
		/// pass through to base ReadXmlElement and then for this class contents
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element; only names it does not claim
			// fall through to the checks below.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_BeginPosition)
			{
				_beginPosition = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_EndPosition)
			{
				_endPosition = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_FlipFirst)
			{
				_flipFirst = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_PositionArray)
			{
				_positionArray = reader.ReadCIMSimpleArrayElement<double>();
				return true;
			}
			// Returning false tells the caller this element belongs to neither this class nor its
			// base.
			return false;
		}

		/// <summary>
		/// pass through to base WriteXmlElements and then this class contents
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Element order here has no effect on reading, because reading matches by element name
			// rather than position.
			writer.WriteElement(_xml_element_BeginPosition, _beginPosition, false);
			writer.WriteElement(_xml_element_EndPosition, _endPosition, false);
			writer.WriteElement(_xml_element_FlipFirst, _flipFirst, false);
			writer.WriteArrayElement(_xml_element_PositionArray, _positionArray, false);
		}

		/// <summary>
		/// The ratio of the line where the placement of the markers begins.
		/// </summary>
		public double BeginPosition
		{
			get
			{ return _beginPosition; }
			set
			{ _beginPosition = value; RaisePropertyChanged(_xml_element_BeginPosition); }
		}

		/// <summary>
		/// The ratio of the line where the placement of the markers ends.
		/// </summary>
		public double EndPosition
		{
			get
			{ return _endPosition; }
			set
			{ _endPosition = value; RaisePropertyChanged(_xml_element_EndPosition); }
		}

		/// <summary>
		/// Whether to flip the first marker at every position to face in the opposite direction.
		/// </summary>
		public bool FlipFirst
		{
			get
			{ return _flipFirst; }
			set
			{ _flipFirst = value; RaisePropertyChanged(_xml_element_FlipFirst); }
		}

		/// <summary>
		/// A set of 0.0-1.0 values representing the positions of markers along the ISymbolLayers (ordered from the start point).
		/// </summary>
		public double[] PositionArray
		{
			get
			{ return _positionArray; }
			set
			{ _positionArray = value; RaisePropertyChanged(_xml_element_PositionArray); }
		}

		/// <summary>
		/// pass through to base Serialize and then this class contents
		/// </summary>
		/// <param name="jObject"></param>
		/// <param name="settings"></param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The third argument is the default value; with settings that omit defaults, an
			// unchanged value is left out, and the field's initial value is kept when it is read
			// back.
			jObject.AddValueProperty(_json_property_beginPosition, _beginPosition, (double)0, settings);
			jObject.AddValueProperty(_json_property_endPosition, _endPosition, (double)0, settings);
			// The default passed here is true, unlike the zero defaults above, to match the
			// field's initial value.
			jObject.AddValueProperty(_json_property_flipFirst, _flipFirst, (bool)true, settings);
			jObject.AddSimpleArrayProperty(_json_property_positionArray, _positionArray);
		}

		/// <summary>
		/// pass through to base Deserialize and then this class contents
		/// </summary>
		/// <param name="jObject"></param>
		/// <param name="settings"></param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each TrySet call leaves the field unchanged when the property is absent, so omitted
			// defaults survive a round trip.
			jObject.TrySetSimpleMember(_json_property_beginPosition, ref _beginPosition);
			jObject.TrySetSimpleMember(_json_property_endPosition, ref _endPosition);
			jObject.TrySetSimpleMember(_json_property_flipFirst, ref _flipFirst);
			jObject.TrySetSimpleArrayMember(_json_property_positionArray, ref _positionArray);
		}

		/// <summary>
		/// FromJson method to build a CIMMarkerPlacementAtRatioPositions
		/// </summary>
		public static CIMMarkerPlacementAtRatioPositions FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerPlacementAtRatioPositions>(json, settings);
		}

		/// <summary>
		/// ToJson method for this class instance
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clone this CIMMarkerPlacementAtRatioPositions
		/// </summary>
		/// <returns>Cloned CIMMarkerPlacementAtRatioPositions</returns>
		public CIMMarkerPlacementAtRatioPositions Clone()
		{
			// Copies through serialization, so the clone shares no array with this instance.
			return ProJsonUtils.Clone<CIMMarkerPlacementAtRatioPositions>(this);
		}

		#region ICIMPersist interface
		/// <summary>
		/// Pass through to base Deserialize then this class contents
		/// </summary>
		/// <param name="reader"></param>
		internal override void Deserialize(BinaryReader reader)
		{
			// Binary fields carry no names, so these reads must stay in the same order and types
			// as the writes in Serialize.
			base.Deserialize(reader);
			// _beginPosition
			_beginPosition = reader.ReadDouble();
			// _endPosition
			_endPosition = reader.ReadDouble();
			// _flipFirst
			_flipFirst = reader.ReadVariantBool(true);
			// _positionArray
			_positionArray = reader.ReadDoubleArray();
		}

		/// <summary>
		/// Pass through to base Serialize then this class contents
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="writeCLSID"></param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes its CLSID; the base is always called with false so
			// one stream holds a single type marker.
			if (writeCLSID)
				writer.WriteGuid(CLSID);
			// pass through to the base
			base.Serialize(writer, false);
			// _beginPosition
			writer.Write(_beginPosition);
			// _endPosition
			writer.Write(_endPosition);
			// _flipFirst
			writer.WriteVariantBool(_flipFirst);
			// _positionArray
			writer.WriteSimpleArray(_positionArray);
		}

		#endregion
	}
}
