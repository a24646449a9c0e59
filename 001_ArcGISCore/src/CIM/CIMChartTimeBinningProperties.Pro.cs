using ArcGIS.Core.Internal.CIM;
using System;
using System.IO;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM definition of Time Binning properties for a time-enabled chart
  /// </summary>
  public partial class CIMChartTimeBinningProperties
  {
    #region Overrides

    /// <summary>
    /// Identifies this type in the binary format; changing it prevents existing binary data from
    /// resolving to this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("46555efa-f9e6-449d-aecd-8c749334a684");

    /// <summary>
    /// Deserialize a <see cref="CIMChartTimeBinningProperties"/> object from its Pro binary representation
    /// </summary>
    /// <param name="reader">Stream reader to pull data from</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // Fields are read in exactly the order Serialize writes them; the two must stay in step.
      base.Deserialize(reader);

      // Enums are stored as 32-bit integers, so reordering or renumbering enum members changes the
      // meaning of stored data.
      this._timeAggregationType = (ChartTimeAggregationType)reader.ReadInt32();

      // A stored object of some other type yields null here because of the "as" cast.
      this._referenceTime = BinaryUtil.ReadCIMObject(reader) as TimeInstant;

      this._timeIntervalUnits = (esriTimeUnits)reader.ReadInt32();

      this._timeIntervalSize = reader.ReadDouble();

      this._calculateAutomaticTimeInterval = BinaryUtil.ReadVariantBool(reader);

      this._trimIncompleteTimeInterval = BinaryUtil.ReadVariantBool(reader);
    }

    /// <summary>
    /// Serialize a <see cref="CIMChartTimeBinningProperties"/> object to its Pro binary representation
    /// </summary>
    /// <param name="writer">Stream writer to push data to</param>
    /// <param name="writeCLSID">Flag indicating whether we should write the CLSID with this object</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base part is written without its own CLSID, since one identifier already precedes the
      // whole object.
      base.Serialize(writer, false);

      writer.Write(Convert.ToInt32(this._timeAggregationType));
      BinaryUtil.WriteCIMObject(this._referenceTime, writer);
      writer.Write(Convert.ToInt32(this._timeIntervalUnits));
      writer.Write(this._timeIntervalSize);
      BinaryUtil.WriteVariantBool(this._calculateAutomaticTimeInterval, writer);
      BinaryUtil.WriteVariantBool(this._trimIncompleteTimeInterval, writer);
    }

    #endregion
  }
}
