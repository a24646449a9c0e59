/*
 * This ribbon slider reads and writes the gamma of the active video pane's image enhancement
 * effect. It reads Default 1 when there is no pane or effect.
 */
using ArcGIS.Desktop.FullMotionVideo.Local;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
  internal class GammaSlider : ResetableSlider
  {
    public GammaSlider()
      : base("RasterImageAnalysisGamma16")
    {
    }

    public override float Value
    {
      get => VideoPaneVM?.ImageEnhancement?.Gamma ?? Default;
      set
      {
        ImageEnhancementShaderEffect ime = VideoPaneVM?.ImageEnhancement;
        // The value is rounded to two decimals, so 1.237 becomes 1.24; without an effect the write
        // is dropped, but the change notification is still raised.
        if (ime != null)
          ime.Gamma = (float)System.Math.Round(value, Precision);
        NotifyPropertyChanged("Value");
      }
    }

    public override int Precision => 2;

    public override float Default => 1;

    public override float Minimum => 0.0f;

    public override float Maximum => 10.0f;

    public override float Increment => 0.1f;

    public override float TickFrequency => 1.0f;

    protected override void OnUpdate()
    {
      // Disabled whenever no enhancement effect exists.
      Enabled = VideoPaneVM?.ImageEnhancement != null;
      NotifyPropertyChanged("Value");
    }
  }
}
