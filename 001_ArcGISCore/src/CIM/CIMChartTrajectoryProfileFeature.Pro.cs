using ArcGIS.Core.Internal.CIM;
using System;
using System.IO;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM Definition of an individual trajectory feature in a Trajectory Profile Chart.
  /// </summary>
  public partial class CIMChartTrajectoryProfileFeature
  {
    #region Overrides

    /// <summary>
    /// Type tag for the binary format; it must remain unique and unchanged.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("5b2b95b3-bfcb-4655-9cd3-d168ae4584ab");

    /// <summary>
    /// Deserialize a <see cref="CIMChartTrajectoryProfileFeature"/> object from its Pro binary representation
    /// </summary>
    /// <param name="reader">Stream reader to pull data from</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Both IDs are stored as 64-bit integers; their read order must match the writes in
      // Serialize.
      this._iD = reader.ReadInt64();

      this._symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;

      // The label is length-prefixed by character count, and the writer must use the same size
      // type.
      this._label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

      this._enabled = BinaryUtil.ReadVariantBool(reader);

      this._trajectoryID = reader.ReadInt64();
    }

    /// <summary>
    /// Serialize a <see cref="CIMChartTrajectoryProfileFeature"/> object to its Pro binary representation
    /// </summary>
    /// <param name="writer">Stream writer to push data to</param>
    /// <param name="writeCLSID">Flag indicating whether we should write the CLSID with this object</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base writes without a CLSID because this object's CLSID is already written above.
      base.Serialize(writer, false);

      writer.Write(this._iD);
      BinaryUtil.WriteCIMObject(this._symbol, writer);
      BinaryUtil.WriteString(this._label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(this._enabled, writer);
      writer.Write(this._trajectoryID);
    }
    #endregion
  }
}
