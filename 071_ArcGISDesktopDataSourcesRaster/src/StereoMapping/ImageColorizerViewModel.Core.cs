using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  /// <summary>
  /// The colour settings of one of the two stereo images: the panel's properties (stretch, its parameters, the
  /// sliders, bands and DRA) over the image's colorizer, and the histogram answers from the image's hints.
  /// </summary>
  internal partial class ImageColorizerViewModel
  {
    private readonly ObservableCollection<ObservableDynamicObject> _stretchTypeInfos = new ObservableCollection<ObservableDynamicObject>();
    private bool _isActive;

    public ImageColorizerViewModel(bool isLeft)
    {
      _isLeft = isLeft;
      Properties = new ObservableDynamicObject();
      Properties.StretchTypeInfos = _stretchTypeInfos;
      Properties.IsHistogramView = false;
    }

    /// <summary>The panel's bindable values (see Initialize).</summary>
    public dynamic Properties { get; }

    public CIMRasterColorizer Colorizer { get; private set; }

    public bool IsActive
    {
      get => _isActive;
      set => SetProperty(ref _isActive, value, () => IsActive);
    }

    private ObservableDynamicObject CreateStretchTypeInfoProperty(RasterStretchType stretchType, string name, string description, ImageSource image)
    {
      dynamic info = new ObservableDynamicObject();
      info.StretchType = stretchType;
      info.Name = name;
      info.Description = description;
      info.Image = image;
      return info;
    }

    /// <summary>A slider with its edit box: its changes of Value reach OnPropertyChanged under the descriptor's Name.</summary>
    private dynamic CreateObservableProperty(string name, string caption, double value, double min, double max, CommandInfo resetCommand,
      bool isInteger, double step, string sliderAutomationId, string editBoxAutomationId)
    {
      dynamic info = NewDescriptor(name, caption);
      info.Value = value;
      info.Minimum = min;
      info.Maximum = max;
      info.ResetCommand = resetCommand;
      info.IsInteger = isInteger;
      info.Step = step;
      info.SliderAutomationId = sliderAutomationId;
      info.EditBoxAutomationId = editBoxAutomationId;
      return Observe(info);
    }

    private dynamic CreateObservableImageBandProperty(string name, string caption, IReadOnlyDictionary<int, string> bands, int bandIndex, string automationId)
    {
      dynamic info = NewDescriptor(name, caption);
      info.Bands = bands;
      info.Value = bandIndex;
      info.AutomationId = automationId;
      return Observe(info);
    }

    private dynamic CreateObservableBoolProperty(string name, string caption, bool value, string automationId)
    {
      dynamic info = NewDescriptor(name, caption);
      info.Value = value;
      info.AutomationId = automationId;
      return Observe(info);
    }

    private static ObservableDynamicObject NewDescriptor(string name, string caption)
    {
      dynamic info = new ObservableDynamicObject();
      info.Name = name;
      info.Caption = caption;
      return info;
    }

    private ObservableDynamicObject Observe(ObservableDynamicObject info)
    {
      ((INotifyPropertyChanged)info).PropertyChanged += OnPropertyChanged;
      return info;
    }

    private void OnShowHistogram() => Properties.IsHistogramView = true;

    private void UpdateColorizerTypeFlags()
    {
      Properties.IsRGBColorizer = Colorizer is CIMRasterRGBColorizer;
      Properties.IsStretchColorizer = Colorizer is CIMRasterStretchColorizer;
    }

    public CIMRasterColorizer GetColorizer() => Colorizer;

    public Task UpdateColorizerAsync() => _applyUpdatedColorizerCallbackAsync?.Invoke(false) ?? Task.CompletedTask;

    /// <summary>
    /// The values at the lower and upper percent clips, a min and max for each band, from the image's histogram
    /// (the engine's clip when the image has no histogram).
    /// </summary>
    public Task<double[]> QueryPercentClipMinMaxAsync(int[] bandIDs, double minP, double maxP)
    {
      ImageColorizerHints hints = Properties.HasDynamicMember("Hints") ? Properties.Hints : null;
      double[] minMax = hints?.PercentClipMinMax;
      var counts = hints?.HistogramCount;
      if (counts != null && counts.Length > 0 && hints.HistogramMinMax?.Length >= 2)
      {
        double low = hints.HistogramMinMax[0], binWidth = (hints.HistogramMinMax[1] - low) / counts.Length;
        double total = counts.Sum(c => (double)c);
        minMax = new[] { low + binWidth * ClipBin(counts, total * minP / 100.0), low + binWidth * (counts.Length - ClipBin(counts.Reverse().ToArray(), total * maxP / 100.0)) };
      }
      if (minMax == null || minMax.Length < 2)
        return Task.FromResult<double[]>(null);
      return Task.FromResult(bandIDs.SelectMany(_ => new[] { minMax[0], minMax[1] }).ToArray());
    }

    // The number of bins from the start that hold the clipped count.
    private static int ClipBin(int[] counts, double clipped)
    {
      double sum = 0;
      for (int i = 0; i < counts.Length; i++)
      {
        sum += counts[i];
        if (sum > clipped)
          return i;
      }
      return counts.Length;
    }

    /// <summary>The image's histogram counts and the value ranges of its bins (one more than the counts, ascending).</summary>
    public Task<Tuple<int[], int[]>> QueryRasterHistogramCountsAsync(int bandID, int colorIndex)
    {
      ImageColorizerHints hints = Properties.HasDynamicMember("Hints") ? Properties.Hints : null;
      var counts = hints?.HistogramCount;
      if (counts == null || counts.Length == 0 || !(hints.HistogramMinMax?.Length >= 2))
        return Task.FromResult<Tuple<int[], int[]>>(null);
      double low = hints.HistogramMinMax[0], binWidth = (hints.HistogramMinMax[1] - low) / counts.Length;
      var ranges = Enumerable.Range(0, counts.Length + 1).Select(i => (int)Math.Round(low + binWidth * i)).ToArray();
      return Task.FromResult(Tuple.Create(counts, ranges));
    }
  }
}
