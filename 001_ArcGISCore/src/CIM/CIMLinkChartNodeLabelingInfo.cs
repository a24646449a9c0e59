/*
 * Represents link chart node labeling, adding no data of its own to the inherited labeling
 * settings. Every read and write override only forwards to the base class, so XML, JSON and binary
 * content match the base. The one difference is the binary writer, which puts this type's own
 * identifier in front when asked to.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public class CIMLinkChartNodeLabelingInfo : CIMLinkChartLabelingInfo
	{
		/// <summary>
		/// When requested, this identifier precedes the binary data, marking it as node labeling
		/// rather than the base type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(78502824, 49742, 18898, 140, 174, 25, 174, 94, 190, 36, 27);
		
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}
		
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		
		public static CIMLinkChartNodeLabelingInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLinkChartNodeLabelingInfo>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMLinkChartNodeLabelingInfo Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}

		/// <summary>
		/// The base is passed false so that only this type's identifier is written, not the base
		/// type's as well.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

		}
	}
}
