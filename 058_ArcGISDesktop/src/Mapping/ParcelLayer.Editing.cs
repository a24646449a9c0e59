using ArcGIS.Core.Data.Parcels;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class ParcelLayer
  {
    /// <summary>The parcel fabric the layer draws, opened from the layer's data connection (null when it names none).</summary>
    public ParcelFabric GetParcelFabric() => OpenDatasetOfDataConnection<ParcelFabric>();
  }
}
