/*
 * Holds one endpoint of a rule as an immutable combination of network source, asset group, asset
 * type and terminal. Construction is internal and checks nothing, so any of the four may be null,
 * and the getters return exactly the references the constructor received.
 */
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	public sealed class RuleElement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly NetworkSource _networkSource;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly AssetGroup _assetGroup;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly AssetType _assetType;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Terminal _terminal;

		public NetworkSource NetworkSource
		{
			get
			{
				return _networkSource;
			}
		}

		public AssetGroup AssetGroup
		{
			get
			{
				return _assetGroup;
			}
		}

		public AssetType AssetType
		{
			get
			{
				return _assetType;
			}
		}

		public Terminal Terminal
		{
			get
			{
				return _terminal;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RuleElement(NetworkSource networkSource, AssetGroup assetGroup, AssetType assetType, Terminal terminal)
		{
			_networkSource = networkSource;
			_assetGroup = assetGroup;
			_assetType = assetType;
			_terminal = terminal;
		}
	}
}
