namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>One choice of a locator property: the value the locator definition holds and the label shown for it.</summary>
  public class DomainValue
  {
    public DomainValue(string value, string label)
    {
      Value = value;
      Label = string.IsNullOrEmpty(label) ? value : label;
    }

    public string Value { get; }

    public string Label { get; }
  }
}
