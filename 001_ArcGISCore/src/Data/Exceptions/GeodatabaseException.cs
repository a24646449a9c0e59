using System;

namespace ArcGIS.Core.Data.Exceptions
{
  /// <summary>
  /// The exception the geodatabase classes throw when the data store reports an error; the
  /// native error, when there is one, is the inner exception.
  /// </summary>
  [Serializable]
  public class GeodatabaseException : Exception
  {
    public GeodatabaseException()
    {
    }

    public GeodatabaseException(string message) : base(message)
    {
    }

    public GeodatabaseException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }
}
