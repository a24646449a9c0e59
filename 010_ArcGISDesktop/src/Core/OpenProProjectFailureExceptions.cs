/*
 * Defines one sealed exception type for each way opening a project can fail. Each derives from
 * ProjectOpenException and fixes its message in its constructor, so callers can catch
 * ProjectOpenException for any failure or a specific type to branch on the reason. All
 * constructors are internal, so these exceptions can only be created inside this assembly.
 */
using System;

namespace ArcGIS.Desktop.Core
{
#pragma warning disable 1591
  /// <summary>
  /// Takes no arguments and carries only a fixed message with no further detail. The types below
  /// follow the same pattern, each with its own message.
  /// </summary>
  internal sealed class OpenProProjectGeneralFailureException : ProjectOpenException
  {
    internal OpenProProjectGeneralFailureException()
      : base("Project Open failed: general failure")
    {
    }
  }

  internal sealed class OpenProProjectWriteCacheFailureException : ProjectOpenException
  {
    internal OpenProProjectWriteCacheFailureException()
      : base("Project Open failed: failure to write to the download cache location")
    {
    }
  }
  internal sealed class OpenProProjectPortalIsNotActiveException : ProjectOpenException
  {
    internal OpenProProjectPortalIsNotActiveException()
      : base("Project Open failed: the project portal is not the active portal")
    {
    }
  }
  internal sealed class OpenProProjectPortalCorruptedProjectException : ProjectOpenException
  {
    internal OpenProProjectPortalCorruptedProjectException()
      : base("Project Open failed: the project portal is corrupted")
    {
    }
  }
  internal sealed class OpenProProjectPortalConnectionDoesNotExistException : ProjectOpenException
  {
    internal OpenProProjectPortalConnectionDoesNotExistException()
      : base("Project Open failed: the correct portal is not available in ArcGIS Pro")
    {
    }
  }
  internal sealed class OpenProProjectNotExistException : ProjectOpenException
  {
    internal OpenProProjectNotExistException()
      : base("Project Open failed: item does not exist or is inaccessible")
    {
    }
  }
  internal sealed class OpenProProjectNotAuthorizedException : ProjectOpenException
  {
    internal OpenProProjectNotAuthorizedException()
      : base("Project Open failed: you do not have permission to access this resource or perform this operation")
    {
    }
  }
  internal sealed class OpenProProjectNetworkNotAvailabledException : ProjectOpenException
  {
    internal OpenProProjectNetworkNotAvailabledException()
      : base("Project Open failed: network is not available")
    {
    }
  }
  internal sealed class OpenProProjectIsLockedException : ProjectOpenException
  {
    /// <summary>
    /// Reuses only the message of the given exception. The exception object itself is not passed to
    /// the base constructor, so its type and stack trace are lost. A null argument throws
    /// NullReferenceException before the base constructor runs.
    /// </summary>
    internal OpenProProjectIsLockedException(Exception e)
      : base(e.Message)
    { }
  }

#pragma warning restore 1591
}
