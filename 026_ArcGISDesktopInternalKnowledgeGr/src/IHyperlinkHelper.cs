using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interface for adding and removing external hyperlink capability to a details cell object.
  /// </summary>
  public interface IHyperlinkHelper
  {
    /// <summary>
    /// Update the hyperlink display for the data.
    /// </summary>
    void UpdateHyperlink();
    /// <summary>
    /// Gets the hyperlink to the external resource.
    /// </summary>
    /// <value>The hyperlink.</value>
    Uri Hyperlink { get; }

    /// <summary>
    /// Whether the data has a hyperlink or not.
    /// </summary>
    bool HasHyperlink { get; }
  }
}
