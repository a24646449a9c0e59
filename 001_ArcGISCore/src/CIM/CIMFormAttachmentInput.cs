/*
 * Abstract base for the inputs an attachment element can hold. It adds no fields: every XML, JSON
 * and binary method only forwards to CIMObject. The binary Serialize writes no CLSID of its own
 * and always passes false to the base, whatever writeCLSID says.
 */
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Shared.Internal.CIM;
using SJOE = ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions;
using BU = ArcGIS.Core.Internal.CIM.BinaryUtil;
namespace ArcGIS.Core.CIM {
	public abstract class CIMFormAttachmentInput : CIMObject {

		protected override bool ReadXmlElement(XmlReader reader) {
			if (base.ReadXmlElement(reader))
				return true;

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
			base.WriteXmlElements(writer);

		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
			base.Serialize(jObject, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
			base.Deserialize(jObject, settings);

		}


		internal override void Deserialize(BinaryReader reader) {
			base.Deserialize(reader);


		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) {

			base.Serialize(writer, false);

		}
	}
}
