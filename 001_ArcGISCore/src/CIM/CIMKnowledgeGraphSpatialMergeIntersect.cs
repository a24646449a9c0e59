/*
 * Represents a spatial merge that uses intersection, a concrete type with no fields beyond its
 * abstract base. All of its serializer overrides only delegate. The type is therefore
 * distinguished by its class identity: its own JSON entry points and, in binary form, its CLSID,
 * which is written ahead of the base data.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using System.Linq.Expressions;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.UtilityNetwork.Trace;

namespace ArcGIS.Core.CIM
{
	public class CIMKnowledgeGraphSpatialMergeIntersect : CIMKnowledgeGraphSpatialMerge
	{
		#region XML element constants

		#endregion

		#region XML element members

		#endregion

		#region XML properties

		#endregion

		#region XML methods

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}
		#endregion


		#region JSON property constants

		#endregion

		#region JSON methods

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}

		/// <summary>
		/// Produces this concrete type from JSON text. Settings may be omitted, and then null is
		/// passed on.
		/// </summary>
		public static CIMKnowledgeGraphSpatialMergeIntersect FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphSpatialMergeIntersect>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphSpatialMergeIntersect Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion


		#region Binary constants

		/// <summary>
		/// Fixed identifier written to the binary form. It must stay stable for data already
		/// written with it.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("9F5D3531-17D1-4D42-B32C-C022091D22D7");

		#endregion

		#region Binary methods

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}

		/// <summary>
		/// The identifier is written only when writeCLSID is true and always comes before the base
		/// data. The base receives false whatever the caller passed.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				writer.WriteGuid(CLSID);
			base.Serialize(writer, false);
		}
		#endregion
	}
}
