namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The settings of an animation export that replace the animation's own export settings: zero
  /// or less for a size or frame rate, or a negative frame, keeps the animation's setting.
  /// </summary>
  public sealed class AnimationExportParameters
  {
    public AnimationExportParameters() { }

    /// <summary>A copy, so that the caller's later changes don't reach a running export.</summary>
    internal AnimationExportParameters(AnimationExportParameters other)
    {
      FilePath = other.FilePath;
      ResolutionWidth = other.ResolutionWidth;
      ResolutionHeight = other.ResolutionHeight;
      FrameRate = other.FrameRate;
      Quality = other.Quality;
      StartFrame = other.StartFrame;
      EndFrame = other.EndFrame;
    }

    /// <summary>The file (its folder, name and format by extension) or only the folder to export to.</summary>
    public string FilePath { get; set; }

    public int ResolutionWidth { get; set; }

    public int ResolutionHeight { get; set; }

    public double FrameRate { get; set; }

    /// <summary>The quality of the video between 0 and 1 (its data rate).</summary>
    public double Quality { get; set; } = 0.5;

    /// <summary>The first frame exported; negative for the first of the animation.</summary>
    public int StartFrame { get; set; } = -1;

    /// <summary>The last frame exported; negative for the last of the animation.</summary>
    public int EndFrame { get; set; } = -1;
  }
}
