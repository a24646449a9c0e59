namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>A pair carried through a query: a value found (r) and what it was found from (t).</summary>
  internal readonly struct ae<R, T>
  {
    public readonly R r;
    public readonly T t;

    public ae(R r, T t)
    {
      this.r = r;
      this.t = t;
    }
  }
}
