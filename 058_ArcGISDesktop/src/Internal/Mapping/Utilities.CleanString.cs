namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>The name cleaned as CleanString(name, null) cleans it, in the form the transformation picker calls.</summary>
    public static string CleanString(this string name) => CleanString(name, null);
  }
}
