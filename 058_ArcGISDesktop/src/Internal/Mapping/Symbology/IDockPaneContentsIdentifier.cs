namespace ArcGIS.Desktop.Internal.Mapping.Symbology;

/// <summary>
/// Identifies what a dock pane is showing, so a caller can tell whether it already has the expected
/// content.
/// </summary>
public interface IDockPaneContentsIdentifier
{
    string ID { get; }
}
