using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// This represents a single saved query. 
  /// This is possibly new or the result of an import
  /// </summary>
  /// <seealso cref="ArcGIS.Desktop.Framework.Contracts.ViewModelBase" />
  public class SavedQueryGroupItem : ViewModelBase
  {
    /// <summary>
    /// Gets or sets the name of the saved query.
    /// </summary>
    /// <value>
    /// The name of the saved query.
    /// </value>
    public string Name
    {
      get { return _queryDef?.Name; }
      set
      {
        // With no definition the value is dropped. This setter raises nothing itself; the UI sees
        // the change only through the definition's PropertyChanged, forwarded below.
        if (_queryDef != null)
          _queryDef.Name = value;
      }
    }
        
    /// <summary>
    /// Gets or sets the category group name.
    /// </summary>
    /// <value>
    /// The category name.
    /// </value>
    public string CategoryName
    {
      get { return _categoryName; }
      set { SetProperty(ref _categoryName, value, nameof(CategoryName)); }
    }
    private string _categoryName;

    /// <summary>
    /// Gets or sets the path of the save query results for the investigation.inv to identify the destination
    /// </summary>
    /// <value>
    /// The investigation save query results path.
    /// </value>
    public string InvestigationCimPath
    {
      get { return _investigationCimPath; }
      set { SetProperty(ref _investigationCimPath, value, nameof(InvestigationCimPath)); }
    }
    private string _investigationCimPath;

    /// <summary>
    /// Gets or sets the query definition.
    /// created as a default for new entries from the UI.
    /// From a dropped file the definition in the inv is used, or from an import from a .xml, the def is. 
    /// </summary>
    /// <value>
    /// The query def.
    /// </value>
    public CIMKnowledgeGraphQueryDefinition QueryDef
    {
      get { return _queryDef; }
      set 
      {
        // Detach from the old definition first so that its later Name changes are no longer
        // forwarded from this item.
        if (_queryDef != null)
          _queryDef.PropertyChanged -= OnQueryDefPropertyChanged;

        bool hasChanged = SetProperty(ref _queryDef, value, nameof(QueryDef));
        
        if (_queryDef != null)
          _queryDef.PropertyChanged += OnQueryDefPropertyChanged;

        // Name reads through the definition, so swapping the definition changes Name without
        // Name's setter ever running.
        if (hasChanged)
          NotifyPropertyChanged(nameof(Name));
      }
    }

    private void OnQueryDefPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The sender check ignores events from any definition other than the current one.
      if (sender == _queryDef && e.PropertyName == "Name")
      {
        NotifyPropertyChanged(nameof(Name));
      }
    }

    private CIMKnowledgeGraphQueryDefinition _queryDef = new CIMKnowledgeGraphQueryDefinition();

    /// <summary>
    /// Initializes a new instance of the <see cref="SavedQueryGroupItem" /> class.
    /// </summary>
    public SavedQueryGroupItem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SavedQueryGroupItem"/> class.
    /// </summary>
    /// <param name="t">The template.</param>
    public SavedQueryGroupItem(SavedQueryGroupItem t)
    {
      CategoryName = t.CategoryName;
      IsNewItem = t.IsNewItem;

      InvestigationCimPath = t.InvestigationCimPath;
      // The clone keeps edits to the copy out of the template's definition. Going through the
      // setter hooks up Name forwarding. The template and its QueryDef must not be null.
      QueryDef = t.QueryDef.Clone();
    }

    /// <summary>
    /// Gets or sets a value indicating whether [is new item].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is new item]; otherwise, <c>false</c>.
    /// </value>
    public bool IsNewItem
    {
      get { return _isNewItem; }
      set { SetProperty(ref _isNewItem, value, nameof(IsNewItem)); }
    }
    private bool _isNewItem = false;
  }
}
