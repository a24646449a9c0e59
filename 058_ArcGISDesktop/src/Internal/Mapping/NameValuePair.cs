namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A name shown for a value (an item of a list the user picks from).</summary>
  public class NameValuePair
  {
    public NameValuePair(string name, object value)
    {
      Name = name;
      Value = value;
    }

    public string Name { get; }

    public object Value { get; }

    public override string ToString() => Name;
  }
}
