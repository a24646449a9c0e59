/*
 * Serves as an abstract base for knowledge graph spatial merge types and adds no fields of its
 * own. Every XML, JSON and binary override only delegates to CIMObject. Subclasses such as the
 * intersect type therefore inherit plain base behaviour at this level.
 */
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
	/// <summary>
 /// Knowledge graph spatial merge
 /// </summary>
	public abstract class CIMKnowledgeGraphSpatialMerge : CIMObject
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

			// No element belongs to this level, so anything the base does not claim is reported as
			// unread.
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
		#endregion


		#region Binary constants

		#endregion

		#region Binary methods

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// This level has no identifier, so it ignores writeCLSID and passes false. A concrete
			// subclass writes its own identifier before calling down.
			base.Serialize(writer, false);
		}
		#endregion
	}
}
