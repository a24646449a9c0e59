/*
 * Writes and reads the dash settings as a binary record after the base fields. The record holds a
 * double offset, the dash template array, the line ending as an Int32, the along-line offset and
 * the control-point ending as an Int32. Both methods must keep this order. The two ending fields
 * share the LineDashEnding type, so the types alone would not catch a mix-up of the two.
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
	public partial class CIMGeometricEffectDashes
	{
		internal static Guid CLSID { get; } = new Guid("7333B8AE-39AA-48BA-AD7D-1A855EB1BB6D");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			this._customEndingOffset = reader.ReadDouble();
			this._dashTemplate = BinaryUtil.ReadDoubleArray(reader);
			this._lineDashEnding = (LineDashEnding)reader.ReadInt32();
			this._offsetAlongLine = reader.ReadDouble();
			this._controlPointEnding = (LineDashEnding)reader.ReadInt32();

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(this._customEndingOffset);
			BinaryUtil.WriteSimpleArray(this._dashTemplate, writer);
			writer.Write(Convert.ToInt32(this._lineDashEnding));
			writer.Write(this._offsetAlongLine);
			writer.Write(Convert.ToInt32(this._controlPointEnding));

		}
	}
}
