using System.ComponentModel;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interface represents the local ProAppVm for the add new Entity Type design-time functionality within Knowledge Graph authoring
  /// </summary>
  public interface IAddNewEntityViewModel
  {
    #region Properties
    /// <summary>
    /// Gets or sets the string that Users typed in the search box to search entity/relationship types
    /// </summary>
    string SearchText { get; set; }

    /// <summary>
    /// Gets and sets the selected items of entity/relationship types from the tree view
    /// </summary>
    string SelectedAdditionItem { get; set; }

    /// <summary>
    /// Gets or sets the CollectionView that is being used for two-way data binding to the tree view control
    /// </summary>
    ICollectionView CollectionView { get; set; }

    /// <summary>
    /// Triggers navigation to a browser to add a new entity class to Entity catalog
    /// </summary>
    ICommand AddNewEntityTypeCommand { get; }

    /// <summary>
    /// Triggers adding Selected Entity and relationship types to the authoring section of the KG pane
    /// </summary>
    ICommand AddNewEntityCommand { get; }
    #endregion
  }
}
