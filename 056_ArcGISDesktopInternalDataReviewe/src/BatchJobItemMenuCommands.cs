/*
 * Menu button for a batch job item in the project's context menu. OnUpdate enables the button only
 * when the right-clicked item is a batch job whose file exists on disk, and records that result on
 * the item. OnClick then runs the job through the module and shows any failure in an error
 * message.
 */
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using System;
using System.IO;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    internal class BatchJobItemMenuCommands : Button
    {
        protected override void OnUpdate()
        {
            // The item under the context menu; any other item type gives null and leaves Enabled
            // as it was.
            var reviewerBatchJobProjectItem = DataReviewerModule.InternalCoreModule.GetContextMenuProjectItem() as ReviewerBatchJobProjectItem;

            if (reviewerBatchJobProjectItem is not null)
            {
                // The file is checked again on every update, so a job file deleted after it was
                // added disables the button.
                if (File.Exists(reviewerBatchJobProjectItem.Path))
                {
                    reviewerBatchJobProjectItem.HasValidPath = true;
                    Enabled = true;
                }
                else
                {
                    reviewerBatchJobProjectItem.HasValidPath = false;
                    Enabled = false;
                }
            }
        }

        /// <summary>
        /// This is async void, so exceptions would never reach a caller; the catch below is where
        /// failures of the run are reported.
        /// </summary>
        protected override async void OnClick()
        {          
            var batchJobFilePath = DataReviewerModule.InternalCoreModule.GetContextMenuProjectItem() as ReviewerBatchJobProjectItem;

            if (batchJobFilePath is not null)
            {
                try
                {
                  // Passes this button's own ID along with the job file path.
                  await DataReviewerModule.ExecuteBatchJob(batchJobFilePath.Path, ID);
                }
                catch (Exception ex)
                {
                    ErrorHandlingUtilities.ShowError(LocalResources.DataReviewerRes.DataReviewer, Framework.Controls.MessageType.Error, ex);
                }
            }
        }
    }
}
