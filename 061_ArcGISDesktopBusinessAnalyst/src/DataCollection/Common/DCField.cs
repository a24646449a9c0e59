using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  /// <summary>
  /// A data collection variable as data items carry it: the description that the engine gives for
  /// the field.
  /// </summary>
  internal class DCField
  {
    public DCField(IDCField field)
    {
      FieldInfo = field.FieldInfo;
    }

    public DataCollectionField FieldInfo { get; }
  }
}
