/*
 * Presents one criterion model to the suitability pane, reading and writing its name, weight and
 * lock on the model itself and keeping only the expanded state here. The view sets weights through
 * Weight, while the weight recalculation writes through the explicit WeightInPercents.
 */
using System;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Interfaces;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels.Criteria
{
  /// <summary>
  /// One criterion in the suitability pane: a changed weight makes the root recalculate the other
  /// weights, and a changed weight or lock raises CriterionChanged.
  /// </summary>
  internal class CriterionViewModel : SiteSuitabilityViewModelBase, ICriterionViewModelWeightInfo
  {
    private readonly ICriterionModel _model;
    private bool _isAdditionalPropertiesExpanded;

    public CriterionViewModel(SiteSuitabilityViewModel rootViewModel, ICriterionModel model, bool isAdditionalPropertiesExpanded)
      : base(rootViewModel)
    {
      _model = model;
      _isAdditionalPropertiesExpanded = isAdditionalPropertiesExpanded;
    }

    public event Action<CriterionViewModel> CriterionChanged;

    public string Name => _model.Name;

    public double Weight
    {
      get => _model.Weight;
      set
      {
        // If the value is unchanged, nothing is written, recalculated or raised.
        if (_model.Weight == value)
          return;
        _model.Weight = value;
        NotifyPropertyChanged();
        // The model already holds the new weight when the root recalculates with this criterion as
        // the changed one.
        RootViewModel.RecalculateCriteriaWeights(this);
        CriterionChanged?.Invoke(this);
      }
    }

    public bool IsLocked
    {
      get => _model.IsLocked;
      set
      {
        if (_model.IsLocked == value)
          return;
        _model.IsLocked = value;
        NotifyPropertyChanged();
        CriterionChanged?.Invoke(this);
      }
    }

    public bool IsAdditionalPropertiesExpanded
    {
      get => _isAdditionalPropertiesExpanded;
      set => SetProperty(ref _isAdditionalPropertiesExpanded, value);
    }

    double ICriterionViewModelWeightInfo.WeightInPercents
    {
      get => _model.Weight;
      // This setter neither recalculates nor raises CriterionChanged, so the recalculation can set
      // other criteria's weights without starting itself again. It raises the change for Weight so
      // bound views refresh.
      set
      {
        _model.Weight = value;
        NotifyPropertyChanged(nameof(Weight));
      }
    }
  }
}
