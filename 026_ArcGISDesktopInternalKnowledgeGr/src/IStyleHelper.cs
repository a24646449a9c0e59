
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// IsDirty can be set so that callers can clear it after saving; HasErrors and ErrorMessage are
    /// read-only.
    /// </summary>
    internal interface IStyleHelper
    {
        /// <summary>
        /// Flag indicating if the style contained error or not
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// Flag indicating if the style has been modified or not
        /// </summary>
        bool IsDirty { get; set; }

        /// <summary>
        /// Error message detailing what error encountered
        /// </summary>
        string ErrorMessage { get; }
    }
}
