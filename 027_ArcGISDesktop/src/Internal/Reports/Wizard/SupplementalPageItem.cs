/*
 * Backs one supplemental page slot of a report template. The user browses for a layout, and each
 * chosen layout is kept in ItemList with a flag telling whether its page size equals the
 * template's. The selected entry drives a size warning. ItemSizeStruct is a value type, so entries
 * are copied in and out of the list.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Reports.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Reports.LocalResources;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  /// <summary>
  /// The default value has a null ElementItem, which BrowseLayout uses to recognize "not found"
  /// from FirstOrDefault.
  /// </summary>
  internal struct ItemSizeStruct
  {
    public ItemSizeStruct()
    {
      ElementItem = null;
      HasSameSize = false;
    }

    public ArcGIS.Desktop.Core.Item ElementItem { get; set; }
    public bool HasSameSize { get; set; }
  }
  internal class SupplementalPageItem : ViewModelBase
  {
    #region private members
    private string _name = string.Empty;
    private ItemSizeStruct _selectedItem;
    private ObservableCollection<ItemSizeStruct> _itemList = new ObservableCollection<ItemSizeStruct>();
    #endregion
    #region constructors
    /// <summary>
    /// The template's page height and width are kept to compare against each browsed layout's page.
    /// </summary>
    public SupplementalPageItem(double pageHeight, double pageWidth)
    {
      _browseLayoutCmd = new RelayCommand(async () => await BrowseLayout(), true);
      _templatePageHeight = pageHeight;
      _templatePageWidth = pageWidth;
    }
    ~SupplementalPageItem()
    {
      if (_browseLayoutCmd != null)
        _browseLayoutCmd.Disconnect();
      _browseLayoutCmd = null;
    }
    #endregion

    #region properties
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        SetProperty(ref _name, value, () => Name);
      }
    }

    public ObservableCollection<ItemSizeStruct> ItemList
    {
      get
      {
        return _itemList;
      }

      set
      {
        SetProperty(ref _itemList, value, () => ItemList);
        NotifyPropertyChanged(() => HasItems);
      }
    }

    public ItemSizeStruct SelectedItem
    {
      get
      {
        return _selectedItem;
      }

      set
      {
        SetProperty(ref _selectedItem, value, () => SelectedItem);
        NotifyPropertyChanged(() => ShowSizeWarning);
      }
    }

    /// <summary>
    /// True only with two or more entries, so a single layout never shows the warning.
    /// </summary>
    public bool HasItems => _itemList.Count > 1;
    /// <summary>
    /// The warning shows when the selected layout's page size differs and there are at least two
    /// entries.
    /// </summary>
    public bool ShowSizeWarning => !SelectedItem.HasSameSize && HasItems;
    #endregion

    #region commands
    private RelayCommand _browseLayoutCmd;
    private double _templatePageHeight;
    private double _templatePageWidth;

    public ICommand BrowseLayoutCmd
    {
      get { return _browseLayoutCmd; }
    }

    /// <summary>
    /// Command to select layout and attach to the template as supplemental page
    /// </summary>
    internal async Task BrowseLayout()
    {
      try
      {
        var (layoutItem, page) = await ReportCommands.GetLayoutItem(null);
        if (layoutItem == null)
          return;

        // Add or Refresh layout item then mark the selected item
        var item = ItemList.FirstOrDefault(i => i.ElementItem?.Path == layoutItem.Path);
        // When no path matches, FirstOrDefault returns the default struct with a null ElementItem,
        // so a new entry is added. An existing entry is reselected without recomputing its size
        // flag.
        if (item.ElementItem == null)
        {
          item = new ItemSizeStruct()
          {
            ElementItem = layoutItem,
            HasSameSize = page != null && page.Height == _templatePageHeight && page.Width == _templatePageWidth
          };

          ItemList.Add(item);
        }

        SelectedItem = item;
        // Raised explicitly because the collection instance did not change, and HasItems is
        // otherwise raised only by the ItemList setter.
        NotifyPropertyChanged(() => ItemList);
        NotifyPropertyChanged(() => HasItems);
      }
      catch (Exception)
      {

      }
    }

    #endregion commands
  }
}
