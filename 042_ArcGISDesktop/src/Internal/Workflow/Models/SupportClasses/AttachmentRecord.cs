using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow.Utilities;
using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
    /// <summary>
    /// A wrapper class for <see cref="JobAttachment"/> holding the icon, name, and if a selection exists.
    /// </summary>
    internal class AttachmentRecord : PropertyChangedBase
    {
        private string name;

        /// <summary>
        /// Name of the attachment.
        /// </summary>
        public string Name
        {
            get { return name; }
            internal set { SetProperty(ref name, value, () => Name); }
        }

        private ImageSource icon;

        /// <summary>
        /// Bitmap of the attachment icon.
        /// </summary>
        public ImageSource Icon
        {
            get { return icon; }
            internal set { SetProperty(ref icon, value, () => Icon); }
        }

        private JobAttachment item;

        /// <summary>
        /// The attachment.
        /// </summary>
        public JobAttachment Attachment
        {
            get { return item; }
            internal set { SetProperty(ref item, value, () => Attachment); }
        }

        private bool isSelected;

        /// <summary>
        /// The attachment is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value, () => IsSelected); }
        }

        public bool CanSaveAttachment { get; internal set; }

        /// <summary>
        /// Constructs a new <see cref="AttachmentRecord"/>
        /// </summary>
        public AttachmentRecord(JobAttachment attachment)
        {
            Name = attachment.Name;
            // A URL attachment takes the icon for ".htm"; any other attachment takes the icon for
            // the extension of its name.
            Icon = SystemUtilities.LoadFileIcon(attachment.StorageType == JobAttachmentType.Url ? ".htm" : attachment.Name);
            Attachment = attachment;
            // Only attachments that are not URLs can be saved.
            CanSaveAttachment = attachment.StorageType != JobAttachmentType.Url;
        }
    }
}
