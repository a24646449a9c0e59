/*
 * Opens a job's attachment according to its storage type. Linked files are launched from their
 * stored path, URLs are handed to the shell, and embedded attachments are first extracted into the
 * temp folder and launched from there. When a linked file is missing, the user may browse to a
 * replacement: the old link is deleted, a new link is added, and the matching row in the
 * attachments dock pane is updated in place. Each launch uses the shell "open" verb, and for files
 * a failed launch falls back to an Open With dialog.
 */
using System.Windows;
using Microsoft.Win32;
using System.IO;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using System.Diagnostics;
using ArcGIS.Desktop.Framework.Dialogs;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using Properties = ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using SystemUtilities = ArcGIS.Desktop.Workflow.Utilities.SystemUtilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Utilities;

namespace ArcGIS.Desktop.Workflow
{
  static class AttachmentHelper
  {

    /// <summary>
    /// Returns null when the user answers No or cancels the file dialog. Otherwise it deletes the
    /// old attachment using fileName and the ID, then adds the chosen file as a new link.
    /// strFileName is used only in the prompt text.
    /// </summary>
    public static async Task<JobAttachment> RenewLinkedAttachmentAsync(Job job,
                         string fileName, string strFileName, int attachmentID)
    {
      string strMsg = string.Format(Properties.Resources.AttachmentNotExist, strFileName);
      string strTitle = Properties.Resources.BrowseToAttachment;
      JobAttachment newAtt = null;
      if (MessageBox.Show(strMsg, strTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
      {
        OpenFileDialog dlg = new OpenFileDialog();
        // ShowDialog returns a nullable bool, and a null result is treated the same as cancel.
        if (dlg.ShowDialog() ?? false)
        {
          string strNewFileName = dlg.FileName;
          // add a new attachment
          await job.DeleteAttachmentAsync(attachmentID, fileName);
          newAtt = await job.AddAttachmentAsync(strNewFileName, JobAttachmentType.Link);
        }
      }
      return newAtt;

    }

    public static async Task OpenAttachmentAsync(Job job,  JobAttachment oneAtt)
    {
      JobAttachmentType attachmentType = oneAtt.StorageType;
      string fileName = oneAtt.Name;
      string strFullName;
      if (attachmentType == JobAttachmentType.Link)
      {
        strFullName = Path.Combine(oneAtt.Path, fileName);
        // if not exist, browse to find
        if (!File.Exists(strFullName))
        {
          int id = oneAtt.ID;
          JobAttachment newAtt = await AttachmentHelper.RenewLinkedAttachmentAsync(job, fileName, strFullName, id);
          if (newAtt != null)
          {
            // From here on the path points at the newly chosen file, so the launch step below
            // opens it instead of the missing one.
            strFullName = Path.Combine(newAtt.Path, newAtt.Name);
            // refresh the linked attachments in the UI
            AttachmentsDockPaneViewModel dockpane = FrameworkApplication.DockPaneManager.Find("esri_workflow_attachmentsDockPane") as AttachmentsDockPaneViewModel;
            // If the dock pane cannot be found, the method returns at this point without opening
            // the file.
            if (dockpane == null)
              return;

            foreach (AttachmentsGroupByType item in dockpane.AttachmentRecs)
            {
              // Only the group named with the full display string for Link is searched, and its
              // row is matched by the old attachment's ID.
              if (item.Name == JobAttachmentTypeConverter.ToFullString(JobAttachmentType.Link))
              {
                foreach (AttachmentRecord childItem in item.Children)
                {
                  if (childItem.Attachment.ID == oneAtt.ID)
                  {
                    childItem.Attachment = newAtt;
                    childItem.Name = newAtt.Name;
                    // The icon is looked up by the new file's name, so its extension decides which
                    // icon is shown.
                    var icon = SystemUtilities.LoadFileIcon(newAtt.StorageType == JobAttachmentType.Url ? ".htm" : newAtt.Name);
                    childItem.Icon = icon;
                    break;
                  }
                }
              }
            }
          }
        }

        // If the user declined or cancelled, strFullName still names the missing file, so this
        // check fails and nothing is opened.
        if (!string.IsNullOrEmpty(strFullName) && File.Exists(strFullName))
        {
          ProcessStartInfo proc = new ProcessStartInfo();
          proc.UseShellExecute = true;
          proc.FileName = strFullName;
          proc.Verb = "open";

          try
          {
            Process.Start(proc);
          }
          catch (Exception)
          {
            // If the shell cannot start the file, for example because no program is associated
            // with it, the user is offered an Open With dialog instead.
            SystemUtilities.OpenFileUsingOpenWithDialog(strFullName);
          }
        }

      }
      else if (attachmentType == JobAttachmentType.Url)
      {
        // For URL attachments, Name holds the address itself, and it is passed directly to the
        // shell.
        if (!string.IsNullOrEmpty(fileName))
        {
          ProcessStartInfo proc = new ProcessStartInfo();
          proc.UseShellExecute = true;
          proc.FileName = fileName;
          proc.Verb = "open";
          try
          {
            Process.Start(proc);
          }
          catch (Exception err)
          {
            MessageBox.Show(err.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
          }
        }
      }
      else
      {
        // if the attachment is embedded
        // write to a temp folder
        string tempFolder = Path.GetFullPath(Path.GetTempPath());
        // GetFileName strips any directory part from the stored name, so "..\x\report.pdf" becomes
        // "report.pdf".
        string localName = Path.GetFileName(fileName ?? string.Empty);
        if (string.IsNullOrEmpty(localName))
          return;
        strFullName = Path.GetFullPath(Path.Combine(tempFolder, localName));
        // This rejects any combined path that resolves outside the temp folder, and the method
        // returns silently in that case.
        if (!strFullName.StartsWith(tempFolder, StringComparison.OrdinalIgnoreCase))
          return;
        bool bFound = false;
        // extract the attachment
        try
        {
          int id = oneAtt.ID;
          // Only a true result leads to the file being opened. If extraction throws, the error is
          // shown and bFound stays false.
          bFound = await job.ExtractAttachmentAsync(id, strFullName);
        }
        catch (Exception err)
        {
          MessageBox.Show(err.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        // if found open
        if (bFound)
        {
          ProcessStartInfo proc = new ProcessStartInfo();
          proc.UseShellExecute = true;
          proc.FileName = strFullName;
          proc.Verb = "open";
          try
          {
            Process.Start(proc);
          }
          catch (Exception)
          {
            // This uses the same Open With fallback as for linked files.
            SystemUtilities.OpenFileUsingOpenWithDialog(strFullName);
          }


        }
      }
    }
  }

}
