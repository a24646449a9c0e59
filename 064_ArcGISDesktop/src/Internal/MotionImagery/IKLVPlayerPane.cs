namespace ArcGIS.Desktop.Internal.MotionImagery
{
    /// <summary>
    /// Pane of a KLV player: besides the player pane's contract it shows or hides the metadata
    /// display.
    /// </summary>
    public interface IKLVPlayerPane : IPlayerPane
    {
        void EnableMetadataDisplay(bool enable);
    }
}
