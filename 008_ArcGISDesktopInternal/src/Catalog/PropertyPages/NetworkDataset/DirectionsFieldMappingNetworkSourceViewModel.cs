/*
 * View model for one directions field mapping on a network source, wrapping a
 * DirectionsFieldMappingNetworkSource model. Initialize builds a sorted, grouped and filtered view
 * of the source's candidate fields. The filter keeps the unmapped placeholder plus fields whose
 * field type and network source type the property definition supports. EnumerableFactory creates
 * and initializes one view model per mapping in a package, then sorts them. That sort applies the
 * base comparer first, then puts standard name-part mappings ahead of auxiliary ones and orders
 * each group by its own keys.
 */
#nullable disable

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class DirectionsFieldMappingNetworkSourceViewModel : FieldMappingNetworkSourceViewModelBase, IComparable
	{
		#region Constructors

		/// <summary>
		/// The base receives the package, editable flag, field index and paired type taken from the
		/// model, so the model must be non-null.
		/// </summary>
		public DirectionsFieldMappingNetworkSourceViewModel(DirectionsFieldMappingNetworkSource fieldMappingModel, CounterViewModel<DataSchemaSourceInfoPackage> groupCounter, bool isEditable) : base(fieldMappingModel.DataSchemaSourceInfoPackage, isEditable, fieldMappingModel.FieldIndex, fieldMappingModel.PropertyPairedType)
		{
			this.FieldMappingModel = fieldMappingModel;
			this.GroupCounter = groupCounter;

			return;
		}

		#endregion

		#region Methods

		/// <summary>
		/// IsInitialized stays false while the view is rebuilt and becomes true only after the
		/// filter and count are in place.
		/// </summary>
		public override void Initialize()
		{
			this.IsInitialized = false;

			this.DataSourceFieldItemsView = new CollectionViewSource() { Source = this.DataSourceFields }.View;

			// Sorting and grouping use DataSourceFieldViewModel's property names, because the
			// items in this view are field view models, not mappings.
			ItemsViewShapingUtility.InitializeSortGroupDescriptions(this.DataSourceFieldItemsView, DataSourceFieldViewModel.OrderedSortPropertyNames, DataSourceFieldViewModel.OrderedGroupPropertyNames, false);

			this.DataSourceFieldItemsView.Filter = this.SourceFieldItem_Filter;
			// The count is taken after the filter is set, so it includes only candidates that pass
			// it, including the unmapped placeholder; a view that is not a CollectionView counts
			// as 0.
			int countAfter = (this.DataSourceFieldItemsView as CollectionView)?.Count ?? 0;
			this.HasAtLeastMinimumCandidateDataSourceFieldItems = (countAfter >= MinimumCandidateDataSourceFieldItems);

			this.IsInitialized = true;
			return;
		}

		#endregion

		#region Properties

		public int Priority => this.FieldMappingModel.Priority;

		/// <summary>
		/// A mapping with no definition, or whose definition has name part None, counts as
		/// auxiliary; IsStandard is always its inverse.
		/// </summary>
		public bool IsAuxiliary => (this.PropertyDefinition is null || this.PropertyDefinition.NamePartType is DirectionsNamePartType.None);
		public bool IsStandard => !(this.IsAuxiliary);

		public CounterViewModel<DataSchemaSourceInfoPackage> GroupCounter { get; } = null;

		/// <summary>
		/// Ranks standard mappings 0, required auxiliary ones 1, optional auxiliary ones 2 and
		/// mappings with no definition 3.
		/// </summary>
		public int CategorySortOrder
		{
			get
			{
				int categorySortOrder = 0;
				if (this.IsAuxiliary)
				{
					if (!(this.PropertyDefinition is null))
                    {
						categorySortOrder = this.PropertyDefinition.IsRequired ? 1 : 2;
                    }
                    else
                    {
						categorySortOrder = 3;
                    }
				}
				return categorySortOrder;
			}
		}
		public string PropertyKey => this.PropertyDefinition?.KeyName ?? string.Empty;
		/// <summary>
		/// Standard mappings sort by their name part's integer value; every other mapping gets -1.
		/// </summary>
		public int StandardSortOrder => this.IsStandard ? ((int?)this.PropertyDefinition?.NamePartType ?? -1) : -1;
		public DirectionsDataSourceFieldPropertyDefinition PropertyDefinition => this.FieldMappingModel.PropertyDefinition;
		public DirectionsFieldMappingNetworkSource FieldMappingModel { get; } = null;
		#endregion

		#region Overrides

		/// <summary>
		/// Requires a non-null PropertyDefinition; the paired type picks which of a pair's display
		/// names is shown.
		/// </summary>
		public override string Name => this.PropertyDefinition.QueryItemDisplayName(this.PropertyPairedType);

		/// <summary>
		/// Built on first access and then reused from the static field; mappings are grouped by
		/// Priority.
		/// </summary>
		internal static string[] OrderedGroupPropertyNames => _orderedGroupPropertyNames ?? (_orderedGroupPropertyNames = new string[]
		{
			"Priority"
		});
		private static string[] _orderedGroupPropertyNames = null;

		/// <summary>
		/// Lists this class's sort properties with the most significant first, ending with
		/// PropertyPairedType to separate the two halves of a pair.
		/// </summary>
		internal static string[] OrderedSortPropertyNames => _orderedSortPropertyNames ?? (_orderedSortPropertyNames = new string[]
		{
			"NetworkElementTypeSortOrder"
			, "NetworkSourceName"
			, "CategorySortOrder"
			, "Priority"
			, "StandardSortOrder"
			, "PropertyKey"
			, "PropertyPairedType"
		});
		private static string[] _orderedSortPropertyNames = null;

		/// <summary>
		/// Active mappings are the only filter criterion named here.
		/// </summary>
		internal static string[] OrderedFilterPropertyNames => _orderedFilterPropertyNames ?? (_orderedFilterPropertyNames = new string[]
		{
			 "IsActive"
		});
		private static string[] _orderedFilterPropertyNames = null;
		/// <summary>
		/// Both start empty: no property uses a custom sort and the fallback name is an empty
		/// string.
		/// </summary>
		internal static HashSet<string> CustomSortPropertyNamesSet => _customSortPropertyNamesSet ?? (_customSortPropertyNamesSet = new HashSet<string>());
		private static HashSet<string> _customSortPropertyNamesSet = null;

		internal static string CustomSortFallbackPropertyName => _customSortFallbackPropertyName ?? (_customSortFallbackPropertyName = string.Empty);
		private static string _customSortFallbackPropertyName = null;
        /// <summary>
        /// Returns false for anything that is not a DataSourceFieldViewModel, so foreign items
        /// never show in the list.
        /// </summary>
        internal override bool SourceFieldItem_Filter(object dataSourceFieldItem)
        {
			if (!(dataSourceFieldItem is DataSourceFieldViewModel target))
				return false;

			// The unmapped placeholder passes whatever its type, so the user can always pick "no
			// field".
			if (target == DataSourceFieldViewModel.UnmappedDataSourceField)
				return true;

			var supportedFieldType = target.FieldType;
			// Requires a non-null PropertyDefinition whose SupportedFieldTypes contains this
			// field's type.
			if (!(this.PropertyDefinition.SupportedFieldTypes.Contains(supportedFieldType)))
				return false;

			// The test uses the network source model's runtime type, so a missing model hides
			// every real field.
			var supportedNetworkSourceType = this.NetworkSourceModel?.GetType();
			if (!(supportedNetworkSourceType != null && this.PropertyDefinition.SupportedNetworkSourceTypes.Contains(supportedNetworkSourceType)))
				return false;

			return true;
		}
		/// <summary>
		/// Each view model is initialized before sorting, and the result is an array, so an empty
		/// mapping array gives an empty array.
		/// </summary>
		internal static IEnumerable<DirectionsFieldMappingNetworkSourceViewModel> EnumerableFactory(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage, CounterViewModel<DataSchemaSourceInfoPackage> groupCounter, bool isEditable)
		{
			var directionsFieldMappingModelArray = dataSchemaSourceInfoPackage.DirectionsFieldMappingNetworkSourceArray;
			var viewModelCollection = new List<DirectionsFieldMappingNetworkSourceViewModel>();
			foreach (var directionsFieldMappingModel in directionsFieldMappingModelArray)
			{
				var conditionViewModel = new DirectionsFieldMappingNetworkSourceViewModel(directionsFieldMappingModel, groupCounter, isEditable);
				conditionViewModel.Initialize();
				viewModelCollection.Add(conditionViewModel);
			}
			viewModelCollection.Sort(Compare);
			return viewModelCollection.ToArray();
		}
        #endregion

        #region Comparers

        /// <summary>
        /// Each access creates a new comparer. Both items need a non-null PropertyDefinition
        /// because NamePartType is read once the base comparison ties.
        /// </summary>
        public static Comparer<DirectionsFieldMappingNetworkSourceViewModel> DefaultDerivedSortComparerT => Comparer<DirectionsFieldMappingNetworkSourceViewModel>.Create((x, y) =>
			{
				var baseTypeComparison = DataSourceViewModelBase.DefaultSortComparerBaseT.Compare(x, y);
				if (baseTypeComparison != 0)
					return baseTypeComparison;

				var xNamePartType = x.PropertyDefinition.NamePartType;
				var yNamePartType = y.PropertyDefinition.NamePartType;

				var xIsStandard = (xNamePartType != DirectionsNamePartType.None);
				var yIsStandard = (yNamePartType != DirectionsNamePartType.None);

				// keep the standard before supplemental
				if (xIsStandard != yIsStandard)
					return xIsStandard ? -1 : 1;

				// if both standard then follow that comparison
				if (xIsStandard)
				{
					// order by user-defined priority, if same, defined by NDSchema
					if (x.Priority != y.Priority)
						return x.Priority < y.Priority ? -1 : 1;

					// fall back on NDSchema order
					if (xNamePartType != yNamePartType)
						return (int)xNamePartType < (int)yNamePartType ? -1 : 1;
				}
				// otherwise both is Directions special needs then we follow that comparison
				else
				{
					// fall back on PropertyDefinition order
					var xIndex = Array.IndexOf(DirectionsPropertyDefinitionsManager.DirectionsDataSourceFieldPropertyDefinitionArray, x.PropertyDefinition);
					// Auxiliary mappings follow the order of the manager's data-source-field
					// definition array; a definition not found there gets -1 from Array.IndexOf
					// and sorts ahead of every found one.
					var yIndex = Array.IndexOf(DirectionsPropertyDefinitionsManager.DirectionsDataSourceFieldPropertyDefinitionArray, y.PropertyDefinition);
					if (xIndex != yIndex)
						return xIndex < yIndex ? -1 : 1;

					// the last fallback
					if (x.PropertyPairedType != y.PropertyPairedType)
						return x.PropertyPairedType < y.PropertyPairedType ? -1 : 1;
				}
				// Reached when every key ties, leaving the order to the sort algorithm.
				return 0;
			});

		/// <summary>
		/// The same ordering exposed as a non-generic IComparer for callers that need one.
		/// </summary>
		public static IComparer DefaultDerivedSortComparer => DefaultDerivedSortComparerT;

		public static int Compare(DirectionsFieldMappingNetworkSourceViewModel x, DirectionsFieldMappingNetworkSourceViewModel y)
		{
			return DefaultDerivedSortComparerT.Compare(x, y);
		}
        #endregion

        #region IComparable

        /// <summary>
        /// An object of another type is passed as null, which the base comparer then has to handle.
        /// </summary>
        int IComparable.CompareTo(object obj) => Compare(this, obj as DirectionsFieldMappingNetworkSourceViewModel);
		#endregion
	}
}
