using System;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The editor of a multipart ramp: an editor for each part (ColorRampVM.BuildRampVM with this owner), the part being edited
  /// marked on the preview (SelectedFrom to SelectedTo, fractions of its length by the parts' weights). A part's changes come
  /// here (UpdatePreview), and removing a part takes it and its weight out of the ramp.
  /// </summary>
  public class MultiPartColorRampVM : ColorRampVM
  {
    private ColorRampVM _selectedRamp;

    public MultiPartColorRampVM(CIMColorRamp colorRamp, Action propertyChanged)
      : base(colorRamp, null, propertyChanged)
    {
      Ramps = new ObservableCollection<ColorRampVM>(
        (Ramp.ColorRamps ?? new CIMColorRamp[0]).Select(part => BuildRampVM(part, propertyChanged, this)).Where(vm => vm != null));
    }

    private CIMMultipartColorRamp Ramp => (CIMMultipartColorRamp)_ColorRamp;

    public ObservableCollection<ColorRampVM> Ramps { get; }

    /// <summary>The part being edited.</summary>
    public ColorRampVM SelectedRamp
    {
      get { return _selectedRamp; }
      set
      {
        if (SetProperty(ref _selectedRamp, value, () => SelectedRamp))
          NotifyPropertyChanged(nameof(PreviewImage));
      }
    }

    private double[] Fractions()
    {
      int count = Ramp.ColorRamps?.Length ?? 0;
      var weights = Ramp.Weights;
      if (weights == null || weights.Length != count || weights.Sum() <= 0)
        weights = Enumerable.Repeat(1.0, count).ToArray();
      double total = weights.Sum();
      return weights.Select(w => total > 0 ? w / total : 0).ToArray();
    }

    private int SelectedIndex => _selectedRamp == null ? -1 : Array.IndexOf(Ramp.ColorRamps ?? new CIMColorRamp[0], _selectedRamp.GetCIMColorRamp());

    /// <summary>Where the selected part starts (0 with none).</summary>
    public double SelectedFrom()
    {
      int idx = SelectedIndex;
      return idx < 0 ? 0 : Fractions().Take(idx).Sum();
    }

    /// <summary>Where the selected part ends (0 with none).</summary>
    public double SelectedTo()
    {
      int idx = SelectedIndex;
      return idx < 0 ? 0 : Fractions().Take(idx + 1).Sum();
    }

    /// <summary>Takes the part and its weight out of the ramp.</summary>
    public void RemoveRamp(CIMColorRamp part)
    {
      var parts = (Ramp.ColorRamps ?? new CIMColorRamp[0]).ToList();
      int idx = parts.IndexOf(part);
      if (idx < 0)
        return;
      parts.RemoveAt(idx);
      Ramp.ColorRamps = parts.ToArray();
      if (Ramp.Weights != null && Ramp.Weights.Length > idx)
        Ramp.Weights = Ramp.Weights.Where((w, i) => i != idx).ToArray();
      var vm = Ramps.FirstOrDefault(r => r.GetCIMColorRamp() == part);
      if (vm != null)
      {
        Ramps.Remove(vm);
        if (_selectedRamp == vm)
          _selectedRamp = null;
        vm.Dispose();
      }
      UpdatePreview(true);
    }

    /// <summary>Makes the part the one being edited.</summary>
    public void EditSubRamp(ColorRampVM part)
    {
      SelectedRamp = part;
    }

  }
}
