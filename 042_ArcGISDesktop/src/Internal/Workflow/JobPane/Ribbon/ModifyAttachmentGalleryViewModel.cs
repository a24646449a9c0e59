/*
 * Fills a ribbon gallery with the current job pane's attachments each time its drop-down opens,
 * and opens the chosen attachment on click. Loading clears the gallery, fetches the attachments
 * asynchronously, and builds one item per attachment while recording it in a dictionary keyed by
 * ID. A click finds the attachment again by matching the item's text, tooltip and group against
 * that dictionary.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using SystemUtilities = ArcGIS.Desktop.Workflow.Utilities.SystemUtilities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using JobModels = ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.Ribbon
{
    internal class ModifyAttachmentGalleryViewModel : Gallery
    {
        /// <summary>
        /// Rebuilt on every load and searched by OnClick, so it holds the attachments added as
        /// items in the latest load.
        /// </summary>
        private Dictionary<int, JobAttachment> attDict;

        protected override async void OnDropDownOpened()
        {
            base.OnDropDownOpened();

            await InternalInitializeAsync();
        }

        internal async Task InternalInitializeAsync()
        {
            try
            {
                // Clearing the items and replacing the dictionary together keeps the gallery and
                // the lookup in step across repeated openings.
                Clear();
                attDict = new Dictionary<int, JobAttachment>();

                IReadOnlyList<JobAttachment> attachments = await WorkflowModule.CurrentJobPane.Job.GetAttachmentsAsync();
                if (attachments == null || !attachments.Any())
                {
                    HasFailedToLoadItems = true;
                    LoadingMessage = Resources.NoAttachments;
                }

                //  Sort the attachments before we add them that way multiple URLs go in order
                foreach (JobAttachment att in attachments.OrderBy(o => o.ID).OrderBy(s => JobModels.JobAttachmentTypeConverter.ToFullString(s.StorageType)))
                {
                    // LINQ's OrderBy is stable, so the second sort groups items by the storage
                    // type's full string and keeps ascending ID order within each group; for
                    // example two URLs with IDs 5 and 2 come out as 2, then 5.
                    var attType = att.StorageType;
                    // A URL has no file extension to look up, so its icon comes from ".htm"; every
                    // other type uses the icon for its name.
                    ImageSource imgSource = SystemUtilities.LoadFileIcon(attType != JobModels.JobAttachmentType.Url ? att.Name : ".htm");
                    // Text, tooltip and group carry the name, path and storage-type string, which
                    // are the three values OnClick matches on.
                    GalleryItem item = new GalleryItem(att.Name, imgSource, att.Path, JobModels.JobAttachmentTypeConverter.ToFullString(attType));
                    // A repeated ID makes Add throw; the catch below then logs it and marks the
                    // load failed, leaving the items added so far.
                    attDict.Add(att.ID, att);
                    Add(item);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Failed to load attachments: {ex.Message}", LogType.Error, nameof(InternalInitializeAsync));
                HasFailedToLoadItems = true;
            }
        }

        /// <summary>
        /// This should be only for opening Urls and Files that are either local, 3d Cache or a download on a connected Job
        /// </summary>
        /// <param name="item"></param>
        protected override async void OnClick(GalleryItem item)
        {
            // Two attachments with equal name, path and type resolve to the first one enumerated;
            // with no match, FirstOrDefault yields a default pair and att is null.
            JobModels.JobAttachment att = attDict.Where(x => x.Value.Name == item.Text &&
                                                             x.Value.Path == item.Tooltip &&
                                                             JobModels.JobAttachmentTypeConverter.ToFullString(x.Value.StorageType) == item.Group)
                                                 .FirstOrDefault().Value;
            await AttachmentHelper.OpenAttachmentAsync(WorkflowModule.CurrentJobPane.Job, att); 
        }

    }
}
