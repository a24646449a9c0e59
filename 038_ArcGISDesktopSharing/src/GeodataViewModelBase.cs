using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// The geodata pages: a geodata source shared as a portal item or published as a geodata service to a standalone server.
  /// </summary>
  internal abstract class GeodataViewModelBase : ServiceSourceViewModelBase
  {
    protected override eSVCServiceType ServiceKind => eSVCServiceType.GeoDataServer;

    public string SourceGeodataName => SourceName;

    // The server offers geodata services.
    public bool IsGeodataSupportedByServerVersion => SelectedFederatedServer?.ServerTypes?.Contains("GeoDataServer", System.StringComparison.OrdinalIgnoreCase) == true;

    public virtual bool UpdateSharingPaneMessage() => CheckSignedIn();

    public abstract string LoadMetadataFromGeodataTooltip { get; }
  }
}
