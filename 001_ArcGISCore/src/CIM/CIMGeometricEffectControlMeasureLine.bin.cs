/*
 * Writes and reads this effect's rule and width as a flat binary record that follows the base
 * effect's fields. The two methods must keep the same field order, because the stream holds no
 * names.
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
	public partial class CIMGeometricEffectControlMeasureLine
	{
		internal static Guid CLSID { get; } = new Guid("C8D12E88-099A-4865-892D-1B9B8238F916");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			this._rule = (GeometricEffectControlMeasureLineRule)reader.ReadInt32();
			this._width = reader.ReadDouble();

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// Passing false keeps the base call from writing its own CLSID, so only the GUID
			// above, when requested, comes before the base fields.
			base.Serialize(writer, false);

			writer.Write(Convert.ToInt32(this._rule));
			writer.Write(this._width);

		}
	}
}
