using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// One row of the group connectivity page: a network source (subtype index -1) or one of its
	/// subtypes, with its connectivity policy and the connectivity groups (positions from 1) that
	/// it belongs to.
	/// </summary>
	public sealed class GroupConnectivityNetworkSourceViewModel : DataSourceViewModelBase
	{
		private short _policyEnumValue;
		private bool _usesSubtypesEdit;

		internal static string[] OrderedGroupPropertyNames { get; } = { nameof(NetworkElementTypeSortOrder) };
		internal static string[] OrderedSortPropertyNames { get; } = { nameof(NetworkSourceName), nameof(SubtypeIndex) };
		internal static string[] OrderedFilterPropertyNames { get; } = { nameof(IsActive) };

		/// <param name="dataSchemaSourceInfoPackage">The source's package.</param>
		/// <param name="isActive">Whether the row is used: a subtype row only while its source is active and uses subtypes.</param>
		/// <param name="isEditable">Whether the schema may be updated.</param>
		/// <param name="subtypeIndex">Index into the source's subtype codes; -1 for the source itself.</param>
		/// <param name="subtypes">The subtype rows of a source row.</param>
		/// <param name="usesSubtypes">Whether the source row sets its connectivity by subtype.</param>
		internal GroupConnectivityNetworkSourceViewModel(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage, bool isActive, bool isEditable, int subtypeIndex = -1,
			IEnumerable<GroupConnectivityNetworkSourceViewModel> subtypes = null, bool usesSubtypes = false)
			: base(dataSchemaSourceInfoPackage, isActive)
		{
			SubtypeIndex = subtypeIndex < 0 ? -1 : subtypeIndex;
			IsEditable = isEditable;
			Subtypes = subtypes?.ToArray() ?? new GroupConnectivityNetworkSourceViewModel[0];

			var source = dataSchemaSourceInfoPackage?.GroupConnectivitySource;
			short policy = source?.PolicyDefaultEnumValue ?? 0;
			HashSet<int> groupPosSet = source?.DefaultGroupPosSet;
			if (IsSubtype && source?.ArrayOfPolicyEnumValueBySubtypeIndex != null && SubtypeIndex < source.ArrayOfPolicyEnumValueBySubtypeIndex.Length)
			{
				policy = source.ArrayOfPolicyEnumValueBySubtypeIndex[SubtypeIndex];
				groupPosSet = source.ArrayOfGroupPosSetBySubtypeIndex?.ElementAtOrDefault(SubtypeIndex);
			}
			_policyEnumValue = policy;
			_usesSubtypesEdit = usesSubtypes && CanUseSubtypes;

			// As many flags as the highest group in use in the dataset, or in this row.
			var groupCount = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps?.MaxUsedConnectivityGroupPos ?? 0;
			groupCount = ValidateGroupPos(System.Math.Max(groupCount, groupPosSet?.DefaultIfEmpty(0).Max() ?? 0));
			GroupPosFlags = new ObservableCollection<ViewModelOfBoolValue>(
				ViewModelOfBoolValue.ExpandValues(Enumerable.Range(1, groupCount).Select(pos => groupPosSet?.Contains(pos) ?? false).ToArray()));
		}

		public bool IsEditable { get; }

		/// <summary>
		/// The subtype rows of a source row; none for a subtype row.
		/// </summary>
		public IReadOnlyList<GroupConnectivityNetworkSourceViewModel> Subtypes { get; }

		/// <summary>
		/// Index into the source's subtype codes; -1 for the source itself.
		/// </summary>
		public int SubtypeIndex { get; }

		public bool IsSubtype => SubtypeIndex >= 0;

		public string SubtypeName => IsSubtype ? SchemaSourceItemStruct.SubtypeNames?.ElementAtOrDefault(SubtypeIndex) ?? string.Empty : string.Empty;

		/// <summary>
		/// The connectivity policy (a junction or edge connectivity policy value).
		/// </summary>
		public short PolicyEnumValue
		{
			get => _policyEnumValue;
			set => SetProperty(ref _policyEnumValue, value, () => PolicyEnumValue);
		}

		/// <summary>
		/// One flag a connectivity group, in group order.
		/// </summary>
		public ObservableCollection<ViewModelOfBoolValue> GroupPosFlags { get; }

		/// <summary>
		/// Only a source (not a subtype) whose class has subtypes can set its connectivity by subtype.
		/// </summary>
		public bool CanUseSubtypes => !IsSubtype && (SchemaSourceItemStruct.SubtypeCodes?.Length ?? 0) > 0;

		/// <summary>
		/// Whether the stored connectivity of the source is set by subtype.
		/// </summary>
		public bool UsesSubtypes => CanUseSubtypes && (DataSchemaSourceInfoPackageModel?.GroupConnectivitySource?.UsesSubtypes ?? false);

		/// <summary>
		/// Whether the connectivity is to be set by subtype, as edited.
		/// </summary>
		public bool UsesSubtypesEdit
		{
			get => _usesSubtypesEdit;
			set => SetProperty(ref _usesSubtypesEdit, value && CanUseSubtypes, () => UsesSubtypesEdit);
		}

		/// <summary>
		/// Sets whether the source sets its connectivity by subtype, stored and edited alike; its
		/// subtype rows are used only while it is active and does.
		/// </summary>
		internal void ResetUsesSubtypes(bool usesSubtypes)
		{
			usesSubtypes = usesSubtypes && CanUseSubtypes;
			if (DataSchemaSourceInfoPackageModel?.GroupConnectivitySource is { } source)
				source.UsesSubtypes = usesSubtypes;
			UsesSubtypesEdit = usesSubtypes;
			NotifyPropertyChanged(() => UsesSubtypes);
			foreach (var subtype in Subtypes)
				subtype.IsActive = IsActive && usesSubtypes;
		}

		/// <summary>
		/// Sources in the base order, each source's row ahead of its subtype rows in subtype order.
		/// </summary>
		public static int Compare(GroupConnectivityNetworkSourceViewModel x, GroupConnectivityNetworkSourceViewModel y)
		{
			var result = CompareBase(x, y);
			if (result != 0 || x == null || y == null)
				return result;
			return x.SubtypeIndex.CompareTo(y.SubtypeIndex);
		}

		internal static int ValidateGroupPos(int initialGroupPos)
		{
			return GroupConnectivityNetworkSource.ValidateGroupPos(initialGroupPos);
		}
	}
}
