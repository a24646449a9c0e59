/*
 * Writes and reads deflection, origin and length as a binary record after the base fields: a
 * double, an Int32 for the origin enum, and a double. The order must match in both methods. The
 * base call gets false, so it adds no second CLSID.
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
	public partial class CIMGeometricEffectExtension
	{
		internal static Guid CLSID { get; } = new Guid("40FBE525-EF46-4E71-8BC0-448491ED0503");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			this._deflection = reader.ReadDouble();
			this._origin = (GeometricEffectExtensionOrigin)reader.ReadInt32();
			this._length = reader.ReadDouble();

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(this._deflection);
			writer.Write(Convert.ToInt32(this._origin));
			writer.Write(this._length);

		}
	}
}
