/*
 * Wraps a native network-source handle and reads its ID, name, source type, usage type,
 * supported-property bits and telecom flag once, at construction. A raw native usage value is then
 * normalized to the managed SourceUsageType. Asset groups are fetched from the handle on demand;
 * the internal lookups cache the list once and build case-insensitive name and code dictionaries
 * over it. Equality and hashing use only ID, Clone copies the scalar state onto a new wrapper of
 * the same handle, and Dispose releases the cached asset groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	public sealed class NetworkSource : CoreObjectsBase
	{
		/// <summary>
		/// Sentinel for a usage type the native call could not report; in that case it is derived
		/// from the source type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const SourceUsageType UnknownUsageType = (SourceUsageType)(-1);

		/// <summary>
		/// Raw native usage codes, from 8 through 14, that SetCorrectUsageTypeIfNecessary rewrites
		/// to the matching SourceUsageType members.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int NativeJunctionObjectUsage = 8;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int NativeEdgeObjectUsage = 9;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int NativeStructureJunctionObjectUsage = 10;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int NativeStructureEdgeObjectUsage = 11;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int NativeCircuitUsage = 12;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int NativeCircuitSectionUsage = 13;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int NativeSubcircuitUsage = 14;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _disposed;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int _ID;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _name;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SourceType _type;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SourceUsageType _usageType;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<NetworkSourceSupportedProperty> _supportedProperties;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<AssetGroup> _assetGroups;

		/// <summary>
		/// Lazily built on the first lookup by name or code; Clone does not copy them, so each
		/// clone builds its own.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<string, AssetGroup> _nameToAssetGroupLookupTable;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<int, AssetGroup> _codeToAssetGroupLookupTable;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Guid GetCLSID()
		{
			return Guid.Empty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NetworkSource()
		{
		}

		/// <summary>
		/// Rejects a zero handle before Attach, but Attach runs before the definition and network
		/// null checks, so a failure there leaves the handle already attached. The utility network
		/// is validated before its handle is passed to the native info call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NetworkSource(IntPtr sourceHandle, UtilityNetworkDefinition utilityNetworkDefinition, UtilityNetwork utilityNetwork)
		{
			if (sourceHandle == IntPtr.Zero)
			{
				throw new ArgumentNullException("sourceHandle");
			}
			Attach(sourceHandle);
			GeodatabaseUtil.ThrowIfArgumentIsNull(utilityNetworkDefinition, "utilityNetworkDefinition");
			GeodatabaseUtil.ThrowIfArgumentIsNull(utilityNetwork, "utilityNetwork");
			utilityNetwork.ValidateCall();
			Definition = utilityNetworkDefinition;
			int supportedProperties;
			bool isFromTelecomDomain;
			ArcGIS.Core.Internal.Interop.NetworkSource.NetworkSource_GetNetworkSourceInfo(Handle, utilityNetwork.Handle, out _ID, out _name, out _type, out _usageType, out supportedProperties, out isFromTelecomDomain);
			// The native call returns supported properties as a bit mask; it is expanded into a
			// list of enum values.
			_supportedProperties = GeodatabaseUtil.ExtractEnumFromBitCollection<NetworkSourceSupportedProperty>(supportedProperties);
			// Must run after the native call has filled _type and _usageType.
			SetCorrectUsageTypeIfNecessary();
			IsFromTelecomDomain = isFromTelecomDomain;
		}

		/// <summary>
		/// Example: a raw usage of 9 becomes SourceUsageType.EdgeObject; a usage of -1 with type
		/// SystemJunction becomes SourceUsageType.SystemJunction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetCorrectUsageTypeIfNecessary()
		{
			if (_usageType == UnknownUsageType)
			{
				if (_type == SourceType.SystemJunction)
				{
					_usageType = SourceUsageType.SystemJunction;
				}
				else
				{
					// With no reported usage, only SystemJunction and Association source types can
					// be resolved; any other type throws.
					if (_type != SourceType.Association)
					{
						throw new InvalidOperationException("Unknown SourceType encountered: " + _type.ToString());
					}
					_usageType = SourceUsageType.Association;
				}
				return;
			}
			// Usage values outside 8 to 14 are already valid managed values and are left
			// unchanged.
			switch ((int)_usageType)
			{
			default:
				return;
			case NativeJunctionObjectUsage:
				_usageType = SourceUsageType.JunctionObject;
				return;
			case NativeEdgeObjectUsage:
				_usageType = SourceUsageType.EdgeObject;
				return;
			case NativeStructureJunctionObjectUsage:
				_usageType = SourceUsageType.StructureJunctionObject;
				return;
			case NativeStructureEdgeObjectUsage:
				_usageType = SourceUsageType.StructureEdgeObject;
				return;
			case NativeCircuitUsage:
				_usageType = SourceUsageType.Circuit;
				return;
			case NativeCircuitSectionUsage:
				_usageType = SourceUsageType.CircuitSection;
				return;
			case NativeSubcircuitUsage:
				_usageType = SourceUsageType.Subcircuit;
				return;
			}
		}

		public int ID
		{
			get
			{
				return _ID;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public SourceType Type
		{
			get
			{
				return _type;
			}
		}

		public SourceUsageType UsageType
		{
			get
			{
				return _usageType;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IReadOnlyList<NetworkSourceSupportedProperty> SupportedProperties
		{
			get
			{
				return _supportedProperties;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private UtilityNetworkDefinition Definition { get; set; }

		/// <summary>
		/// Builds a fresh list on every call, with no caching; a null native result yields an empty
		/// read-only list.
		/// </summary>
		public IReadOnlyList<AssetGroup> GetAssetGroups()
		{
			ValidateCall();
			try
			{
				IntPtr[] assetGroupHandles = global::ArcGIS.Core.Internal.Interop.NetworkSource.NetworkSource_GetAssetGroups(Handle);
				if (assetGroupHandles == null)
				{
					return new List<AssetGroup>(0).AsReadOnly();
				}
				List<AssetGroup> assetGroups = new List<AssetGroup>(assetGroupHandles.Length);
				for (int i = 0; i < assetGroupHandles.Length; i++)
				{
					try
					{
						assetGroups.Add(new AssetGroup(assetGroupHandles[i], this, Definition));
					}
					catch (Exception)
					{
						// If constructing wrapper i throws, the references on the handles after
						// it, which no wrapper took over, are released before rethrowing.
						for (int j = i + 1; j < assetGroupHandles.Length; j++)
						{
							Interop.DecrementReference(assetGroupHandles[j]);
						}
						throw;
					}
				}
				return assetGroups.AsReadOnly();
			}
			catch (global::System.Runtime.InteropServices.COMException ex)
			{
				// Native COM failures are rethrown as translated geodatabase exceptions.
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Caches the first result, so later changes in the native source are not seen by the
		/// lookups.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IReadOnlyList<AssetGroup> GetAssetGroupsInternal()
		{
			if (_assetGroups == null)
			{
				_assetGroups = GetAssetGroups();
			}
			return _assetGroups;
		}

		public AssetGroup GetAssetGroup(string assetGroupName)
		{
			ValidateCall();
			// A name that is null or only whitespace becomes empty and is rejected; otherwise the
			// trimmed name is looked up.
			string target = ((assetGroupName != null) ? assetGroupName.Trim() : string.Empty);
			if (target.Length <= 0)
			{
				throw new ArgumentException("The 'assetGroupName' argument cannot be null or an empty string.");
			}
			return GetAssetGroupInternal(target);
		}

		/// <summary>
		/// Returns null for a null or empty name instead of throwing, unlike the public overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AssetGroup GetAssetGroupInternal(string assetGroupName)
		{
			if (string.IsNullOrEmpty(assetGroupName))
			{
				return null;
			}
			if (_nameToAssetGroupLookupTable == null)
			{
				IReadOnlyList<AssetGroup> assetGroupsInternal = GetAssetGroupsInternal();
				// Keys compare case-insensitively, so "Pipe" and "PIPE" find the same group.
				_nameToAssetGroupLookupTable = new Dictionary<string, AssetGroup>(assetGroupsInternal.Count, StringComparer.OrdinalIgnoreCase);
				foreach (AssetGroup item in assetGroupsInternal)
				{
					// When names collide, the first group in list order wins and later ones are
					// skipped.
					if (!_nameToAssetGroupLookupTable.ContainsKey(item.Name))
					{
						_nameToAssetGroupLookupTable.Add(item.Name, item);
					}
				}
			}
			if (_nameToAssetGroupLookupTable.ContainsKey(assetGroupName))
			{
				// Returns a clone, not the cached instance.
				return _nameToAssetGroupLookupTable[assetGroupName].Clone();
			}
			return null;
		}

		/// <summary>
		/// Duplicate codes keep the first group, and an unknown code returns null. The cached
		/// instance itself is returned, not a clone.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AssetGroup GetAssetGroupInternal(int assetGroupCode)
		{
			if (_codeToAssetGroupLookupTable == null)
			{
				_codeToAssetGroupLookupTable = new Dictionary<int, AssetGroup>();
				IReadOnlyList<AssetGroup> assetGroupsInternal = GetAssetGroupsInternal();
				foreach (AssetGroup item in assetGroupsInternal)
				{
					if (!_codeToAssetGroupLookupTable.ContainsKey(item.Code))
					{
						_codeToAssetGroupLookupTable.Add(item.Code, item);
					}
				}
			}
			if (_codeToAssetGroupLookupTable.ContainsKey(assetGroupCode))
			{
				return _codeToAssetGroupLookupTable[assetGroupCode];
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsFromTelecomDomain { get; set; }

		/// <summary>
		/// Two sources are equal when their IDs match, whatever their other fields hold.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is NetworkSource networkSource))
			{
				return false;
			}
			return ID == networkSource.ID;
		}

		/// <summary>
		/// Derived only from ID, so it stays consistent with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return ID * 17;
		}

		/// <summary>
		/// Adds a reference to the shared handle for the new wrapper and copies the scalar state,
		/// so the native info call is not repeated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NetworkSource Clone()
		{
			NetworkSource obj = Interop.CreateWrapperOnHandle<NetworkSource>(Handle, addRef: true);
			obj.Definition = Definition;
			obj._ID = _ID;
			obj._name = _name;
			obj._type = _type;
			obj._usageType = _usageType;
			obj._supportedProperties = _supportedProperties;
			obj.IsFromTelecomDomain = IsFromTelecomDomain;
			return obj;
		}

		/// <summary>
		/// The _disposed flag makes repeat calls no-ops. The cached asset groups are released only
		/// on an explicit dispose, before the base releases the handle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}
			if (disposing)
			{
				Interop.Dispose(_assetGroups);
			}
			_disposed = true;
			base.Dispose(disposing);
		}
	}
}
