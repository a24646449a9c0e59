using System;

namespace ArcGIS.Core.Data.Exceptions
{
  /// <summary>The exception thrown when an operation on a field fails.</summary>
  [Serializable]
  public class GeodatabaseFieldException : GeodatabaseException
  {
    public GeodatabaseFieldException()
    {
    }

    public GeodatabaseFieldException(string message) : base(message)
    {
    }

    public GeodatabaseFieldException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }

  /// <summary>The exception thrown when an operation on a parcel fabric fails.</summary>
  [Serializable]
  public class GeodatabaseParcelFabricException : GeodatabaseException
  {
    public GeodatabaseParcelFabricException()
    {
    }

    public GeodatabaseParcelFabricException(string message) : base(message)
    {
    }

    public GeodatabaseParcelFabricException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }

  /// <summary>The exception thrown when an operation on a table or feature class fails.</summary>
  [Serializable]
  public class GeodatabaseTableException : GeodatabaseException
  {
    public GeodatabaseTableException()
    {
    }

    public GeodatabaseTableException(string message) : base(message)
    {
    }

    public GeodatabaseTableException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }

  /// <summary>The exception thrown when an operation on a version fails.</summary>
  [Serializable]
  public class GeodatabaseVersionException : GeodatabaseException
  {
    public GeodatabaseVersionException()
    {
    }

    public GeodatabaseVersionException(string message) : base(message)
    {
    }

    public GeodatabaseVersionException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }

  /// <summary>The exception thrown when an operation on a utility network fails.</summary>
  [Serializable]
  public class GeodatabaseUtilityNetworkException : GeodatabaseException
  {
    public GeodatabaseUtilityNetworkException()
    {
    }

    public GeodatabaseUtilityNetworkException(string message) : base(message)
    {
    }

    public GeodatabaseUtilityNetworkException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }

  /// <summary>The exception thrown when an operation on a workspace (a geodatabase or other data store) fails.</summary>
  [Serializable]
  public class GeodatabaseWorkspaceException : GeodatabaseException
  {
    public GeodatabaseWorkspaceException()
    {
    }

    public GeodatabaseWorkspaceException(string message) : base(message)
    {
    }

    public GeodatabaseWorkspaceException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }
}
