using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A color picker on the ribbon: RefreshAsync shows the color that QueryColor reads from what is
  /// selected (with its status), and a color chosen is handed to ApplyColor.
  /// </summary>
  public abstract class ColorPickerViewModel : CustomControl
  {
    /// <summary>What the color shown stands for.</summary>
    public enum ColorStatus
    {
      Default,
      None,
      OK,
      Single,
      Multiple,
      MultipleColors,
      VariousColors,
      NoColor,
      NotApplicable
    }

    protected CIMColor _selectedColor;
    protected ColorStatus _status;
    private bool _isLocked;
    private bool _showCaption;

    public CIMColor SelectedColor
    {
      get => _selectedColor;
      set => SelectColor(value);
    }

    public ColorStatus Status => _status;

    public bool IsLocked { get => _isLocked; set => SetProperty(ref _isLocked, value); }

    public bool ShowCaption { get => _showCaption; set => SetProperty(ref _showCaption, value); }

    private string _sharedSizeGroup;

    /// <summary>The size group that pickers shown side by side share, so that they line up.</summary>
    public string SharedSizeGroup { get => _sharedSizeGroup; set => SetProperty(ref _sharedSizeGroup, value); }

    /// <summary>Reads the color (and its status) into _selectedColor and _status.</summary>
    public abstract Task QueryColor();

    /// <summary>Applies a chosen color to what is selected.</summary>
    public abstract Task ApplyColor(CIMColor color);

    public async Task RefreshAsync()
    {
      await QueryColor();
      NotifyPropertyChanged(nameof(SelectedColor));
      NotifyPropertyChanged(nameof(Status));
    }

    private async void SelectColor(CIMColor color)
    {
      await ApplyColor(color);
      await RefreshAsync();
    }
  }
}
