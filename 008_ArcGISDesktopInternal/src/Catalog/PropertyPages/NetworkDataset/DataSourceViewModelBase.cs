using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Base of the view models of one data source of the network dataset (a network source, an
	/// auxiliary data source, a group connectivity entry), over its source info package. A null
	/// package stands for the unset source: its schema item is empty.
	/// </summary>
	public abstract class DataSourceViewModelBase : ViewModelBase
	{
		private bool _isActive;

		protected DataSourceViewModelBase(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage)
			: this(dataSchemaSourceInfoPackage, dataSchemaSourceInfoPackage?.IsActive ?? false)
		{
		}

		protected DataSourceViewModelBase(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage, bool isActive)
		{
			DataSchemaSourceInfoPackageModel = dataSchemaSourceInfoPackage;
			_isActive = isActive;
		}

		public DataSchemaSourceInfoPackage DataSchemaSourceInfoPackageModel { get; }

		public NDSchemaSource SchemaSourceItemStruct => DataSchemaSourceInfoPackageModel?.SchemaSourceItemStruct ?? default(NDSchemaSource);

		public NetworkSource NetworkSourceModel => DataSchemaSourceInfoPackageModel?.NetworkSourceModel;

		public string NetworkSourceName => SchemaSourceItemStruct.TableName ?? string.Empty;

		public esriNetworkElementType NetworkElementType => SchemaSourceItemStruct.NetworkElementTypeEnumValue;

		/// <summary>
		/// Whether the source is used by the network dataset.
		/// </summary>
		public bool IsActive
		{
			get => _isActive;
			set => SetProperty(ref _isActive, value, () => IsActive);
		}

		/// <summary>
		/// Edges sort first, then junctions, then turns; any other element type sorts before edges.
		/// </summary>
		public int NetworkElementTypeSortOrder
		{
			get
			{
				int idx = Array.IndexOf(DefaultNetworkElementTypeSortOrders, NetworkElementType);
				return (idx < 0) ? -1 : idx;
			}
		}

		internal static esriNetworkElementType[] DefaultNetworkElementTypeSortOrders
			=> new esriNetworkElementType[] { esriNetworkElementType.esriNETEdge, esriNetworkElementType.esriNETJunction, esriNetworkElementType.esriNETTurn };

		/// <summary>
		/// Null sorts before non-null; otherwise by element type order, then by source name
		/// ignoring case.
		/// </summary>
		public static Comparer<DataSourceViewModelBase> DefaultSortComparerBaseT
			=> Comparer<DataSourceViewModelBase>.Create(CompareBase);

		public static int CompareBase(DataSourceViewModelBase x, DataSourceViewModelBase y)
		{
			if (x == null || y == null)
				return x == null && y == null ? 0 : x != null ? 1 : -1;
			if (x.NetworkElementTypeSortOrder != y.NetworkElementTypeSortOrder)
				return x.NetworkElementTypeSortOrder < y.NetworkElementTypeSortOrder ? -1 : 1;
			return string.Compare(x.NetworkSourceName, y.NetworkSourceName, StringComparison.OrdinalIgnoreCase);
		}
	}
}
