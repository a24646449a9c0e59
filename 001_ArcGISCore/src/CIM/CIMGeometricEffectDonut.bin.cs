/*
 * Writes and reads the donut method, offset option and width as a binary record after the base
 * effect's fields. Both enums are written as Int32 values and read back by cast, so their numeric
 * values, not their names, carry meaning here. The method and option reads must stay in the order
 * they are written.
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
	public partial class CIMGeometricEffectDonut
	{
		internal static Guid CLSID { get; } = new Guid("B296195A-A563-4618-BF80-E8560C0E3D13");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			this._method = (GeometricEffectDonutMethod)reader.ReadInt32();
			this._option = (GeometricEffectOffsetOption)reader.ReadInt32();
			this._width = reader.ReadDouble();

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(Convert.ToInt32(this._method));
			writer.Write(Convert.ToInt32(this._option));
			writer.Write(this._width);

		}
	}
}
