/*
 * Abstract base for voxel renderers that adds no members of its own; every override hands its XML,
 * JSON or binary work straight to CIMObject. It declares no CLSID. Its binary Serialize ignores
 * writeCLSID and always passes false to the base, so any GUID must come from a derived type before
 * it calls here.
 */
using System.IO;
using System.Xml;
using NJ = Newtonsoft.Json;
using NJC = Newtonsoft.Json.Converters;
using NJL = Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public abstract class CIMVoxelRenderer : CIMObject
	{
		#region De/serialization methods
		/// <summary>
		/// Returns false for any element the base does not claim, leaving derived types to match
		/// their own names.
		/// </summary>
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

		#region JSON De/Serialization
		internal override void Serialize(NJL.JObject jObject,
			JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}

		internal override void Deserialize(NJL.JObject jObject,
			JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		#endregion
		#endregion

		#region Binary De/Serialization
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			base.Serialize(writer, false);
		}
		#endregion
	}
}
