namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The answer of the portal's usage cost estimate: the credits the job would consume.</summary>
  internal class JsonAGOEstimatedCredits
  {
    public double Credits { get; set; }
  }
}
