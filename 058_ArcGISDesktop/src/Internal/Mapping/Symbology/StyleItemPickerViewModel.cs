using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The style item picker that the dialog manager shows (its view StyleItemPickerView): a search of the styles for items
  /// of one kind; OK is enabled by a selection, and the dialog's result and selected item stand when it has closed.
  /// </summary>
  public class StyleItemPickerViewModel : ViewModelBase
  {
    public StyleItemPickerViewModel(string title, StyleItemType itemType, string objectsFoundText, IStyleContentFilterInterop contentFilter = null)
    {
      Title = title;
      StyleItemSearch = new PickerSearch(this, itemType, objectsFoundText, contentFilter);
    }

    public string Title { get; }

    public StyleItemSearchViewModel StyleItemSearch { get; }

    /// <summary>The item selected when the dialog closed (null until then).</summary>
    public StyleItemInternal SelectedItem { get; private set; }

    public bool? DialogResult { get; private set; }

    public bool IsOkEnabled => StyleItemSearch.SelectedItem != null;

    /// <summary>The view closes with its result: the selection is taken and the search ends.</summary>
    public void OnClosing(bool? dialogResult)
    {
      DialogResult = dialogResult;
      SelectedItem = StyleItemSearch.SelectedItem;
      StyleItemSearch.Dispose(false);
    }

    private sealed class PickerSearch : StyleItemSearchViewModel
    {
      private readonly StyleItemPickerViewModel _picker;

      public PickerSearch(StyleItemPickerViewModel picker, StyleItemType itemType, string objectsFoundText, IStyleContentFilterInterop contentFilter)
        : base(itemType, objectsFoundText, contentFilter)
      {
        _picker = picker;
      }

      protected override void OnNewSelection(StyleItemInternal item) => _picker.NotifyPropertyChanged(nameof(IsOkEnabled));
    }
  }
}
