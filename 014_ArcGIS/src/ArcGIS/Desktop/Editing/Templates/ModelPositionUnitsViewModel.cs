/*
 * Holds the unit choice for a model's X, Y and Z position in the template model editor. When the
 * user picks a new linear unit, it rescales the stored position and its initial values so they
 * describe the same place in the new unit.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Editing.Templates
{
  internal sealed class ModelPositionUnitsViewModel : ModelUnitsViewModel<LinearDisplayUnit>
  {
    internal ModelPositionUnitsViewModel(MpEmbeddableControl parentVM)
      : base(parentVM)
    {
      // The full double range leaves position values unbounded, so negatives are allowed.
      this.Minimum = double.MinValue;
      this.Maximum = double.MaxValue;
      ExpanderTitleResource = TemplatesRes.ModelParamHeadingPosition;
      UnitsHelper = ConstructPositionUnits();
      UnitsHelper.PropertyChanged += OnUnitsHelperPropertyChanged;
    }

    internal override void UpdateCanReset()
    {
      ParentVM.UpdateCanResetPosition();
    }

    internal override void SetNumbers(double x, double y, double z)
    {
      ParentVM.XPosVM.SetNumber(x);
      ParentVM.YPosVM.SetNumber(y);
      ParentVM.ZPosVM.SetNumber(z);
    }

    private LinearUnitsHelper ConstructPositionUnits()
    {
      return ConstructUnitsHelper<LinearUnitsHelper>
          (
            () => new LinearUnitsHelper(),
            e => e.PropertyName == nameof(SelectedUnit),
            UpdatePositionUnit
          );
    }

    private void UpdatePositionUnit()
    {
      ParentVM?.NotifyPositionTitleChanged();
      var oldUnit = ParentVM?.ViewerModel?.PositionUnit;
      var newUnit = this.SelectedUnit;
      // No rescale happens when either unit is missing or both share a PE code.
      if (oldUnit == null || newUnit == null || oldUnit.PECode == newUnit.PECode)
        return;

      var viewModel = ParentVM.ViewerModel;
      // Example: going from feet (0.3048 meters per unit) to meters (1) gives a ratio of 0.3048,
      // so X 100 becomes 30.48. Initial values are scaled too, so they stay in the same unit as
      // the current values.
      var ratio = (oldUnit.MetersPerUnit / newUnit.MetersPerUnit);
      var x = viewModel.XPos.Number * ratio;
      var oldX = viewModel.XPos.InitialValue * ratio;
      var y = viewModel.YPos.Number * ratio;
      var oldY = viewModel.YPos.InitialValue * ratio;
      var z = viewModel.ZPos.Number * ratio;
      var oldZ = viewModel.ZPos.InitialValue * ratio;
      viewModel.XPos.Number = x;
      viewModel.XPos.InitialValue = oldX;
      viewModel.YPos.Number = y;
      viewModel.YPos.InitialValue = oldY;
      viewModel.ZPos.Number = z;
      viewModel.ZPos.InitialValue = oldZ;
      SetNumbers(x, y, z);

      // The unit is stored only after the values are converted; then the title is refreshed and
      // the view is told to transform the model.
      ParentVM.ViewerModel.PositionUnit = newUnit;
      ParentVM.NotifyPositionTitleChanged();
      ParentVM?.ViewerModel.NotifyViewControlActionNeeded("TransformModelAction");
    }
  }
}
