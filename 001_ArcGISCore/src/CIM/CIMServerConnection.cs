/*
 * Abstract base for server connection types that adds no fields of its own. Each XML, JSON and
 * binary override only forwards to CIMObject, so derived types chain through this level without
 * change. It defines no CLSID and writes no type tag of its own.
 */
using ArcGIS.Core;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using StringSizeType = ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType;
using ChartGeometryType = ArcGIS.Core.CIM.ChartGeometryType;
using EmptyChartDisplay = ArcGIS.Core.CIM.EmptyChartDisplay;
using VisualVariableType = ArcGIS.Core.CIM.VisualVariableType;
namespace ArcGIS.Core.CIM
{
	public abstract class CIMServerConnection : CIMObject
	{

		#region Constructors

		protected CIMServerConnection()
		{
		}

		#endregion

		#region Public properties

		#endregion

		#region Private Fields

		#endregion

		#region XML Serialization

		// override called by DataReaderImpl
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// Always false at this level, because it owns no elements; unknown names go back to
			// the caller.
			return false;
		}

		// override called by DataWriterImpl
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

		#endregion


		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Passes false to base even when writeCLSID is true. The type tag is written by the
			// concrete derived class before it calls down to this level.
			base.Serialize(writer, false);
		}

		#endregion

	}
}
