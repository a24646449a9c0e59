using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Carries the kind of change and the attributes that were added to or removed from the schema.
	/// </summary>
	public sealed class ChangedActiveNetworkAttributesEventArgs : EventArgs
	{
		public ChangedActiveNetworkAttributesEventArgs(CollectionChangeEnum collectionChangeType, IReadOnlyCollection<NetworkAttribute> changedNetworkAttributes)
		{
			CollectionChangeType = collectionChangeType;
			ChangedNetworkAttributes = changedNetworkAttributes;
		}

		public CollectionChangeEnum CollectionChangeType { get; }

		public IReadOnlyCollection<NetworkAttribute> ChangedNetworkAttributes { get; }
	}

	/// <summary>
	/// Tells the pages that attributes were added to or removed from the schema (the directions page
	/// lists them for its attribute assignments).
	/// </summary>
	public sealed class ChangedActiveNetworkAttributesEventPublisher
	{
		public event EventHandler<ChangedActiveNetworkAttributesEventArgs> EventHandler;

		/// <summary>
		/// An empty or null set of attributes tells nothing.
		/// </summary>
		public void Notify(CollectionChangeEnum collectionChangeType, IReadOnlyCollection<NetworkAttribute> changedNetworkAttributes)
		{
			if (changedNetworkAttributes == null || changedNetworkAttributes.Count == 0)
				return;
			this.EventHandler?.Invoke(this, new ChangedActiveNetworkAttributesEventArgs(collectionChangeType, changedNetworkAttributes));
		}
	}

	/// <summary>
	/// Carries the attribute whose properties (name, units, data type) changed.
	/// </summary>
	public sealed class ChangedNetworkAttributePropertyTypesFlagEventArgs : EventArgs
	{
		public ChangedNetworkAttributePropertyTypesFlagEventArgs(NetworkAttribute networkAttribute)
		{
			NetworkAttribute = networkAttribute;
		}

		public NetworkAttribute NetworkAttribute { get; }
	}

	/// <summary>
	/// Tells the pages that an attribute's properties changed.
	/// </summary>
	public sealed class ChangedNetworkAttributePropertyTypesFlagEventPublisher
	{
		public event EventHandler<ChangedNetworkAttributePropertyTypesFlagEventArgs> EventHandler;

		public void Notify(NetworkAttribute networkAttribute)
		{
			this.EventHandler?.Invoke(this, new ChangedNetworkAttributePropertyTypesFlagEventArgs(networkAttribute));
		}
	}
}
