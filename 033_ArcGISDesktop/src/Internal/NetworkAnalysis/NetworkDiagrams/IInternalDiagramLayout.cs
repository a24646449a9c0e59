using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams
{
    /// <summary>
    /// Defines a general internal contract for the diagram layout feature.
    /// </summary>
    public interface IInternalDiagramLayout
    {
        /// <summary>
        /// Performs the layout for the given diagram layer.
        /// </summary>
        /// <param name="diagramLayer">The diagram layer to perform the layout on.</param>
        void Apply(DiagramLayer diagramLayer);
    }
}
