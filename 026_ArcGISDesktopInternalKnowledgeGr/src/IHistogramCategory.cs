using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Represents category in a Knowledge Graph histogram category.
  /// </summary>
  public interface IHistogramCategory
  {
    /// <summary>
    /// Gets or sets the data connection that defines the configuration of the Knowledge Graph.
    /// </summary>
    CIMKnowledgeGraphDataConnection DataConnection { get; set; }

    /// <summary>
    /// Gets or sets the sort of the category.
    /// </summary>
    HistogramCategorySort Sort { get; set; }

    /// <summary>
    /// Gets or sets the name of the category.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets whether the names of values that use symbology colors are shown on each bar.
    /// The names are only shown inside the bar.
    /// </summary>
    bool ShowTotal { get; set; }

    /// <summary>
    /// Gets or sets a value that determines if show all values or only the selected values
    /// </summary>
    TableViewMode ViewMode { get; set; }

    /// <summary>
    /// Clears the existing content for the category. It is the same effect as setting the Name property to empty.
    /// </summary>
    /// <param name="preserveDisplayedItemsCount">
    /// If true then the ItemsDisplayed property is not reset to zero
    /// </param>
    void Clear(bool preserveDisplayedItemsCount = false);

    /// <summary>
    /// Gets or sets whether the category is expanded or collasped in the view.
    /// </summary>
    bool IsExpanded { get; set; }

    /// <summary>
    /// True if the query has yet to complete
    /// </summary>
    bool QueryRunning { get; }

    /// <summary>
    /// Cancels the running query.
    /// </summary>
    void CancelQuery();

    /// <summary>
    /// Gets all the FilterParams for all the values (bars) that are currently selected.
    /// </summary>
    List<FilterParams> GetAllSelectedFilterParams();
  }
}
