using System;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Save As to a cloud drive, with its own resource message.
  /// </summary>
  public sealed class ProjectCloudDriveSaveAsException : ProjectSaveException
  {
    internal ProjectCloudDriveSaveAsException() : base(Resources.ProjectCloudDriveSaveAsException) { }
  }

  /// <summary>
  /// Base for every save failure, so callers can catch them all in one place; the parameterless
  /// form uses the general save message.
  /// </summary>
  public abstract class ProjectSaveException : Exception
  {
    internal ProjectSaveException() : base(Resources.ProjectSaveException) { }
    internal ProjectSaveException(string msg) : base(msg) { }
  }

  /// <summary>
  /// Thrown when the file path specified in the Save As dialog... doesn't exist
  /// </summary>
  public sealed class ProjectSavePathNotFoundException : ProjectSaveException
  {
    internal ProjectSavePathNotFoundException() : base(Resources.ProjectSavePathNotFoundException) { }
  }

  /// <summary>
  /// Thrown when there isn't enough disk space to save the file
  /// </summary>
  public sealed class ProjectSaveDiskFullException : ProjectSaveException
  {
    internal ProjectSaveDiskFullException() : base(Resources.ProjectSaveDiskFullException) { }
  }
  /// <summary>
  /// Thrown when there is a write error e.g. IOException... doesn't include when there isn't enough disk space available
  /// </summary>
  public sealed class ProjectSaveWriteErrorException : ProjectSaveException
  {
    internal ProjectSaveWriteErrorException() : base(Resources.ProjectSaveWriteErrorException) { }
  }

  /// <summary>
  /// Base for failures while saving through a portal; each subclass supplies its own resource
  /// message.
  /// </summary>
  public abstract class ProjectSavePortalException : ProjectSaveException
  {
    internal ProjectSavePortalException(string msg) : base(msg) { }
  }
  /// <summary>
  /// Thrown when there is a general saving issue when leveraging Portal
  /// </summary>
  public sealed class ProjectSaveGeneralPortalException : ProjectSavePortalException
  {
    /// <summary>
    /// Used when a portal save fails for a reason not covered by a more specific type.
    /// </summary>
    internal ProjectSaveGeneralPortalException() : base(Resources.ProjectSaveGeneralPortalException) { }
  }

  /// <summary>
  /// Thrown when trying to leverage Portal and Portal is not active
  /// </summary>
  public sealed class ProjectSaveNotActivePortalException : ProjectSavePortalException
  {
    internal ProjectSaveNotActivePortalException() : base(Resources.ProjectSaveNotActivePortalException) { }
  }
  /// <summary>
  /// Thrown when trying to leverage Portal and Portal's url is empty (user is not signed)
  /// </summary>
  public sealed class ProjectSaveNoPortalUrlException : ProjectSavePortalException
  {
    /// <summary>
    /// An empty portal URL is treated as the user not being signed in.
    /// </summary>
    internal ProjectSaveNoPortalUrlException() : base(Resources.ProjectSaveNoPortalUrlException) { }
  }
  /// <summary>
  /// Thrown when the user is not signed on to a Portal
  /// </summary>
  public sealed class ProjectSaveNotSignedOnException : ProjectSavePortalException
  {
    internal ProjectSaveNotSignedOnException() : base(Resources.ProjectSaveNotSignedOnException) { }
  }
  /// <summary>
  /// Thrown when the Project cannot get a token to access resources via Portal
  /// </summary>
  public sealed class ProjectSaveCannotGetTokenException : ProjectSavePortalException
  {
    internal ProjectSaveCannotGetTokenException() : base(Resources.ProjectSaveCannotGetTokenException) { }
  }
  /// <summary>
  /// Thrown when there is no cache that exists eg. project was renamed/moved around directories
  /// </summary>
  internal sealed class ProjectSaveNotExistException : ProjectSavePortalException
  {
    /// <summary>
    /// The local cache is expected to be found where the project was; a rename or move breaks that.
    /// </summary>
    internal ProjectSaveNotExistException() : base(Resources.ProjectSaveNotExistException) { }
  }

  /// <summary>
  /// Thrown if there is a permission issue eg. put forbidden
  /// </summary>
  internal sealed class ProjectSaveNotAuthorizedException : ProjectSavePortalException
  {
    internal ProjectSaveNotAuthorizedException() : base(Resources.ProjectSaveNotAuthorizedException) { }
  }

  /// <summary>
  /// Thrown when the Project cannot upload resources to Portal due to space limits of the projects to upload (precheck)
  /// </summary>
  internal sealed class ProjectSaveExceedLimitPreCheckException : ProjectSavePortalException
  {
    /// <summary>
    /// Raised before any upload starts, from the size of what is about to be sent.
    /// </summary>
    internal ProjectSaveExceedLimitPreCheckException() : base(Resources.ProjectSaveExceedLimitPreCheckException) { }
  }

  /// <summary>
  /// Thrown when the Project cannot upload resources to Portal due to space limits of the projects to upload (postcheck)
  /// </summary>
  internal sealed class ProjectSaveExceedLimitPostCheckException : ProjectSavePortalException
  {
    /// <summary>
    /// Raised after upload, when the portal reports the limit was passed.
    /// </summary>
    internal ProjectSaveExceedLimitPostCheckException() : base(Resources.ProjectSaveExceedLimitPostCheckException) { }
  }

  /// <summary>
  /// Thrown when failed to connect to the Portal
  /// </summary>
  internal sealed class ProjectSaveFailedToConnectException : ProjectSavePortalException
  {
    internal ProjectSaveFailedToConnectException() : base(Resources.ProjectSaveFailedToConnectException) { }
  }

  /// <summary>
  /// Thrown when saving a project from one Portal to another is not supported
  /// </summary>
  internal sealed class ProjectSaveAsPortal2PortalNoImplException : ProjectSavePortalException
  {
    internal ProjectSaveAsPortal2PortalNoImplException() : base(Resources.ProjectSaveAsPortal2PortalNoImplException) { }
  }

  /// <summary>
  /// Thrown when Pro fails to acquire a lock on the resource item
  /// </summary>
  internal sealed class ProjectSaveAcquireLockFailedException : ProjectSavePortalException
  {
    internal ProjectSaveAcquireLockFailedException() : base(Resources.ProjectSaveAcquireLockFailedException) { }
    /// <summary>
    /// Allows a lock message more specific than the default resource text.
    /// </summary>
    internal ProjectSaveAcquireLockFailedException(string msg) : base(msg) { }
  }

  /// <summary>
  /// Thrown if the resource file is too big, either by itself or combine with the project or aux file(s)
  /// </summary>

  internal sealed class ProjectSaveFileSizeExceedLimitException : ProjectSavePortalException
  {
    internal ProjectSaveFileSizeExceedLimitException() : base(Resources.ProjectSaveFileSizeExceedLimitException) { }
  }

  /// <summary>
  /// Thrown if the confirm upload (POST) fails to return hash matching the one we send (MD5)
  /// </summary>
  internal sealed class ProjectSaveMD5HashComparisonException : ProjectSavePortalException
  {
    /// <summary>
    /// The hash returned by the confirm step must equal the MD5 hash sent; any mismatch fails the
    /// save.
    /// </summary>
    internal ProjectSaveMD5HashComparisonException() : base(Resources.ProjectSaveMD5HashComparisonException) { }
  }

  /// <summary>
  /// Thrown when there is a time out
  /// </summary>
  internal sealed class ProjectSaveTimedOutException : ProjectSavePortalException
  {
    internal ProjectSaveTimedOutException() : base(Resources.ProjectSaveTimedOutException) { }
  }

  /// <summary>
  /// Thrown when the project save had been canceled by the user (from the time picker button or the cancel on the dialog)
  /// </summary>
  internal sealed class ProjectSaveCanceledException : ProjectSavePortalException
  {
    /// <summary>
    /// Cancel is reported as an exception so the save path unwinds the same way as on failure.
    /// </summary>
    internal ProjectSaveCanceledException() : base(Resources.ProjectSaveCanceledException) { }
  }

  /// <summary>
  /// Thrown when a very specific task failed
  /// eg. move package to shared drive where task was responsible for moving resources AND packing the project
  /// </summary>
  public sealed class ProjectSaveGeneralFailureException : ProjectSaveException
  {
    /// <summary>
    /// Derives straight from ProjectSaveException, not the portal base, since it also covers
    /// non-portal tasks.
    /// </summary>
    internal ProjectSaveGeneralFailureException() : base(Resources.ProjectSaveGeneralFailureException) { }
  }

}
