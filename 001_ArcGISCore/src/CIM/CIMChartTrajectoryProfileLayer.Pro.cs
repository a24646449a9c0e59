using ArcGIS.Core.Internal.CIM;
using System;
using System.IO;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM Definition of a layer used in a Trajectory Profile Chart.
  ///
  /// Trajectory layer  provide a point cloud in the profile chart and can define a elevation range of a feature.
  /// </summary>
  public partial class CIMChartTrajectoryProfileLayer
  {
    #region Overrides

    /// <summary>
    /// Binary type tag for this layer; it differs from the feature's even though their fields
    /// overlap.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("66cea69d-be42-400d-bba5-d136f7270d1a");

    /// <summary>
    /// Deserialize a <see cref="CIMChartTrajectoryProfileLayer"/> object from its Pro binary representation
    /// </summary>
    /// <param name="reader">Stream reader to pull data from</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The URI comes first in the binary layout, ahead of the ID, unlike the feature type.
      this._uRI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

      this._iD = reader.ReadInt64();

      this._symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;

      this._label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

      this._enabled = BinaryUtil.ReadVariantBool(reader);
    }

    /// <summary>
    /// Serialize a <see cref="CIMChartTrajectoryProfileLayer"/> object to its Pro binary representation
    /// </summary>
    /// <param name="writer">Stream writer to push data to</param>
    /// <param name="writeCLSID">Flag indicating whether we should write the CLSID with this object</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The CLSID, when written, precedes the base data and this class's fields.
      base.Serialize(writer, false);

      // Both strings use the character-count prefix; Deserialize reads them the same way.
      BinaryUtil.WriteString(this._uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(this._iD);
      BinaryUtil.WriteCIMObject(this._symbol, writer);
      BinaryUtil.WriteString(this._label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(this._enabled, writer);
    }
    #endregion
  }
}
