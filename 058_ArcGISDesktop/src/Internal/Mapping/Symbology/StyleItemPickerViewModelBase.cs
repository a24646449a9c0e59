using ArcGIS.Desktop.Internal.Mapping.Annotation;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The base of the pickers of style items that stand as a page (the symbol picker, the dimension style picker): the gallery or editor
  /// choice, the preview, read-only state and the display settings its host hands it, and the page stack it stands in.
  /// </summary>
  public abstract class StyleItemPickerViewModelBase : SymbolizerViewModelBase
  {
    private bool _showGallery;
    private bool _isReadOnly;
    private bool _showWarningMessage;

    protected StyleItemPickerViewModelBase(bool showGallery, Layer selectedLayer, RendererTarget rendererTarget)
      : base(selectedLayer, rendererTarget)
    {
      _showGallery = showGallery;
    }

    /// <summary>Whether the page shows the gallery of style items (else the item's editor).</summary>
    public bool ShowGallery
    {
      get => _showGallery;
      set => SetProperty(ref _showGallery, value, () => ShowGallery);
    }

    public SymbolPreviewViewModel SymbolPreview { get; } = new SymbolPreviewViewModel();

    public void DisposePreview() => SymbolPreview.Dispose();

    public bool IsReadOnly
    {
      get => _isReadOnly;
      private set => SetProperty(ref _isReadOnly, value, () => IsReadOnly);
    }

    public void SetReadOnly(bool isReadOnly) => IsReadOnly = isReadOnly;

    /// <summary>The items the page was given can't be shown or edited as they are.</summary>
    public bool ShowWarningMessage
    {
      get => _showWarningMessage;
      protected set => SetProperty(ref _showWarningMessage, value, () => ShowWarningMessage);
    }

    public bool ShowRealWorldSymbolSizesCheckBox { get; set; } = true;
    public bool ShowScaleSizingCheckBox { get; set; } = true;
    public bool IsLabelingContext { get; set; }

    /// <summary>The page edits items of a style (not of a layer).</summary>
    public bool StyleManagementContext { get; set; }

    public string BackButtonAutomationTooltip { get; set; }

    /// <summary>The page stack the picker stands in, where it pushes and pops its pages.</summary>
    public AnnoPageViewModel PageVM { get; set; }
  }
}
