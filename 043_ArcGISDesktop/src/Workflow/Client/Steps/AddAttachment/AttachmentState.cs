/*
 * Names the states an attachment passes through while it is uploaded, edited, saved or deleted, or
 * when it has failed.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Workflow.Client.Enums;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Steps.AddAttachment
{
    internal enum AttachmentState
    {
        /// <summary>
        /// Uploading is 0, so a new field of this type starts as Uploading.
        /// </summary>
        Uploading,
        Uploaded,
        Editing,
        SavingEdits,
        /// <summary>
        /// Values follow declaration order from 0, so Failed is 4 and Deleting is 5; inserting a
        /// member shifts every later value.
        /// </summary>
        Failed,
        Deleting
    }
}
