namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
    /// <summary>
    /// The tag of a designer edge that stands for several relationships between two entity types
    /// grouped in one direction: the pair they connect, the direction (forward: Entity1 to
    /// Entity2) and the colour its count label is drawn in.
    /// </summary>
    public class ConnectedEntityMemberInfo
    {
        public ConnectedEntityMemberInfo(ConnectedEntityInfo parentConnection, bool isForwardConnection)
        {
            ParentConnection = parentConnection;
            IsForwardConnection = isForwardConnection;
        }

        public ConnectedEntityInfo ParentConnection { get; }

        public bool IsForwardConnection { get; }

        public System.Windows.Media.Color CurrentTextColor { get; set; }
    }
}
