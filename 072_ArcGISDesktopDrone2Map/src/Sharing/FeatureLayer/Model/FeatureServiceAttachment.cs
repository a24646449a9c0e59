namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// An attachment of a feature, image or inspection that is uploaded with a feature service
    /// (what <see cref="IFeatureServiceAttachmentsShareItem.GetAttachmentForEntityAsync"/> collects).
    /// </summary>
    internal class FeatureServiceAttachment
    {
    }
}
