using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Charts
{
  internal partial class ScatterPlotDataViewModel
  {
    /// <summary>The expression builders open once the page holds its chart.</summary>
    internal bool CanShowExpressionBuilder => ViewModelInitialized;

    /// <summary>Off while the server-side processing (SSP) is on.</summary>
    public bool IsExpressionEditorEnabled
    {
      get { return _isExpressionEditorEnabled; }
      set { SetProperty(ref _isExpressionEditorEnabled, value, () => IsExpressionEditorEnabled); }
    }

    public ICommand OnShowExpressionBuilderCatCmd { get; private set; }

    public ICommand OnShowExpressionBuilderXCmd { get; private set; }

    public ICommand OnShowExpressionBuilderYCmd { get; private set; }

    public ICommand OnShowExpressionBuilderZCmd { get; private set; }

    public ICommand OnShowExpressionBuilderTooltipCmd { get; private set; }

    public ICommand OnResetSingleSeriesColor { get; private set; }

    public ColorRampItem PaletteColorRamp
    {
      get { return _paletteColorRamp; }
      set { SetProperty(ref _paletteColorRamp, value, () => PaletteColorRamp); }
    }

    /// <summary>The trend line's symbol properties that the colour picker edits.</summary>
    public CIMChartLineSymbolProperties SelectedLineSymbol
    {
      get { return _selectedLineSymbol; }
      set { SetProperty(ref _selectedLineSymbol, value, () => SelectedLineSymbol); }
    }
  }
}
