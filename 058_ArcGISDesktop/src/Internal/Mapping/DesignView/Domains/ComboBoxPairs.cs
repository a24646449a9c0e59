namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>A code and its description, one item of the design views' combo boxes.</summary>
  internal class ComboBoxPairs
  {
    public ComboBoxPairs(object key, string value)
    {
      Key = key;
      Value = value;
    }

    public object Key { get; }

    public string Value { get; }

    public override string ToString() => Value;
  }
}
