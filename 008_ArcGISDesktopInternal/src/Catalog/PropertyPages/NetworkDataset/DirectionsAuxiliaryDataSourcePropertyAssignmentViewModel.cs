/*
 * Links one directions property to an auxiliary data source chosen by the user. Initialize
 * recovers the previous choice by name, builds a filtered view of the candidates, clears a choice
 * the filter hides, and counts what is left. Sorting and grouping are set up with no property
 * names and with case-sensitive group sorting. The assigned data source property writes the chosen
 * name through to the assignment model. The filter matches sources to the property definition by
 * auxiliary type flags and geometry type.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    using ArcGIS.Core.CIM;
    using ArcGIS.Desktop.Framework.Contracts;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// ViewModel used to assign an auxiliary data source to a directions property.
    /// </summary>
    public sealed class DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel : ViewModelBase
    {
        private AuxiliaryDataSourceViewModel _assignedDirectionsAuxiliaryDataSourceViewModel;
        private ICollectionView _directionsAuxiliaryDataSourceItemsView;

        /// <summary>
        /// Only stores the model and the editable flag. The view stays null and the candidate flag
        /// stays false until Initialize runs.
        /// </summary>
        public DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel(DirectionsAuxiliaryDataSourcePropertyAssignment assignmentModel, bool isEditable)
        {
            IsInitialized = false;

            Model = assignmentModel;
            IsEditable = isEditable;
        }

        public void Initialize(AuxiliaryDataSourceViewModel[] directionsAuxiliaryDataSources)
        {
            IsInitialized = false;

            string assignedDirectionsAuxiliaryDataSourceName = string.Empty;

            // Captured before clearing, because clearing a non-null choice runs the setter, which
            // blanks AssignmentName on the model. With no previous choice the setter is skipped,
            // so the stored name survives to be read next.
            AuxiliaryDataSourceViewModel priorAssignedDirectionsAuxiliaryDataSourceViewModel = AssignedDirectionsAuxiliaryDataSourceViewModel;
            AssignedDirectionsAuxiliaryDataSourceViewModel = null;
            if ((directionsAuxiliaryDataSources != null) && directionsAuxiliaryDataSources.Any())
            {
                if (priorAssignedDirectionsAuxiliaryDataSourceViewModel == null)
                {
                    // Example: a stored name of "Streets" with no previous choice matches a source
                    // named "STREETS", since the search ignores case. An empty or whitespace name
                    // instead selects the first entry that is not an actual data source.
                    assignedDirectionsAuxiliaryDataSourceName = AssignmentModel.AssignmentName ?? string.Empty;
                }
                else if (priorAssignedDirectionsAuxiliaryDataSourceViewModel.IsActualDataSource)
                {
                    // A previous choice that was a placeholder leaves the name empty, so the
                    // placeholder entry is chosen again if the filter still shows it.
                    assignedDirectionsAuxiliaryDataSourceName = priorAssignedDirectionsAuxiliaryDataSourceViewModel.DataSourceName ?? string.Empty;
                }
            }

            // Attempt to find the prior assigned directions auxiliary data source view model.
            AuxiliaryDataSourceViewModel assignedDirectionsAuxiliaryDataSourceViewModel = string.IsNullOrWhiteSpace(assignedDirectionsAuxiliaryDataSourceName)
                ? directionsAuxiliaryDataSources?.FirstOrDefault(auxds => !auxds.IsActualDataSource)
                : directionsAuxiliaryDataSources?.FirstOrDefault(auxds => string.Equals(auxds.Name, assignedDirectionsAuxiliaryDataSourceName, StringComparison.OrdinalIgnoreCase));

            // A null list falls back to an empty array, so the view and its filter are always
            // created and the Contains check below has a view to test.
            DirectionsAuxiliaryDataSourceItemsView = new CollectionViewSource { Source = directionsAuxiliaryDataSources ?? Array.Empty<AuxiliaryDataSourceViewModel>() }.View;
            ItemsViewShapingUtility.InitializeSortGroupDescriptions(DirectionsAuxiliaryDataSourceItemsView, orderedGroupAndSortPropertyNames: null, orderedGroupSortCaseSensitive: true);
            DirectionsAuxiliaryDataSourceItemsView.Filter = DirectionsAuxiliaryDataSourceItem_Filter;

            // If the prior assigned directions auxiliary data source view model is not present in the collection we provide for user choice, then clear the assigned item.
            if ((assignedDirectionsAuxiliaryDataSourceViewModel != null) && !DirectionsAuxiliaryDataSourceItemsView.Contains(assignedDirectionsAuxiliaryDataSourceViewModel))
            {
                // Example: for a required property the filter hides every placeholder, so a
                // placeholder picked by the empty-name search is dropped here and nothing is
                // assigned.
                assignedDirectionsAuxiliaryDataSourceViewModel = null;
            }

            // Going through the property writes the match's DataSourceName, or an empty string, to
            // AssignmentName.
            AssignedDirectionsAuxiliaryDataSourceViewModel = assignedDirectionsAuxiliaryDataSourceViewModel;

            CollectionViewUtility.SafeMoveCurrentTo(DirectionsAuxiliaryDataSourceItemsView, assignedDirectionsAuxiliaryDataSourceViewModel, ensureCurrentItemInView: false);

            // CollectionView.Count counts only the items that pass the filter, and a view of any
            // other type counts as 0. With the minimum of 2, a placeholder plus one matching
            // source sets the flag to true.
            int candidateDirectionsAuxiliaryDataSourceItemsCount = (DirectionsAuxiliaryDataSourceItemsView as CollectionView)?.Count ?? 0;
            HasAtLeastMinimumCandidateDirectionsAuxiliaryDataSourceItems = candidateDirectionsAuxiliaryDataSourceItemsCount >= MinimumCandidateDirectionsAuxiliaryDataSourceItems;

            IsInitialized = true;
        }

        public DirectionsAuxiliaryDataSourcePropertyAssignment AssignmentModel => Model as DirectionsAuxiliaryDataSourcePropertyAssignment;

        internal static int MinimumCandidateDirectionsAuxiliaryDataSourceItems => 2;

        public bool HasAtLeastMinimumCandidateDirectionsAuxiliaryDataSourceItems { get; set; }

        internal bool IsInitialized { get; set; }

        public bool IsEditable { get; set; }

        internal DirectionsAuxiliaryDataSourcePropertyDefinition PropertyDefinition => AssignmentModel?.PropertyDefinition;

        /// <summary>
        /// Returns null, not an empty string, when there is no property definition.
        /// </summary>
        public string PropertyDisplayName => PropertyDefinition?.DisplayName;

        public AuxiliaryDataSourceViewModel AssignedDirectionsAuxiliaryDataSourceViewModel
        {
            get => _assignedDirectionsAuxiliaryDataSourceViewModel;
            set
            {
                // The setter acts only when a different instance is assigned. It stores the
                // DataSourceName for an actual data source and an empty string for a placeholder
                // or null, then raises the change notification.
                if (!ReferenceEquals(_assignedDirectionsAuxiliaryDataSourceViewModel, value))
                {
                    _assignedDirectionsAuxiliaryDataSourceViewModel = value;

                    string assignedDirectionsAttributeName = string.Empty;
                    if (value?.IsActualDataSource == true)
                    {
                        assignedDirectionsAttributeName = value.DataSourceName;
                    }

                    AssignmentModel.AssignmentName = assignedDirectionsAttributeName;

                    NotifyPropertyChanged(nameof(AssignedDirectionsAuxiliaryDataSourceViewModel));
                }
            }
        }

        public ICollectionView DirectionsAuxiliaryDataSourceItemsView
        {
            get => _directionsAuxiliaryDataSourceItemsView;
            set => SetProperty(ref _directionsAuxiliaryDataSourceItemsView, value, nameof(DirectionsAuxiliaryDataSourceItemsView));
        }

        /// <summary>
        /// Each static getter creates an empty array, set or string on first read and returns that
        /// same instance from then on.
        /// </summary>
        internal static string[] OrderedGroupPropertyNames => _orderedGroupPropertyNames ?? (_orderedGroupPropertyNames = new string[] { });

        internal static string[] OrderedSortPropertyNames => _orderedSortPropertyNames ?? (_orderedSortPropertyNames = new string[] { });

        internal static string[] OrderedFilterPropertyNames => _orderedFilterPropertyNames ?? (_orderedFilterPropertyNames = new string[] { });

        private static string[] _orderedGroupPropertyNames;

        private static string[] _orderedSortPropertyNames;

        private static string[] _orderedFilterPropertyNames;

        internal static HashSet<string> CustomSortPropertyNamesSet => _customSortPropertyNamesSet ?? (_customSortPropertyNamesSet = new HashSet<string>());

        internal static string CustomSortFallbackPropertyName => _customSortFallbackPropertyName ?? (_customSortFallbackPropertyName = string.Empty);

        private static HashSet<string> _customSortPropertyNamesSet;

        private static string _customSortFallbackPropertyName;

        /// <summary>
        /// A real data source passes only if its auxiliary type flags include every flag the
        /// property needs and its geometry matches, unless the property accepts mitaDorAny.
        /// </summary>
        internal bool DirectionsAuxiliaryDataSourceItem_Filter(object auxDataSourceItem)
        {
            var directionsAuxiliaryDataSourceViewModel = auxDataSourceItem as AuxiliaryDataSourceViewModel;
            if (directionsAuxiliaryDataSourceViewModel == null)
            {
                return false;
            }
            // Without a property definition nothing can be matched, so every item is rejected.
            if (PropertyDefinition == null)
            {
                return false;
            }

            if (!directionsAuxiliaryDataSourceViewModel.IsActualDataSource)
            {
                // A placeholder entry skips all the checks below and is offered only when the
                // property is not required.
                return !PropertyDefinition.IsRequired;
            }

            var directionsAuxDSSchemaSourceAuxiliaryTypesEnumFlag = directionsAuxiliaryDataSourceViewModel.SchemaSourceAuxiliaryTypesEnumFlag;
            // HasFlag is true only if every bit set in the definition's flags is also set on the
            // source; extra bits on the source do not matter.
            if (!directionsAuxDSSchemaSourceAuxiliaryTypesEnumFlag.HasFlag(PropertyDefinition.SchemaSourceAuxiliaryTypesEnumFlag))
            {
                return false;
            }

            if (PropertyDefinition.SupportedGeometryType != mitaDorType.mitaDorAny)
            {
                mitaDorType geometryType = directionsAuxiliaryDataSourceViewModel.GeometryType;
                if (PropertyDefinition.SupportedGeometryType != geometryType)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
