/*
 * Exposes utility network item details to the catalog as awaitable calls. Every wrapper follows
 * the same path: a missing item yields a fallback value at once; otherwise the call runs on the
 * QueuedTask thread against a service that is looked up lazily and cached in a static field, and
 * any exception becomes the same fallback. The first lookup also creates one helper instance and
 * passes it to Advise on the service when the service supports that registration. Disposing that
 * instance calls Unadvise and clears the cache, so the next access looks the service up again and
 * registers a new helper.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

using UtilityNetworkItemInfoServiceUtil = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager;

namespace ArcGIS.Desktop.Internal.Catalog.UtilityNetwork
{
  /// <summary>
  /// Instances only serve as the object registered with the service through Advise and later
  /// disposed; every data method is static and shares the cached service.
  /// </summary>
  internal class UtilityNetworkHelper : IDisposable
	{
		/// <summary>
		/// The helper most recently passed to Advise. It is replaced only when absent or already
		/// disposed, so repeated lookups reuse one live instance.
		/// </summary>
		private static UtilityNetworkHelper _activeInstance = null;
		/// <summary>
		/// Null until the first access of UtilityNetworkItemInfoService, and null again after any
		/// helper is disposed, which forces a fresh lookup and Advise.
		/// </summary>
		private static IUtilityNetworkItemInfoService _utilityNetworkItemInfoService = null;
		/// <summary>
		/// Makes Dispose run its body once, whether reached through Dispose() or the finalizer.
		/// </summary>
		private bool _disposed = false;
		/// <summary>
		/// Every wrapper reads this inside its QueuedTask lambda, so the lookup and Advise happen
		/// on that thread on first use.
		/// </summary>
		internal static IUtilityNetworkItemInfoService UtilityNetworkItemInfoService
		{
			get
			{
				if (_utilityNetworkItemInfoService == null)
				{
					// If the lookup yields null, the field stays null and each later access looks
					// again; a wrapper then calls a method on null, and its catch returns the
					// fallback value.
					_utilityNetworkItemInfoService = UtilityNetworkItemInfoServiceUtil.Find<IUtilityNetworkItemInfoService>();
					// A service that does not implement the sync interface is still cached and
					// returned, but no helper is advised for it.
					var syncService = _utilityNetworkItemInfoService as ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync;
					// One shared helper instance is created on first lookup and passed to Advise.
					// A disposed one is replaced, so a later shutdown unadvises again.
					if (_activeInstance == null || _activeInstance._disposed)
					{
						_activeInstance = new UtilityNetworkHelper();
					}
					if (syncService != null)
					{
						syncService.Advise(_activeInstance);
					}
				}
				return _utilityNetworkItemInfoService;
			}
		}

		/// <summary>
		/// Reached only when Dispose() was not called first, since the explicit path suppresses
		/// finalization.
		/// </summary>
		~UtilityNetworkHelper()
	{
			Dispose(false);
	}

	public void Dispose()
	{
			Dispose(true);
	}

	/// <summary>
	/// Both paths do the same cleanup; disposing only decides whether finalization is suppressed.
	/// </summary>
	private void Dispose(bool disposing)
	{
			if (!_disposed)
			{
				// Set before Unadvise so that any call back into Dispose during unregistration
				// returns at once instead of unadvising twice.
				_disposed = true;
				// Acts on whatever service is cached at the time of disposal. If another helper
				// already cleared the field, the cast gives null and no Unadvise happens.
				var syncService = _utilityNetworkItemInfoService as ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync;
				if (syncService != null)
				{
					syncService.Unadvise();
				}
				// Clearing the shared field makes the next property access look up and advise
				// again. Because this instance is now marked disposed, that access also creates a
				// new helper.
				_utilityNetworkItemInfoService = null;

				if (disposing)
				{
					// Finalization is skipped only on the explicit Dispose() path; the finalizer
					// path has already been chosen by the runtime.
					GC.SuppressFinalize(this);
				}
			}
	}

    /// <summary>
    /// Returns false both for a missing item and for any failure, so callers cannot tell "no item"
    /// from "reset failed".
    /// </summary>
    internal static Task<bool> ResetBaseNetworkCache(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult(false);

      return QueuedTask.Run(() =>
      {
        try
        {
          // The nullable's value is copied into a local because a ref argument needs a variable.
          // Any change the service makes through ref affects only this copy, not the caller's
          // value.
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.ResetBaseNetworkCache(ref infoValue);
        }
        catch
        {
          // Every exception is swallowed here, including one thrown by the service lookup itself.
          return false;
        }
      });
    }

    /// <summary>
    /// Returns the service's string as given; null means no item or an error.
    /// </summary>
    internal static Task<string> GetBaseNetworkCreatedTimeAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetBaseNetworkCreatedTime(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Follows the same null-on-missing and null-on-error rule as the other string getters.
    /// </summary>
    internal static Task<string> GetBaseNetworkReleaseAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetBaseNetworkRelease(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// The result is whatever string the service reports for the item, passed through unchanged.
    /// </summary>
    internal static Task<string> GetProVersionAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetProVersion(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// false serves for "not a file geodatabase", for a missing item and for an error alike.
    /// </summary>
    internal static Task<bool> GetIsFileGDBAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult(false);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetIsFileGDB(ref infoValue);
        }
        catch
        {
          return false;
        }
      });
    }

    /// <summary>
    /// A null result covers both a missing item and a failed lookup.
    /// </summary>
    internal static Task<string> GetUserIdentityAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetUserIdentity(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Unlike the other wrappers, this one has no early check for a missing item. A null argument
    /// reaches .Value inside the lambda, which throws InvalidOperationException, so the task
    /// completes with null like the other error cases.
    /// </summary>
    internal static Task<Tuple<double, long>> GetIndexUpdateInfoAsync(ItemInfoValue? itemInfoValue, IndexUpdateInfo buildInfo)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          // The property is read once into a local, so the lookup and any Advise happen at most
          // once per call here.
          var service = UtilityNetworkItemInfoService;
          double buildDurationMS;
          long featureCount;
          var infoValue = itemInfoValue.Value;
          // buildInfo is passed through unchanged. The two out values are filled by the service
          // and only read if the call returns normally.
          service.GetIndexUpdateInfo(ref infoValue, buildInfo, out buildDurationMS, out featureCount);
          // Item1 is the build duration in milliseconds and Item2 the feature count, in the order
          // the service fills them.
          return new Tuple<double, long>(buildDurationMS, featureCount);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// The property set comes straight from the service; null stands for a missing item or an
    /// error.
    /// </summary>
    internal static Task<INativePropertySet> GetBaseNetworkPropertySetAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<INativePropertySet>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetBaseNetworkPropertySet(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Index validity is returned as a string, not a bool, so the caller receives the service's
    /// text directly.
    /// </summary>
    internal static Task<string> GetIsValidIndexAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetIsValidIndex(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Counts here and in the next several wrappers are strings from the service. A null result
    /// means missing item or error, never zero.
    /// </summary>
    internal static Task<string> GetPointErrorCountAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetPointErrorCount(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    internal static Task<string> GetLineErrorCountAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetLineErrorCount(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    internal static Task<string> GetPolygonErrorCountAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetPolygonErrorCount(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Same contract as the point, line and polygon error counts.
    /// </summary>
    internal static Task<string> GetNonSpatialErrorCountAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetNonSpatialErrorCount(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// A null result never means zero dirty areas, only a missing item or a failure.
    /// </summary>
    internal static Task<string> GetDirtyAreaCountAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetDirtyAreaCount(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    internal static Task<string> GetEdgeCountAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetEdgeCount(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    internal static Task<string> GetJunctionCountAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetJunctionCount(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Array results follow the same rule: null for a missing item or an error. An empty array can
    /// only come from the service itself.
    /// </summary>
    internal static Task<IUNRuleInterop[]> GetUNRulesAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<IUNRuleInterop[]>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetUNRules(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Returns the service's array unchanged, with no copying or filtering.
    /// </summary>
    internal static Task<IUNDomainNetworkInterop[]> GetUNDomainNetworksAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<IUNDomainNetworkInterop[]>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetUNDomainNetworks(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    internal static Task<IUNAttributeInterop[]> GetBaseNetworkAttributesAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<IUNAttributeInterop[]>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetBaseNetworkAttributes(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    internal static Task<IUNAssignmentInterop[]> GetBaseNetworkAssignmentsAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<IUNAssignmentInterop[]>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetBaseNetworkAssignments(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Terminal configurations use the same null-on-failure contract as the other array getters.
    /// </summary>
    internal static Task<IUNTerminalConfigurationInterop[]> GetUNTerminalConfigurationsAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<IUNTerminalConfigurationInterop[]>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetUNTerminalConfigurations(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    internal static Task<IUNCategoryInterop[]> GetUNCategoriesAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<IUNCategoryInterop[]>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetUNCategories(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    internal static Task<IUNTraceConfigurationInterop[]> GetBaseNetworkTraceConfigurationsAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<IUNTraceConfigurationInterop[]>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetBaseNetworkTraceConfigurations(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    internal static Task<IUNDiagramTemplateInterop[]> GetNetworkDiagramTemplatesAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<IUNDiagramTemplateInterop[]>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetNetworkDiagramTemplates(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Returns a property set like GetBaseNetworkPropertySetAsync, with the same null fallbacks.
    /// </summary>
    internal static Task<INativePropertySet> GetTraceNetworkParticipatingClassesAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<INativePropertySet>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetTraceNetworkParticipatingClasses(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Returns a Task like its neighbors despite lacking the Async suffix, so callers still need to
    /// await it.
    /// </summary>
    internal static Task<string> GetMinimumClientVersion(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetMinimumClientVersion(ref infoValue);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Converts the service's bool into the localized Enabled or Disabled text. null means a
    /// missing item or an error, so a display can tell "unknown" apart from "Disabled".
    /// </summary>
    internal static Task<string> GetHasClusterKeyAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetHasClusterKey(ref infoValue) ? BaseNetworkPropertiesViewRes.Enabled : BaseNetworkPropertiesViewRes.Disabled;
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// -1 is the fallback for both a missing item and an error, so callers must treat negative
    /// results as "no value".
    /// </summary>
    internal static Task<long> GetSchemaGenerationAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult(-1L);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetSchemaGeneration(ref infoValue);
        }
        catch
        {
          return -1L;
        }
      });
    }

    /// <summary>
    /// Uses the same -1 fallback as the schema generation getter.
    /// </summary>
    internal static Task<long> GetPartitionIDSizeAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult(-1L);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetPartitionIDSize(ref infoValue);
        }
        catch
        {
          return -1L;
        }
      });
    }

    /// <summary>
    /// false is also returned when the item is missing or the call throws, so it does not prove the
    /// network has no telecom domain.
    /// </summary>
    internal static Task<bool> GetHasTelecomDomainNetworkAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult(false);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetHasTelecomDomainNetwork(ref infoValue);
        }
        catch
        {
          return false;
        }
      });
    }

    /// <summary>
    /// -1 marks a missing item or a failure, as in the other long-valued getters.
    /// </summary>
    internal static Task<long> GetMaxWavelengthsAsync(ItemInfoValue? itemInfoValue)
    {
      if (itemInfoValue == null)
        return Task.FromResult(-1L);

      return QueuedTask.Run(() =>
      {
        try
        {
          var infoValue = itemInfoValue.Value;
          return UtilityNetworkItemInfoService.GetMaxWavelengths(ref infoValue);
        }
        catch
        {
          return -1L;
        }
      });
    }

  }
}
