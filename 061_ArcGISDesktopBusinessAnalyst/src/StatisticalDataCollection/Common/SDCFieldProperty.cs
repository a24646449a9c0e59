namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common
{
  /// <summary>
  /// One choice for a statistical data collection field's setting (an apportionment method, ...): the
  /// name stored in the field and the label shown for it.
  /// </summary>
  internal class SDCFieldProperty
  {
    /// <summary>
    /// A choice whose label is its name (the variables editor's "multiple values" placeholder).
    /// </summary>
    public SDCFieldProperty(string name) : this(name, name)
    {
    }

    public SDCFieldProperty(string name, string label)
    {
      Name = name;
      Label = label;
    }

    /// <summary>
    /// The value written to the field, e.g. "GEOM".
    /// </summary>
    public string Name { get; }

    public string Label { get; }

    /// <summary>
    /// Lists and the selected-value text show the label.
    /// </summary>
    public override string ToString() => Label;
  }
}
