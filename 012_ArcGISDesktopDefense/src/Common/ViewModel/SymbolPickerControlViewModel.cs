/*
 * Holds the state of a symbol picker: a list of style filters, the chosen filter, the picked style
 * item, the item type to search for, a title and a pause flag. The constructor fills the filter
 * list from the current project and selects its first entry. Selecting a filter also copies it
 * into SearchFilterStyle.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Defense.Common.ViewModel
{
  internal class SymbolPickerControlViewModel : ViewModelBase
  {
    #region Variables

    private ObservableCollection<SymbolSearcherSearchFilter> _projectFilterStyles =
        new ObservableCollection<SymbolSearcherSearchFilter>();
    private bool _searchPauseSearching;
    private StyleItem _selectedPickerStyleItem;
    private StyleItemType _searchFilterType;
    private string _title;
    #region Project Style Viewer
    private SymbolSearcherSearchFilter _selectedProjectFilterStyle;
    private SymbolSearcherSearchFilter _searchFilterStyle;
    #endregion Project Style Viewer
    #endregion

    public SymbolPickerControlViewModel()
    {
      IEnumerable<ArcGIS.Desktop.Mapping.StyleProjectItem> itemsColl;

      // Two fixed entries come first, one built with true and one with the default constructor, so
      // the list always has at least two items and index 0 is the one built with true.
      ProjectFilterStyles.Add(new SymbolSearcherSearchFilter(true));
      ProjectFilterStyles.Add(new SymbolSearcherSearchFilter());
      // One more filter is added for each style item in Project.Current, so the constructor
      // expects a project to be open.
      itemsColl = ArcGIS.Desktop.Core.Project.Current.GetItems<StyleProjectItem>();
      foreach (var item in itemsColl)
      {
        ProjectFilterStyles.Add(new SymbolSearcherSearchFilter(false, item));
      }

      // On a fresh instance the selection is still null here and the list is non-empty, so this
      // always selects the first fixed entry.
      if (SelectedProjectFilterStyle == null && ProjectFilterStyles.Count > 0)
      {
        SelectedProjectFilterStyle = ProjectFilterStyles[0];
      }

    }

    #region Properties
    public bool SearchPauseSearching
    {
      get => _searchPauseSearching;
      set => SetProperty(ref _searchPauseSearching, value, () => SearchPauseSearching);
    }
    public StyleItem SelectedPickerStyleItem
    {
      get => _selectedPickerStyleItem;
      set => SetProperty(ref _selectedPickerStyleItem, value, () => SelectedPickerStyleItem);
    }
    public StyleItemType SearchFilterType
    {
      get => _searchFilterType;
      set => SetProperty(ref _searchFilterType, value, () => SearchFilterType);
    }
    public string Title
    {
      get => _title;
      set => SetProperty(ref _title, value, () => Title);
    }
    public ObservableCollection<SymbolSearcherSearchFilter> ProjectFilterStyles
    {
      get => _projectFilterStyles;
      set => SetProperty(ref _projectFilterStyles, value, () => ProjectFilterStyles);
    }

    #region Project Style Viewer
    public SymbolSearcherSearchFilter SelectedProjectFilterStyle
    {
      get => _selectedProjectFilterStyle;
      set
      {
        SetProperty(ref _selectedProjectFilterStyle, value, () => SelectedProjectFilterStyle);
        // Keeps SearchFilterStyle in step with the selection even when SetProperty saw no change;
        // SearchFilterStyle can still be set on its own afterwards.
        SearchFilterStyle = _selectedProjectFilterStyle;
      }
    }

    public SymbolSearcherSearchFilter SearchFilterStyle
    {
      get => _searchFilterStyle;
      set => SetProperty(ref _searchFilterStyle, value, () => SearchFilterStyle);
    }
    #endregion Project Style Viewer
    #endregion Properties
  }
}
