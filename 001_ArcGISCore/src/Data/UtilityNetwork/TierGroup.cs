using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork;

/// <summary>
/// Represents a tier group in a utility network.
/// </summary>
public sealed class TierGroup
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly string _name;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private IReadOnlyList<Tier> _tiers;

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal TierGroup(string name)
	{
		_name = name;
		// Starts with an empty read-only list so Tiers is not null before SetTiers runs.
		_tiers = new List<Tier>(0).AsReadOnly();
	}

	/// <summary>
	/// Gets the name of the tier group.
	/// </summary>
	public string Name => _name;

	/// <summary>
	/// Gets the collection of tier type instances in this tier group.
	/// </summary>
	public IReadOnlyList<Tier> Tiers => _tiers;

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal void SetTiers(IReadOnlyList<Tier> tiers)
	{
		// Replaces the whole list as given, with no null check or copy.
		_tiers = tiers;
	}
}
