/*
 * Defines two possible read outcomes, one per enum member.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public enum CentralityReadResult
    {
        /// <summary>
        /// Its value is zero, so an uninitialized CentralityReadResult is Complete.
        /// </summary>
        Complete,
        MissingColumns
    }
}
