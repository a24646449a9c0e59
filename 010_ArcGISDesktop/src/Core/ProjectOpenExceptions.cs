/*
 * Exception types for project open failures, plus six save-time types for missing or invalid
 * project defaults. Every sealed class only passes a fixed resource string to its base, so callers
 * tell failures apart solely by catch type. ProjectOpenException is abstract and its constructors
 * are internal, so only this assembly can create any of these. The save types derive from
 * ProjectSaveException, not ProjectOpenException, so a catch for open failures will not catch
 * them.
 */
using System;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core
{
  public abstract class ProjectOpenException : Exception
  {
    /// <summary>
    /// Uses the generic open-failure resource text when a subclass supplies none.
    /// </summary>
    internal ProjectOpenException() : base(Resources.ProjectOpenException) { }
    /// <summary>
    /// Lets each subclass pass its own localized message.
    /// </summary>
    internal ProjectOpenException(string msg) : base(msg) { }
  }

  /// <summary>
  /// Public, so code outside the assembly can catch this case by type. The classes below have no
  /// access modifier and are therefore internal at namespace level.
  /// </summary>
  public sealed class OpenProjectNotLoggedInException : ProjectOpenException
  {
    internal OpenProjectNotLoggedInException() : base(Resources.OpenProjectNotLoggedInException) { }
  }

  /// <summary>
  /// Each class from here on takes no arguments except ProProjectOpenIsLockedException; each
  /// message comes from a resource, so the text follows the resource file's culture.
  /// </summary>
  sealed class ProProjectOpenGeneralFailureException : ProjectOpenException
  {
    internal ProProjectOpenGeneralFailureException() : base(Resources.OpenProProjectGeneralFailureException) { }
  }

  sealed class ProProjectOpenWriteCacheFailureException : ProjectOpenException
  {
    internal ProProjectOpenWriteCacheFailureException() : base(Resources.OpenProProjectWriteCacheFailureException) { }
  }

  sealed class ProProjectOpenPortalIsNotActiveException : ProjectOpenException
  {
    internal ProProjectOpenPortalIsNotActiveException() : base(Resources.OpenProProjectPortalIsNotActiveException) { }
  }

  sealed class ProProjectOpenPortalCorruptedProjectException : ProjectOpenException
  {
    internal ProProjectOpenPortalCorruptedProjectException() : base(Resources.OpenProProjectPortalCorruptedProjectException) { }
  }

  sealed class ProProjectOpenPortalConnectionDoesNotExistException : ProjectOpenException
  {
    internal ProProjectOpenPortalConnectionDoesNotExistException() : base(Resources.OpenProProjectPortalConnectionDoesNotExistException) { }
  }

  /// <summary>
  /// Thrown if the project to open doesn't exist
  /// eg. wasn't found on the server
  /// </summary>
  sealed class ProProjectOpenNotExistException : ProjectOpenException
  {
    internal ProProjectOpenNotExistException() : base(Resources.OpenProProjectNotExistException) { }
  }

  sealed class ProProjectOpenNotAuthorizedException : ProjectOpenException
  {
    internal ProProjectOpenNotAuthorizedException() : base(Resources.OpenProProjectNotAuthorizedException) { }
  }

  /// <summary>
  /// Thrown when the network is not available when opening a project to use portal
  /// </summary>
  sealed class ProProjectOpenNetworkNotAvailabledException : ProjectOpenException
  {
    internal ProProjectOpenNetworkNotAvailabledException() : base(Resources.OpenProProjectNetworkNotAvailabledException) { }
  }

  /// <summary>
  /// Unlike the others, this constructor needs an Exception argument at every place it is created.
  /// </summary>
  sealed class ProProjectOpenIsLockedException : ProjectOpenException
  {
    internal ProProjectOpenIsLockedException(Exception e) : base(Resources.OpenProProjectIsLockedException) { }
  }

  sealed class ProProjectOpenAlreadyOpenException : ProjectOpenException
  {
    internal ProProjectOpenAlreadyOpenException() : base(Resources.OpenProProjectAlreadyOpenException) { }
  }

  /// <summary>
  /// The six version classes differ only in type and resource string, so a handler must name each
  /// one or catch ProjectOpenException to cover all of them.
  /// </summary>
  sealed class ProProjectOpenBothNewVersionException : ProjectOpenException
  {
    internal ProProjectOpenBothNewVersionException() : base(Resources.OpenProProjectBothNewVersionException) { }
  }

  sealed class ProProjectOpenLocalNewVersionException : ProjectOpenException
  {
    internal ProProjectOpenLocalNewVersionException() : base(Resources.OpenProProjectLocalNewVersionException) { }
  }

  sealed class ProProjectOpenPortalNewVersionException : ProjectOpenException
  {
    internal ProProjectOpenPortalNewVersionException() : base(Resources.OpenProProjectPortalNewVersionException) { }
  }

  sealed class ProProjectOpenBothOldVersionException : ProjectOpenException
  {
    internal ProProjectOpenBothOldVersionException() : base(Resources.OpenProProjectBothOldVersionException) { }
  }

  sealed class ProProjectOpenLocalOldVersionException : ProjectOpenException
  {
    internal ProProjectOpenLocalOldVersionException() : base(Resources.OpenProProjectLocalOldVersionException) { }
  }

  sealed class ProProjectOpenPortalOldVersionException : ProjectOpenException
  {
    internal ProProjectOpenPortalOldVersionException() : base(Resources.OpenProProjectPortalOldVersionException) { }
  }

  /// <summary>
  /// The three open-time default-item classes match the three missing save-time classes below by
  /// name, but they belong to different hierarchies.
  /// </summary>
  sealed class ProjectOpenMissingDefaultGeodatabaseException : ProjectOpenException
  {
    internal ProjectOpenMissingDefaultGeodatabaseException() : base(Resources.OpenProjectMissingDefaultGeodatabaseException) { }
  }

  sealed class ProjectOpenMissingDefaultToolboxException : ProjectOpenException
  {
    internal ProjectOpenMissingDefaultToolboxException() : base(Resources.OpenProjectMissingDefaultToolboxException) { }
  }

  sealed class ProjectOpenMissingDefaultHomeFolderException : ProjectOpenException
  {
    internal ProjectOpenMissingDefaultHomeFolderException() : base(Resources.OpenProjectMissingDefaultHomeFolderException) { }
  }

  /// <summary>
  /// Missing and invalid variants each cover geodatabase, toolbox and home folder, giving six
  /// separate types.
  /// </summary>
  sealed class ProjectSaveMissingDefaultGeodatabaseException : ProjectSaveException
  {
    internal ProjectSaveMissingDefaultGeodatabaseException() : base(Resources.SaveProjectMissingDefaultGeodatabaseException) { }
  }

  sealed class ProjectSaveMissingDefaultToolboxException : ProjectSaveException
  {
    internal ProjectSaveMissingDefaultToolboxException() : base(Resources.SaveProjectMissingDefaultToolboxException) { }
  }

  sealed class ProjectSaveMissingDefaultHomeFolderException : ProjectSaveException
  {
    internal ProjectSaveMissingDefaultHomeFolderException() : base(Resources.SaveProjectMissingDefaultHomeFolderException) { }
  }

  /// <summary>
  /// The invalid variants are distinct from the missing ones, so handlers that treat both cases
  /// alike must list both types or catch ProjectSaveException.
  /// </summary>
  sealed class ProjectSaveInvalidDefaultGeodatabaseException : ProjectSaveException
  {
    internal ProjectSaveInvalidDefaultGeodatabaseException() : base(Resources.SaveProjectInvalidDefaultGeodatabaseException) { }
  }

  sealed class ProjectSaveInvalidDefaultToolboxException : ProjectSaveException
  {
    internal ProjectSaveInvalidDefaultToolboxException() : base(Resources.SaveProjectInvalidDefaultToolboxException) { }
  }

  sealed class ProjectSaveInvalidDefaultHomeFolderException : ProjectSaveException
  {
    internal ProjectSaveInvalidDefaultHomeFolderException() : base(Resources.SaveProjectInvalidDefaultHomeFolderException) { }
  }
}
