using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels
{
  /// <summary>
  /// The results grid's view model: whether the results are laid out across columns or down rows,
  /// swapped by the transpose command.
  /// </summary>
  internal class ResultsViewModel : PropertyChangedBase
  {
    private ResultsMode _mode;
    private RelayCommand _transposeTableCmd;

    public ResultsMode Mode
    {
      get => _mode;
      set => SetProperty(ref _mode, value);
    }

    public ICommand TransposeTableCmd => _transposeTableCmd ??
      (_transposeTableCmd = new RelayCommand(() => Mode = Mode == ResultsMode.Columns ? ResultsMode.Rows : ResultsMode.Columns));
  }
}
