using System;
using Newtonsoft.Json.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	// A placement type used to place markers along a line.

	public class CIMMarkerPlacementOnLine : CIMMarkerStrokePlacement
	{
		private const string _xml_element_RelativeTo = @"RelativeTo";
		private const string _xml_element_StartPointOffset = @"StartPointOffset";

		/// <summary>
		/// The JSON names are camelCase while the XML names are PascalCase; both must stay fixed
		/// for saved data to load.
		/// </summary>
		private const string _json_property_relativeTo = @"relativeTo";
		private const string _json_property_startPointOffset = @"startPointOffset";

		private PlacementOnLineRelativeTo _relativeTo;
		private double _startPointOffset;

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMMarkerPlacementOnLine"/> class.
		/// </summary>
		public CIMMarkerPlacementOnLine() { }

		static internal Guid CLSID { get; } = new Guid(@"fea3bf47-64ed-40e4-9773-633b67f89b56");

		/// <summary>
		/// pass through to base ReadXmlElement and then for this class contents
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are tried first, then the two fields owned by this class.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_RelativeTo)
			{
				_relativeTo = reader.ReadBasicElement<PlacementOnLineRelativeTo>();
				return true;
			}
			if (reader.Name == _xml_element_StartPointOffset)
			{
				_startPointOffset = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// pass through to base WriteXmlElements and then this class contents
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_RelativeTo, _relativeTo, false);
			writer.WriteElement(_xml_element_StartPointOffset, _startPointOffset, false);
		}

		/// <summary>
		/// Determines whether the marker is placed at the start or end of the feature. Default is line start.
		/// </summary>
		public PlacementOnLineRelativeTo RelativeTo
		{
			get
			{ return _relativeTo; }
			set
			{ _relativeTo = value; RaisePropertyChanged(_xml_element_RelativeTo); }
		}

		/// <summary>
		/// If the placement is relative to the start or end of the feature, the start / end of the line will be moved by this amount along the line (See ArcGIS Pro documentation for more information on how the value is used).
		/// </summary>
		public double StartPointOffset
		{
			get
			{ return _startPointOffset; }
			set
			{ _startPointOffset = value; RaisePropertyChanged(_xml_element_StartPointOffset); }
		}

		/// <summary>
		/// pass through to base Serialize and then this class contents
		/// </summary>
		/// <param name="jObject"></param>
		/// <param name="settings"></param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The enum is always written by name, whatever its value, while the offset below is
			// left out at its default of 0 when settings allow.
			jObject[_json_property_relativeTo] = _relativeTo.ToString();
			jObject.AddValueProperty(_json_property_startPointOffset, _startPointOffset, (double)0, settings);
		}

		/// <summary>
		/// pass through to base Deserialize and then this class contents
		/// </summary>
		/// <param name="jObject"></param>
		/// <param name="settings"></param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// An absent or unset property leaves the current value, which for a new instance is
			// the enum's zero value and 0.
			jObject.TrySetEnumMember(_json_property_relativeTo, ref _relativeTo);
			jObject.TrySetSimpleMember(_json_property_startPointOffset, ref _startPointOffset);
		}

		/// <summary>
		/// FromJson method to build a CIMMarkerPlacementOnLine
		/// </summary>
		public static CIMMarkerPlacementOnLine FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerPlacementOnLine>(json, settings);
		}

		/// <summary>
		/// ToJson method for this class instance
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clone this CIMMarkerPlacementOnLine
		/// </summary>
		/// <returns>Cloned CIMMarkerPlacementOnLine</returns>
		public CIMMarkerPlacementOnLine Clone()
		{
			return ProJsonUtils.Clone<CIMMarkerPlacementOnLine>(this);
		}

		#region ICIMPersist interface
		/// <summary>
		/// Pass through to base Deserialize then this class contents
		/// </summary>
		/// <param name="reader"></param>
		internal override void Deserialize(BinaryReader reader)
		{
			// Must read in the same order as Serialize writes: base data, then the enum as a
			// 32-bit integer, then the offset as a double.
			base.Deserialize(reader);
			// _relativeTo
			_relativeTo = (PlacementOnLineRelativeTo)reader.ReadInt32();
			// _startPointOffset
			_startPointOffset = reader.ReadDouble();
		}

		/// <summary>
		/// Pass through to base Serialize then this class contents
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="writeCLSID"></param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written only at the top level; the base receives false so its own
			// marker is never added.
			if (writeCLSID)
				writer.WriteGuid(CLSID);
			// pass through to the base
			base.Serialize(writer, false);
			// _relativeTo
			writer.Write(Convert.ToInt32(_relativeTo));
			// _startPointOffset
			writer.Write(_startPointOffset);
		}

		#endregion
	}
}
