/*
 * Writes and reads the enclosing-polygon method as one Int32 after the base effect's fields, with
 * the CLSID written only when writeCLSID is true. Deserialize casts the integer back without a
 * range check, so an unknown number yields an unnamed enum value rather than an error.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
	public partial class CIMGeometricEffectEnclosingPolygon
	{
		internal static Guid CLSID { get; } = new Guid("C7D7C3A8-C09F-450D-B386-8AC11F3C4720");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			this._method = (GeometricEffectEnclosingPolygonMethod)reader.ReadInt32();

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(Convert.ToInt32(this._method));

		}
	}
}
