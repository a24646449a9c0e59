/*
 * Describes a field whose value is a statistic computed over another field, keeping the source
 * field name and the statistic type. The same two values go through three formats: XML elements,
 * JSON properties and a binary stream. In each format they come after what CIMFieldDescription
 * reads or writes. Setters raise change notification under the XML element name, which is the same
 * as the property name. Binary reading and writing must keep one order: base data, then the name
 * string, then the statistic as a 32-bit integer.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Shared;
using ArcGIS.Shared.Internal;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMAggregateField : CIMFieldDescription
	{
		/// <summary>
		/// Identifies this type; Serialize writes it ahead of the record's data when writeCLSID is
		/// true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("1EAB8003-29B9-4213-8103-D9FF6E2DBBEF");

		#region Xml Element Name Constants

		private const string _xml_element_AggregatedFieldName = @"AggregatedFieldName";
		private const string _xml_element_StatisticType = @"StatisticType";

		#endregion

		#region Private Fields

		private string _aggregatedFieldName;
		private esriDataStatType _statisticType;
		#endregion

		#region Constructor

		public CIMAggregateField() { }

		#endregion

		#region Public Properties

		/// <exclude/>
		public string AggregatedFieldName
		{
			get { return _aggregatedFieldName; }
			set { _aggregatedFieldName = value; RaisePropertyChanged(_xml_element_AggregatedFieldName); }
		}

		/// <exclude/>
		public esriDataStatType StatisticType
		{
			get { return _statisticType; }
			set { _statisticType = value; RaisePropertyChanged(_xml_element_StatisticType); }
		}

		#endregion

		#region DataContract Serialization


		#region XML

		/// <exclude/>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base gets the first chance at each element, and only the elements it leaves are
			// matched against this type's two names.
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_AggregatedFieldName)
			{
				_aggregatedFieldName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_StatisticType)
			{
				_statisticType = reader.ReadBasicElement<esriDataStatType>();
				return true;
			}

			return false;
		}

		/// <exclude/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_AggregatedFieldName, _aggregatedFieldName, false);
			writer.WriteElement(_xml_element_StatisticType, _statisticType, false);
		}

		#endregion

		#region JSON

		private const string _json_property_aggregatedFieldName = @"aggregatedFieldName";
		private const string _json_property_statisticType = @"statisticType";

		/// <exclude/>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_aggregatedFieldName, _aggregatedFieldName);
			// In JSON the enum is stored as its member name from ToString, while the binary form
			// stores its integer value.
			jObject[_json_property_statisticType] = _statisticType.ToString();
		}

		/// <exclude/>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_aggregatedFieldName, ref _aggregatedFieldName);
			JsonUtils.TrySetEnumMember(jObject, _json_property_statisticType, ref _statisticType);
		}

		/// <exclude/>
		public static CIMAggregateField FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMAggregateField>(json, settings);
		}

		/// <exclude/>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <exclude/>
		public CIMAggregateField Clone()
		{
			return ProJsonUtils.Clone<CIMAggregateField>(this);
		}

		#endregion

		#region Binary

		/// <exclude/>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_aggregatedFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The cast accepts any Int32, so a number with no matching esriDataStatType member
			// still becomes a value of the enum.
			_statisticType = (esriDataStatType)reader.ReadInt32();
		}

		/// <exclude/>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The Guid goes first, then the base data with writeCLSID false, then this type's
			// fields in the order Deserialize reads them.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_aggregatedFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_statisticType));
		}

		#endregion

		#endregion
	}
}
