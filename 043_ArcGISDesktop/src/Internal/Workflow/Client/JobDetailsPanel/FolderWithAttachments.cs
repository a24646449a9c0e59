/*
 * Plain data holder pairing a folder name with a list of attachment view models and a search-match
 * flag; it has no logic.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
  internal class FolderWithAttachments
  {
    public string FolderName { get; set; }
    public bool HasAttachmentsInSearch { get; set; }
    public List<PanelAttachmentDetailsViewModel> Attachments { get; set; }
  }
}
