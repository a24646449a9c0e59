using System;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Logging
{
    /// <summary>
    /// A message of a project's work as the status and log views show it: the text, the icon, the
    /// part of the workflow it comes from, its severity and when it was made.
    /// </summary>
    internal class ProjectMessage
    {
        public ProjectMessage(string message, MessagingIconTypeEnum iconType = MessagingIconTypeEnum.Info, ProjectWorkflowCategory category = ProjectWorkflowCategory.Misc, MessageType messageType = MessageType.Info)
        {
            Message = message;
            IconType = iconType;
            Category = category;
            MessageType = messageType;
            Time = DateTime.Now;
        }

        public string Message { get; }

        public MessagingIconTypeEnum IconType { get; }

        public ProjectWorkflowCategory Category { get; }

        public MessageType MessageType { get; }

        public DateTime Time { get; }

        public override string ToString() => Message;
    }
}
