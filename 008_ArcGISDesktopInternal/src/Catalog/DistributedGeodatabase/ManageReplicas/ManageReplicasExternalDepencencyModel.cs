using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
	/// <summary>
	/// Class to hold all external dependencies to some non-UX static methods/classes. This
	/// allows us to easily create a mock for unit tests
	/// </summary>
	/// <since>1.4</since>
	public class ManageReplicasExternalDepencencyModel : IManageReplicasExternalDependencyModel
	{
		#region IManageReplicasExternalDependencyModel

		/// <summary>
		/// Gets all the replicas from the item info using the ArcGIS.Desktop.Internal.Core.ItemInfoHelper class
		/// </summary>
		/// <param name="projectItem">Item holding the replicas</param>
		/// <returns></returns>
		/// <since>1.4</since>
		public async Task<INativePropertySet> GetGeodatabaseReplicasFromItemInfoAsync(Item projectItem)
		{
			// Items that are not IItemInternal have no item info, so the result is null rather
			// than an exception.
			var internalItem = projectItem as IItemInternal;
			if (internalItem == null)
				return null;

			try
			{
				// Any exception from reading the geodatabase replicas also gives null, so callers
				// cannot tell a failure from an item with no replicas.
				return await ItemInfoHelper.GetGeodatabaseReplicasFromItemInfoAsync(internalItem.ItemInfoValue);
			}
			catch (Exception)
			{

			}

			return null;
		}

		/// <summary>
		/// Gets all the replicas from the item info using the ArcGIS.Desktop.Internal.Core.ItemInfoHelper class
		/// </summary>
		/// <param name="projectItem">Item holding the replicas</param>
		/// <returns></returns>
		/// <since>1.4</since>
		public async Task<INativePropertySet> GetFeatureServiceReplicasFromItemInfoAsync(Item projectItem)
		{
			// Non-internal items give null, the same as the geodatabase variant.
			var internalItem = projectItem as IItemInternal;
			if (internalItem == null)
				return null;

			try
			{
				// Exceptions while reading the feature service replicas give null as well.
				return await ItemInfoHelper.GetFeatureServiceReplicasFromItemInfoAsync(internalItem.ItemInfoValue);
			}
			catch (Exception)
			{

			}

			return null;
		}

		/// <summary>
		/// Resets the replica logging values to flag the ItemInfoHelper to update itself
		/// </summary>
		/// <returns></returns>
		/// <since>1.4</since>
		public async Task ResetReplicaLoggingPropertiesAsync()
		{
			try
			{
				// Failures are swallowed, so callers awaiting this method never see an exception
				// from the reset.
				await ItemInfoHelper.ResetReplicaLoggingPropertiesAsync();
			}
			catch (Exception)
			{

			}
		}

		#endregion
	}
}
