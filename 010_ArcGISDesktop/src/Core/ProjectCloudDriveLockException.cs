/*
 * Exception carrying only a caller-supplied message, creatable only from its own assembly.
 */
using System;

namespace ArcGIS.Desktop.Core
{
  public sealed class ProjectCloudDriveLockException : Exception
  {
    internal ProjectCloudDriveLockException(string msg) : base(msg) { }
  }
}
