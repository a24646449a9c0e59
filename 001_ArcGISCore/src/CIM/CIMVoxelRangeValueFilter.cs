/*
 * Stores a Min and Max pair of doubles on top of the CIMVoxelFilter base and converts them to and
 * from XML, JSON and a binary stream. Both start at 0.0, and the JSON writer passes that value as
 * the third argument to AddValueProperty. Each format processes the base filter data before Min
 * and then Max. Min and Max are stored as given, and no code here compares them with each other.
 */
using System;
using System.IO;
using System.Xml;
using NJ = Newtonsoft.Json;
using NJC = Newtonsoft.Json.Converters;
using NJL = Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMVoxelRangeValueFilter : CIMVoxelFilter
	{
		private const string _xml_element_Min = "Min";
		private const string _xml_element_Max = "Max";

		private const string _json_property_min = "min";
		private const string _json_property_max = "max";

		#region Internal CLS_ID Property 
		internal static Guid CLSID { get; } = new Guid(0x9BFFCD23, 0xD2EF, 0x40D8, 0x98, 0x5E, 0xEC, 0x1E, 0xA8, 0x1B, 0x20, 0xB1);
		#endregion

		private double _min;
		private double _max;

		#region Public Properties

		public double Min
		{
			get
			{
				return _min;
			}
			set
			{
				_min = value;
				RaisePropertyChanged(_xml_element_Min);
			}
		}
		public double Max
		{
			get
			{
				return _max;
			}
			set
			{
				_max = value;
				RaisePropertyChanged(_xml_element_Max);
			}
		}
		#endregion

		#region De/serialization methods
		/// <summary>
		/// Lets CIMVoxelFilter handle its own elements first. Returns false for any name other than
		/// Min and Max.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Min)
			{
				_min = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Max)
			{
				_max = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Min, _min);
			writer.WriteElement(_xml_element_Max, _max);
		}

		#region JSON De/Serialization
		internal override void Serialize(NJL.JObject jObject,
			JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_min, _min, 0.0, settings);
			jObject.AddValueProperty(_json_property_max, _max, 0.0, settings);
		}

		internal override void Deserialize(NJL.JObject jObject,
			JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_min, ref _min);
			jObject.TrySetSimpleMember(_json_property_max, ref _max);
		}

		/// <summary>
		/// Declared new so this static factory hides the base one and returns the concrete filter
		/// type.
		/// </summary>
		public static new CIMVoxelRangeValueFilter FromJson(string json,
			JsonDeserializationSettings settings = default)
		{
			return JsonUtils.FromJson<CIMVoxelRangeValueFilter>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = default)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMVoxelRangeValueFilter Clone()
		{
			return ProJsonUtils.Clone<CIMVoxelRangeValueFilter>(this);
		}
		#endregion
		#endregion

		#region Binary De/Serialization
		/// <summary>
		/// Reads two 8-byte doubles after the base data, Min then Max, in the same order Serialize
		/// writes them. The GUID is not read here.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_min = reader.ReadDouble();
			_max = reader.ReadDouble();
		}

		/// <summary>
		/// A top-level call writes GUID, base filter data, Min, Max. Passing false means the base
		/// call is not asked to write its own GUID.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				writer.WriteGuid(CLSID);
			base.Serialize(writer, false);

			writer.Write(_min);
			writer.Write(_max);
		}
		#endregion
	}
}
