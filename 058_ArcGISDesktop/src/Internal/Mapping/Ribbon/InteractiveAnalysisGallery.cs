using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// The ribbon's gallery of the interactive analysis tools. The analysis pane takes its tool from
  /// the kind of analysis selected in it.
  /// </summary>
  internal class InteractiveAnalysisGallery : Gallery
  {
    private static InteractiveAnalysisGallery _instance;

    internal InteractiveAnalysisGallery()
    {
      _instance = this;
    }

    /// <summary>The gallery on the ribbon (made here while the ribbon has not made it yet).</summary>
    internal static InteractiveAnalysisGallery Instance => _instance ?? new InteractiveAnalysisGallery();

    /// <summary>The kind of analysis selected.</summary>
    internal ExploratoryAnalysisType SelectedType { get; private set; }

    /// <summary>Selects the kind of analysis, shown by item (null: by no item of the gallery).</summary>
    internal void UpdateSelectedItem(ExploratoryAnalysisType type, GalleryItem item)
    {
      SelectedType = type;
      SelectedItem = item;
    }
  }
}
