namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    ///   The strings of the knowledge graph's views (the link deletion of the contents), looked up
    ///   by name in KnowledgeGraphLocalizable_xaml.resx under the current UI culture.
    /// </summary>
    public class KnowledgeGraphLocalizable_xaml
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal KnowledgeGraphLocalizable_xaml()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ArcGIS.Desktop.KnowledgeGraph.Properties.KnowledgeGraphLocalizable_xaml", typeof(KnowledgeGraphLocalizable_xaml).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Delete => ResourceManager.GetString("Delete", Culture);

        public static string DeleteLink => ResourceManager.GetString("DeleteLink", Culture);

        public static string DeleteLinks => ResourceManager.GetString("DeleteLinks", Culture);

        public static string Deleting => ResourceManager.GetString("Deleting", Culture);

        public static string DeletingDynamic => ResourceManager.GetString("DeletingDynamic", Culture);

        public static string LinkDeletePrompt => ResourceManager.GetString("LinkDeletePrompt", Culture);

        public static string LinksDeletePrompt => ResourceManager.GetString("LinksDeletePrompt", Culture);
    }
}
