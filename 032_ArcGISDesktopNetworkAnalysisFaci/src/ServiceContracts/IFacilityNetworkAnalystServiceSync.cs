using System.ComponentModel;

namespace ServiceContracts
{
  /// <summary>
  /// The callbacks of the facility network service: the module that implements it advises the
  /// service of itself on start and unadvises on close. No callback is called by the module's files.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IFacilityNetworkAnalystServiceSync
  {
  }
}
