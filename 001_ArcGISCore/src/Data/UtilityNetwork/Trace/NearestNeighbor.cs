/*
 * Settings for a nearest-neighbor search: a cost network attribute, a non-negative count, and
 * categories, asset types or both to look for. Each constructor runs Initialize first, so a bad
 * attribute or count is reported before a bad list. Lists are copied into read-only snapshots. A
 * list the chosen constructor does not take stays null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public sealed class NearestNeighbor
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private NetworkAttribute _costNetworkAttribute;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int _count;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IReadOnlyList<string> _nearestCategories;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IReadOnlyList<AssetType> _nearestAssetTypes;

		public NetworkAttribute CostNetworkAttribute => _costNetworkAttribute;

		public int Count => _count;

		public IReadOnlyList<string> NearestCategories => _nearestCategories;

		public IReadOnlyList<AssetType> NearestAssetTypes => _nearestAssetTypes;

		public NearestNeighbor(NetworkAttribute costNetworkAttribute, int count, IEnumerable<string> nearestCategories)
		{
			Initialize(costNetworkAttribute, count);
			// Rejects null and empty sequences, so a supplied filter always has at least one
			// entry.
			if (nearestCategories == null || !nearestCategories.Any())
			{
				throw new ArgumentException("The 'nearestCategories' argument cannot be null or empty.");
			}
			// ToList copies the sequence, so later changes to the caller's collection do not reach
			// this object.
			_nearestCategories = nearestCategories.ToList().AsReadOnly();
		}

		public NearestNeighbor(NetworkAttribute costNetworkAttribute, int count, IEnumerable<AssetType> nearestAssetTypes)
		{
			Initialize(costNetworkAttribute, count);
			if (nearestAssetTypes == null || !nearestAssetTypes.Any())
			{
				throw new ArgumentException("The 'nearestAssetTypes' argument cannot be null or empty.");
			}
			_nearestAssetTypes = nearestAssetTypes.ToList().AsReadOnly();
		}

		/// <summary>
		/// Both filters must be non-empty here. The categories are checked before the asset types.
		/// </summary>
		public NearestNeighbor(NetworkAttribute costNetworkAttribute, int count, IEnumerable<string> nearestCategories, IEnumerable<AssetType> nearestAssetTypes)
		{
			Initialize(costNetworkAttribute, count);
			if (nearestCategories == null || !nearestCategories.Any())
			{
				throw new ArgumentException("The 'nearestCategories' argument cannot be null or empty.");
			}
			if (nearestAssetTypes == null || !nearestAssetTypes.Any())
			{
				throw new ArgumentException("The 'nearestAssetTypes' argument cannot be null or empty.");
			}
			_nearestCategories = nearestCategories.ToList().AsReadOnly();
			_nearestAssetTypes = nearestAssetTypes.ToList().AsReadOnly();
		}

		/// <summary>
		/// Shared by all three constructors to validate and store the cost attribute and count.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Initialize(NetworkAttribute costNetworkAttribute, int count)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(costNetworkAttribute, "costNetworkAttribute");
			// Zero is accepted and only negatives fail. For example, count -1 throws, while count
			// 0 is stored as 0.
			if (count < 0)
			{
				throw new ArgumentException("The 'count' argument cannot be a negative number.");
			}
			_costNetworkAttribute = costNetworkAttribute;
			_count = count;
		}
	}
}
