namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>What a custom parameter row asks of the page that holds it: to check it, and to take it away.</summary>
  internal interface ICustomParametersCallback
  {
    /// <summary>The error of the row (null when it is valid).</summary>
    string Validate(CustomParameterItemViewModel item);

    void Remove(CustomParameterItemViewModel item);

    bool CanRemove();
  }
}
