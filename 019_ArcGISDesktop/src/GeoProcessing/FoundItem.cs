namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>A pair carried through a query: a value found (Found) and what it was found from (Source).</summary>
  internal readonly struct FoundItem<R, T>
  {
    public readonly R Found;
    public readonly T Source;

    public FoundItem(R found, T source)
    {
      Found = found;
      Source = source;
    }
  }
}
