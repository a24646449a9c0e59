/*
 * Lists the two query search targets; TargetGraph, declared first, is the default value 0.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public enum QuerySearchTarget { TargetGraph, TargetMeta };
}
