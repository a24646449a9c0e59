using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Media;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  /// <summary>
  /// One line of an obstacle's label (SymbolProperty names it, for example "GroundElevation"):
  /// whether it is shown, its colour and the decimal places of its value.
  /// </summary>
  internal class TextSymbolProperty : ViewModelBase
  {
    private bool _isDisplay = true;
    private Color _color = Colors.Black;
    private int _decimalPlace = 2;

    public TextSymbolProperty(string symbolProperty)
    {
      SymbolProperty = symbolProperty;
    }

    public string SymbolProperty { get; }
    public bool IsDisplay { get => _isDisplay; set => SetProperty(ref _isDisplay, value, () => IsDisplay); }
    public Color Color { get => _color; set => SetProperty(ref _color, value, () => Color); }
    public int DecimalPlace { get => _decimalPlace; set => SetProperty(ref _decimalPlace, value, () => DecimalPlace); }

    /// <summary>The colour's channels as the CIM text markup's CLR tag takes them.</summary>
    public string RedColorString => _color.R.ToString();
    public string GreenColorString => _color.G.ToString();
    public string BlueColorString => _color.B.ToString();
  }
}
