using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The search of the style item picker dialog: a selection enables the dialog's OK.</summary>
  public class StyleSearchViewModel : StyleItemSearchViewModel
  {
    private readonly StyleItemPickerDialog _dialog;

    public StyleSearchViewModel(StyleItemPickerDialog dialog, StyleItemType itemType, string objectsFoundText, IStyleContentFilterInterop contentFilter)
      : base(itemType, objectsFoundText, contentFilter)
    {
      _dialog = dialog;
    }

    protected override void OnNewSelection(StyleItemInternal item) => _dialog.OnNewSelection(item);
  }
}
