/*
 * Stores the begin, end and middle cut lengths and the invert flag as a binary record after the
 * base effect's fields. Deserialize must read in exactly the order Serialize writes, which is
 * three doubles and then the flag. Deserialize reads no CLSID, so the caller must consume any GUID
 * before calling it.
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
	public partial class CIMGeometricEffectCut
	{
		internal static Guid CLSID { get; } = new Guid("96DAADAA-05F8-4F80-B58A-5D936699D604");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			this._beginCut = reader.ReadDouble();
			this._endCut = reader.ReadDouble();
			this._middleCut = reader.ReadDouble();
			this._invert = BinaryUtil.ReadVariantBool(reader);

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(this._beginCut);
			writer.Write(this._endCut);
			writer.Write(this._middleCut);
			BinaryUtil.WriteVariantBool(this._invert, writer);

		}
	}
}
