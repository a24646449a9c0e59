using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// One message of an import, load or sync result, with its type.
    /// </summary>
    public class MessageInfoModel
    {
        public MessageType MessageType { get; set; }

        public string Message { get; set; }
    }
}
