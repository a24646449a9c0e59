using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using BinaryUtil = ArcGIS.Core.Internal.CIM.BinaryUtil;
using Newtonsoft.Json.Linq;
using System.Xml;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Base class for marker fill placements.
	/// </summary>
	public abstract class CIMMarkerFillPlacement : CIMMarkerPlacement
	{
		#region Methods

		/// <summary>
		/// Read xml element override.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns>true if read</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// This type adds no elements; every XML, JSON and binary call goes straight to
			// CIMMarkerPlacement, and false means the name is unknown there too.
			if (base.ReadXmlElement(reader))
				return true;

			return false;
		}

		/// <summary>
		/// Write xml elements override.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

		}

		/// <summary>
		/// Serialize the object to Json.
		/// </summary>
		/// <param name="jObject">The JObject defining the object.</param>
		/// <param name="settings">The JsonSerializerSettings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

		}

		/// <summary>
		/// Deserialize the object from Json.
		/// </summary>
		/// <param name="jObject">The JObject defining the object.</param>
		/// <param name="settings">The JsonSerializerSettings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

		}

		/// <summary>
		/// Deserialize the object from a BinaryReader.
		/// </summary>
		/// <param name="reader">The BinaryReader.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// With no fields of its own, it reads exactly the bytes CIMMarkerPlacement wrote.
			base.Deserialize(reader);
		}

		/// <summary>
		/// Serialize the object to a BinaryWriter.
		/// </summary>
		/// <param name="writer">The BinaryWriter.</param>
		/// <param name="writeCLSID">if set to <c>true</c> [CLSID written].</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The binary layout is identical to CIMMarkerPlacement's; false keeps this layer from
			// writing a class id.
			base.Serialize(writer, false);
		}

		#endregion Methods
	}
}
