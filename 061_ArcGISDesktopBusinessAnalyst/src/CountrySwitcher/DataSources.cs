using System;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher
{
  /// <summary>
  /// The country switcher's data sources as the user settings keep them (Settings.DatasourceSettings);
  /// no file reads members of it.
  /// </summary>
  [Serializable]
  internal class DataSources
  {
  }
}
