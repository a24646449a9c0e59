namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>A number box with up and down arrows on the ribbon; each change of its value calls OnValueChanged.</summary>
  public abstract class Spinner : PlugIn
  {
    private double? _value;

    /// <summary>The number shown; null shows none (a selection whose values differ).</summary>
    public double? Value
    {
      get => _value;
      set
      {
        if (SetProperty(ref _value, value))
          OnValueChanged(_value);
      }
    }

    protected virtual void OnValueChanged(double? value) { }
  }
}
