/*
 * Base type for activity CIM objects that adds no data of its own: every XML, JSON and binary hook
 * just forwards to CIMObject, so a derived type's overrides build on exactly what the base reads
 * and writes.
 */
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
	public abstract class CIMActivity : CIMObject
	{
		#region DataContract Serialization


		#region XML

		/// <exclude/>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// This type has no elements of its own, so any element the base does not claim is
			// reported as unhandled by returning false.
			if (base.ReadXmlElement(reader)) return true;

			return false;
		}

		/// <exclude/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}

		#endregion

		#region JSON

		/// <exclude/>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}

		/// <exclude/>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}

		#endregion

		#region Binary

		/// <exclude/>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}

		/// <exclude/>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// False is passed on whatever writeCLSID holds, because this abstract type defines no
			// CLSID to write.
			base.Serialize(writer, false);
		}

		#endregion

		#endregion
	}
}
