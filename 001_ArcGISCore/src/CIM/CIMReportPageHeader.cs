/*
 * Represents a report page header with no members beyond those of CIMReportSectionElement. Each
 * serialization override passes straight through to the base. The binary writer differs only in
 * putting this class's own CLSID in front of the inherited data.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{

	public class CIMReportPageHeader : CIMReportSectionElement
	{
		#region Xml Serialization
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// This class has no element names of its own, so whatever the base rejects comes back
			// as false.
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

		}

		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

		}

		#endregion Json Serialization


		#region Public Methods

		public static CIMReportPageHeader FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMReportPageHeader>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMReportPageHeader Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary Serialization

		internal static Guid CLSID { get; } = new Guid("638C5AB1-356A-444A-8B86-56656A87510F");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

		}

		internal override void Serialize(BinaryWriter writer, Boolean writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			// The base receives false so that the header's CLSID is the only GUID in front of the
			// section fields. Reading does not consume any GUID in this class.
			base.Serialize(writer, false);

		}

		#endregion
	}
}
