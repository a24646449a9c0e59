using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  /// <summary>
  /// The polygon symbol behind a label's text (a balloon callout's background), edited for the selected
  /// callouts together.
  /// </summary>
  public class TextSymbolBackgroundSymbolViewModel : PolygonSymbolViewModel
  {
    public TextSymbolBackgroundSymbolViewModel(StyleItemPickerViewModelBase styleItemPickerVM, string label, int unitPECode)
      : base(styleItemPickerVM, label)
    {
    }
  }

  /// <summary>The polygon symbol of a balloon callout's separate dart.</summary>
  public class TextSymbolBackgroundDartSymbolViewModel : TextSymbolBackgroundSymbolViewModel
  {
    public TextSymbolBackgroundDartSymbolViewModel(StyleItemPickerViewModelBase styleItemPickerVM, string label, int unitPECode)
      : base(styleItemPickerVM, label, unitPECode)
    {
    }
  }
}
