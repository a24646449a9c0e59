/*
 * Holds two integer arrays of discrete voxel statistics, the most frequent values and their
 * counts, on top of the inherited statistics, and converts them to and from XML and JSON. Each
 * property setter stores its array and then raises a change notification named after the matching
 * XML element constant. The XML and JSON read paths let the base class go first and then fill the
 * two fields directly, so loading raises no notifications. The write paths emit base content
 * before these two arrays.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents discrete voxel data statistics. Discrete data that can be used without scaling or interpolation has discrete statistics. Examples are categorical data or integer-based data.
	/// </summary>
	public class CIMVoxelDiscreteStatistics : CIMVoxelStatistics
	{
		#region Member Variables

		private const string _xml_element_MostFrequentValues = "MostFrequentValues";
		private const string _xml_element_MostFrequentValuesCounts = "MostFrequentValuesCounts";

		private const string _json_property_mostFrequentValues = "mostFrequentValues";
		private const string _json_property_mostFrequentValuesCounts = "mostFrequentValuesCounts";

		/// <summary>
		/// The two arrays are stored independently, and nothing in this class ties their lengths or
		/// positions together, so any pairing of a value with its count depends on whoever fills
		/// them.
		/// </summary>
		private int[] _mostFrequentValues;
		private int[] _mostFrequentValuesCounts;

		#endregion Member Variables

		#region Properties

		/// <summary>
		/// Gets or sets the most frequent values. 
		/// </summary>
		/// <value>
		/// The most frequent values.
		/// </value>
		public int[] MostFrequentValues
		{
			get { return _mostFrequentValues; }
			set
			{
				_mostFrequentValues = value;
				RaisePropertyChanged(_xml_element_MostFrequentValues);
			}
		}

		/// <summary>
		/// Gets or sets the most frequent values counts. 
		/// </summary>
		/// <value>
		/// The most frequent values counts.
		/// </value>
		public int[] MostFrequentValuesCounts
		{
			get { return _mostFrequentValuesCounts; }
			set
			{
				_mostFrequentValuesCounts = value;
				RaisePropertyChanged(_xml_element_MostFrequentValuesCounts);
			}
		}

		#endregion Properties

		#region Method - Xml

		/// <summary>
		/// Returns true when the current element was consumed, either by the base class or by one
		/// of the two array branches, and false for any other name. Matching is by element name, so
		/// the two arrays may appear in either order in the input.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_MostFrequentValues)
			{
				_mostFrequentValues = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_MostFrequentValuesCounts)
			{
				_mostFrequentValuesCounts = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Base elements are written first, then the values array, then the counts array.
			writer.WriteArrayElement(_xml_element_MostFrequentValues, _mostFrequentValues);
			writer.WriteArrayElement(_xml_element_MostFrequentValuesCounts, _mostFrequentValuesCounts);
		}

		public static CIMVoxelDiscreteStatistics FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMVoxelDiscreteStatistics>(xml);
		}

		public override string ToXml()
		{
			return this.ToXml<CIMVoxelDiscreteStatistics>();
		}
		#endregion Method - Xml


		#region Method - Json

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddSimpleArrayProperty(_json_property_mostFrequentValues, _mostFrequentValues);
			jObject.AddSimpleArrayProperty(_json_property_mostFrequentValuesCounts, _mostFrequentValuesCounts);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Base properties are read first, then both arrays are assigned by reference straight
			// into the fields, which bypasses the setters and their notifications.
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleArrayMember(_json_property_mostFrequentValues, ref _mostFrequentValues);
			jObject.TrySetSimpleArrayMember(_json_property_mostFrequentValuesCounts, ref _mostFrequentValuesCounts);
		}

		public static CIMVoxelDiscreteStatistics FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMVoxelDiscreteStatistics>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion Method - Json

		public CIMVoxelDiscreteStatistics()
		{
		}
	}
}
