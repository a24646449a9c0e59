#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.Assistant
{
    /// <summary>What the active portal is, as the readiness checks tell it apart.</summary>
    internal enum PortalStatus
    {
        NotActive,
        Online,
        Enterprise,
    }
}
