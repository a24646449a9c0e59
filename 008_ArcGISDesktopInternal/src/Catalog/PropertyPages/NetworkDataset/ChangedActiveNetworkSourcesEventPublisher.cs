/*
 * Describes and broadcasts changes to the set of active network sources. Notify first applies the
 * change to the current network dataset schema properties, activating added packages or
 * deactivating removed ones, and only then raises the event with the same set, so handlers see the
 * updated schema. A null or empty set, missing schema properties, or a None change produces no
 * update and no event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	#region Public Structs and Enums Section

	/// <summary>
	/// Carries the kind of change and the affected packages to subscribers of
	/// ChangedActiveNetworkSourcesEventPublisher.
	/// </summary>
	public sealed class ChangedActiveNetworkSourcesEventArgs : EventArgs
	{
		public ChangedActiveNetworkSourcesEventArgs(CollectionChangeEnum collectionChangeType,
			HashSet<DataSchemaSourceInfoPackage> changedDataSchemaSourceInfoPackageSet)
		{
			this.CollectionChangeType = collectionChangeType;
			this.ChangedDataSchemaSourceInfoPackageSet = changedDataSchemaSourceInfoPackageSet;
		}

		public CollectionChangeEnum CollectionChangeType
		{ get; set; }

		public HashSet<DataSchemaSourceInfoPackage> ChangedDataSchemaSourceInfoPackageSet
		{ get; set; }
	}

	#endregion

	#region Constructors

	public sealed class ChangedActiveNetworkSourcesEventPublisher
	{
		#region Constructors

		#endregion

		#region Events

		public event EventHandler<ChangedActiveNetworkSourcesEventArgs> EventHandler;

		#endregion

		#region HelperMethods

		/// <summary>
		/// Removals are processed before additions, each as its own update and event. Null or empty
		/// sets are skipped, so a call with only additions raises one Add event.
		/// </summary>
		public void Notify(HashSet<DataSchemaSourceInfoPackage> removedDataSchemaSourceInfoPackageSet = null,
			HashSet<DataSchemaSourceInfoPackage> addedDataSchemaSourceInfoPackageSet = null)
		{
			if ((removedDataSchemaSourceInfoPackageSet != null) && removedDataSchemaSourceInfoPackageSet.Any())
			{
				Notify(CollectionChangeEnum.Remove, removedDataSchemaSourceInfoPackageSet);
			}

			if ((addedDataSchemaSourceInfoPackageSet != null) && addedDataSchemaSourceInfoPackageSet.Any())
			{
				Notify(CollectionChangeEnum.Add, addedDataSchemaSourceInfoPackageSet);
			}
		}

		public void Notify(CollectionChangeEnum collectionChangeType, HashSet<DataSchemaSourceInfoPackage> changedDataSchemaSourceInfoPackageSet)
		{
			if ((changedDataSchemaSourceInfoPackageSet == null) || (!changedDataSchemaSourceInfoPackageSet.Any())) { return; }

			// Without current schema properties the change is neither applied nor announced.
			NetworkDatasetSchemaProps ndProps = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps;
			if (ndProps == null) { return; }

			switch (collectionChangeType)
			{
				case CollectionChangeEnum.None:
					return;
				case CollectionChangeEnum.Add:
					ndProps.ActivatedNetworkSourceModels(changedDataSchemaSourceInfoPackageSet);
					break;
				case CollectionChangeEnum.Remove:
					ndProps.DeactivatedNetworkSourceModels(changedDataSchemaSourceInfoPackageSet);
					break;
			}

			// Handlers receive the same HashSet instance the caller passed in.
			this.EventHandler?.Invoke(this, new ChangedActiveNetworkSourcesEventArgs(collectionChangeType, changedDataSchemaSourceInfoPackageSet));
		}

		#endregion
	}

	#endregion
}
