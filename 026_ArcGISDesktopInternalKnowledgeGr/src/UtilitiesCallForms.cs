using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Utilities' search helpers in the form the list view model and the query helper call them, on
  /// the value (Utilities declares them as plain static methods, which the search panel calls).
  /// </summary>
  internal static class UtilitiesCallForms
  {
    internal static string VerifySearchTermEnhancement(this string searchTerm)
      => Utilities.VerifySearchTermEnhancement(searchTerm);

    internal static quaraRel.esriGraphSearchTarget Map_KnowledgeGraphSearchFilterScope_To_esriGraphSearchTarget(this KnowledgeGraphSearchFilterScope scope)
      => Utilities.Map_KnowledgeGraphSearchFilterScope_To_esriGraphSearchTarget(scope);

    /// <summary>Utilities.ValueComparison's changeMarkerToValue on the template, as the provenance page view calls it.</summary>
    internal static System.Windows.DataTemplate changeMarkerToValue(this System.Windows.DataTemplate templateWithMarker, string marker, string markerValue)
      => Utilities.changeMarkerToValue(templateWithMarker, marker, markerValue);
  }
}
