namespace ArcGIS.Desktop.BusinessAnalyst.Services.VariableList
{
  /// <summary>
  /// Provides the saved variable lists that a data browser model offers.
  /// </summary>
  internal interface IVariableListProvider
  {
  }
}
