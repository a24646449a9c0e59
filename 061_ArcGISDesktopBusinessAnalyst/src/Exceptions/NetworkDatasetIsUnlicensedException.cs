using System;

namespace ArcGIS.Desktop.BusinessAnalyst.Exceptions
{
  /// <summary>
  /// The data source's network dataset has no licence, so drive-time trade areas can't be made.
  /// </summary>
  internal class NetworkDatasetIsUnlicensedException : Exception
  {
  }
}
