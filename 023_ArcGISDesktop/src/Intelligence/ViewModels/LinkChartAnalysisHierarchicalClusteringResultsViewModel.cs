/*
 * Specializes the shared clustering results view model for the hierarchical clustering method.
 */
using ArcGIS.Desktop.Intelligence.Enums;

namespace ArcGIS.Desktop.Intelligence.ViewModels;

/// <summary>
/// Passes the URI through unchanged and adds no members.
/// </summary>
internal sealed class LinkChartAnalysisHierarchicalClusteringResultsViewModel(
    string linkChartUri) : LinkChartAnalysisClusteringResultsViewModel(
        linkChartUri, LinkChartAnalysisMethod.HierarchicalClustering);
