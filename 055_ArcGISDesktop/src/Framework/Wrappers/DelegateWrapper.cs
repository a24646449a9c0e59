namespace ArcGIS.Desktop.Framework.Wrappers
{
  /// <summary>What a ribbon control made from the configuration keeps in its Tag: the configuration record of its command.</summary>
  internal sealed class DelegateWrapper
  {
    internal DelegateWrapper(object record)
    {
      Record = record;
    }

    public object Record { get; }
  }
}
