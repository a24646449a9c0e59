namespace ArcGIS.Desktop.Internal.DataReviewer.Common
{
  /// <summary>
  /// A value with the text a list shows for it; it stands for its value wherever one is wanted.
  /// </summary>
  internal class DisplayValueT<T>
  {
    public DisplayValueT(string display, T value)
    {
      Display = display;
      Value = value;
    }

    public string Display { get; }

    public T Value { get; }

    public static implicit operator T(DisplayValueT<T> displayValue) => displayValue is null ? default : displayValue.Value;

    public override string ToString() => Display ?? Value?.ToString();
  }
}
