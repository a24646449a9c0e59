using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	/// <summary>
	/// Represents the result of a validation of a utility network's topology.
	/// </summary>
	public sealed class ValidationResult
	{
		/// <summary>
		/// The fields are read-only and set only by the internal constructor, so a result never
		/// changes after it is built.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly DateTime _updateLocalTime;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly bool _hasErrors;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly bool _isFullUpdate;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly bool _isDiscoveredSubnetworksSupported;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly List<Subnetwork> _discoveredSubnetworks;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ValidationResult(DateTime updateLocalTime, bool hasErrors, bool isFullUpdate, bool isDiscoveredSubnetworksSupported, List<Subnetwork> discoveredSubnetworks)
		{
			_updateLocalTime = updateLocalTime;
			_hasErrors = hasErrors;
			_isFullUpdate = isFullUpdate;
			_isDiscoveredSubnetworksSupported = isDiscoveredSubnetworksSupported;
			// The list is kept as passed. It may be absent when the capability is unsupported,
			// because the getter checks support before it touches the list.
			_discoveredSubnetworks = discoveredSubnetworks;
		}

		/// <summary>
		/// The local update time of dirty areas posted by the validation.
		/// </summary>
		public DateTime UpdateLocalTime => _updateLocalTime;

		/// <summary>
		/// Indicates whether there were any errors during topology validation. This will be true unless the operation was cancelled.
		/// </summary>
		public bool HasErrors => _hasErrors;

		/// <summary>
		/// Indicates whether the validation performed a full or partial update.
		/// </summary>
		public bool IsFullUpdate => _isFullUpdate;

		/// <summary>
		/// Indicates whether the utility network supports the capability to return all subnetworks after the validation.
		/// </summary>
		public bool IsDiscoveredSubnetworksSupported => _isDiscoveredSubnetworksSupported;

		/// <summary>
		/// Returns all subnetworks after the validation.
		/// </summary>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException"></exception>
		public IReadOnlyList<Subnetwork> GetDiscoveredSubnetworks()
		{
			// Support is checked first. Without this check, an unsupported network would reach the
			// list and either fail with a less clear error or expose an empty or meaningless list.
			if (!IsDiscoveredSubnetworksSupported)
				throw new InvalidOperationException("This utility network does not support the capability to return the discovered subnetworks.");

			// AsReadOnly wraps the stored list instead of copying it, so callers see any later
			// changes to that list but cannot change it themselves.
			return _discoveredSubnetworks.AsReadOnly();
		}
	}
}
