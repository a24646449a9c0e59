namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// A cloud drive account of this machine as the engine lists it (a JSON object): the name its
  /// OAuth connection takes and the account's e-mail.
  /// </summary>
  public class OneDriveItem
  {
    public string DisplayName { get; set; }

    public string UserEmail { get; set; }
  }
}
