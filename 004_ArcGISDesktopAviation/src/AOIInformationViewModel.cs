/*
 * Holds the area of interest details of one map ID for display. The values can only be set through
 * InitializeAsync, and each assignment goes through SetProperty, which raises a change
 * notification for the bound view when the value differs.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation
{
  /// <summary>
  /// The details dialog (AOIInformationView) of one map ID's area of interest as the database
  /// stores it: scale, rotation, tag and whether its extent is geographic.
  /// </summary>
  internal class AOIInformationViewModel : ViewModelBase
  {
    private string _mapID;
    private double _scale;
    private double _rotation;
    private string _tag;
    private bool _useGeographicExtent;

    public string MapID
    {
      get => _mapID;
      // The setter is private, so the view cannot change the value.
      private set => SetProperty(ref _mapID, value, () => MapID);
    }

    public double Scale
    {
      get => _scale;
      private set => SetProperty(ref _scale, value, () => Scale);
    }

    public double Rotation
    {
      get => _rotation;
      private set => SetProperty(ref _rotation, value, () => Rotation);
    }

    public string Tag
    {
      get => _tag;
      private set => SetProperty(ref _tag, value, () => Tag);
    }

    public bool UseGeographicExtent
    {
      get => _useGeographicExtent;
      private set => SetProperty(ref _useGeographicExtent, value, () => UseGeographicExtent);
    }

    /// <summary>
    /// Every value is assigned synchronously, so the task returned is already complete when the
    /// call returns.
    /// </summary>
    internal Task InitializeAsync(string mapID, double scale, double rotation, string tag, bool useGeographicExtent)
    {
      MapID = mapID;
      Scale = scale;
      Rotation = rotation;
      Tag = tag;
      UseGeographicExtent = useGeographicExtent;
      return Task.CompletedTask;
    }
  }
}
