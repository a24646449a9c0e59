using ArcGIS.Core.Data;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// Defines item-specific operations needed when uploading and sharing a feature service.
    /// </summary>
    internal interface IFeatureServiceAttachmentsShareItem
    {
        /// <summary>
        /// Gets a value indicating whether a feature class has attachments.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool FeatureClassHasAttachments(string id);

        /// <summary>
        /// Collects all attachments related to a feature, image or inspection.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        Task<IReadOnlyList<FeatureServiceAttachment>> GetAttachmentForEntityAsync(Row row, IAttachEnabledFeatureLayerShareItemParameters shareParams);

        /// <summary>
        /// Message to the object that attachments were added.
        /// </summary>
        void SetAttachmentsAdded();
    }
}
