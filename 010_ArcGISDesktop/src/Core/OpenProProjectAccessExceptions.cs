/*
 * Defines two sealed ProjectOpenException subtypes, each passing a fixed message to its base: one
 * for a permission failure, one for an unavailable network.
 */
namespace ArcGIS.Desktop.Core
{
  internal sealed class OpenProProjecNotAuthorizedException : ProjectOpenException
  {
    /// <summary>
    /// Takes no arguments, so every instance carries the same message.
    /// </summary>
    internal OpenProProjecNotAuthorizedException()
      : base("Project Open failed: you do not have permission to access this resource or peroform this operation")
    { }
  }

  internal sealed class OpenProProjecNetworkNotAvailabledException : ProjectOpenException
  {
    internal OpenProProjecNetworkNotAvailabledException()
      : base("Project Open failed: network is not available")
    { }
  }
}
