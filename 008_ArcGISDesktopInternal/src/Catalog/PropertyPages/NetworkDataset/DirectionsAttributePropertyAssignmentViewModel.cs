/*
 * Links one directions property to a network attribute chosen by the user. Initialize must run
 * before the view is used. It recovers the previous choice by name, builds a filtered collection
 * view of the candidate attributes, drops a previous choice the filter hides, and counts what
 * remains. The assigned attribute property writes through to the assignment model, so changing the
 * selection rewrites the model's AssignmentName. NetworkAttributeItem_Filter decides which
 * attributes fit the property definition by usage, data type and units domain.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    using ArcGIS.Core.Internal.CIM;
    using ArcGIS.Desktop.Framework.Contracts;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// ViewModel used to assign a network attribute to a directions attribute property.
    /// </summary>
    public sealed class DirectionsAttributePropertyAssignmentViewModel : ViewModelBase
    {
        private DirectionsNetworkAttributeViewModel _assignedDirectionsNetworkAttributeViewModel;
        private ICollectionView _networkAttributeItemsView;

        public DirectionsAttributePropertyAssignmentViewModel(DirectionsAttributePropertyAssignment assignmentModel, bool isEditable)
        {
            IsInitialized = false;

            Model = assignmentModel;
            IsEditable = isEditable;
        }

        /// <summary>
        /// Can be called again with a new list. IsInitialized is false while it runs and turns true
        /// only at the end.
        /// </summary>
        public void Initialize(DirectionsNetworkAttributeViewModel[] directionsNetworkAttributes)
        {
            IsInitialized = false;

            string assignedDirectionsAttributeName = string.Empty;

            // The previous choice is captured before clearing, because clearing a non-null choice
            // runs the setter, which writes an empty AssignmentName to the model. When the
            // previous choice is null the setter does nothing, so the model's stored name is still
            // there to read below.
            DirectionsNetworkAttributeViewModel priorAssignedDirectionsNetworkAttributeViewModel = AssignedDirectionsNetworkAttributeViewModel;
            AssignedDirectionsNetworkAttributeViewModel = null;
            // When the list is null or empty, the name stays empty. A previous placeholder choice
            // also leaves it empty. An empty name makes the search below pick the first entry that
            // is not an actual attribute.
            if ((directionsNetworkAttributes != null) && directionsNetworkAttributes.Any())
            {
                if (priorAssignedDirectionsNetworkAttributeViewModel == null)
                {
                    // Example: with no previous choice and an AssignmentName of "Length", the
                    // search below matches an attribute named "length", since the comparison
                    // ignores case.
                    assignedDirectionsAttributeName = AssignmentModel.AssignmentName ?? string.Empty;
                }
                else if (priorAssignedDirectionsNetworkAttributeViewModel.IsActualAttribute)
                {
                    assignedDirectionsAttributeName = priorAssignedDirectionsNetworkAttributeViewModel.AttributeModel?.Name ?? string.Empty;
                }
            }

            if ((directionsNetworkAttributes != null) && directionsNetworkAttributes.Any() && (priorAssignedDirectionsNetworkAttributeViewModel != null))
            {
                if (priorAssignedDirectionsNetworkAttributeViewModel.IsActualAttribute)
                {
                    assignedDirectionsAttributeName = priorAssignedDirectionsNetworkAttributeViewModel.AttributeModel?.Name ?? string.Empty;
                }
            }

            // Attempt to find the prior assigned directions network attribute view model.
            DirectionsNetworkAttributeViewModel assignedDirectionsNetworkAttributeViewModel = string.IsNullOrWhiteSpace(assignedDirectionsAttributeName)
                ? directionsNetworkAttributes?.FirstOrDefault(dna => !dna.IsActualAttribute)
                : directionsNetworkAttributes?.FirstOrDefault(dna => string.Equals(dna.Name, assignedDirectionsAttributeName, StringComparison.OrdinalIgnoreCase));

            // Contains and Count below both run after the filter is attached, so they see only the
            // items it lets through.
            NetworkAttributeItemsView = new CollectionViewSource { Source = directionsNetworkAttributes }.View;
            if (NetworkAttributeItemsView != null)
            {
                ItemsViewShapingUtility.InitializeSortGroupDescriptions(NetworkAttributeItemsView, orderedGroupAndSortPropertyNames: null, orderedGroupSortCaseSensitive: true);
                NetworkAttributeItemsView.Filter = NetworkAttributeItem_Filter;
            }

            // If the prior assigned directions network attribute view model is not present in the collection we provide for user choice, then clear the assigned item.
            if ((assignedDirectionsNetworkAttributeViewModel != null) && !NetworkAttributeItemsView.Contains(assignedDirectionsNetworkAttributeViewModel))
            {
                // Example: for a required property the filter hides placeholder entries, so a
                // placeholder found by the empty-name search fails Contains here and the
                // assignment ends up null.
                assignedDirectionsNetworkAttributeViewModel = null;
            }

            // Setting the property here writes the matched attribute's name, or an empty string,
            // back to AssignmentName.
            AssignedDirectionsNetworkAttributeViewModel = assignedDirectionsNetworkAttributeViewModel;

            CollectionViewUtility.SafeMoveCurrentTo(NetworkAttributeItemsView, assignedDirectionsNetworkAttributeViewModel, ensureCurrentItemInView: false);

            // The Count of a CollectionView is the number of items that pass the filter. If the
            // view is not a CollectionView, the count is taken as 0.
            int candidateDirectionsNetworkAttributeItemsCount = (NetworkAttributeItemsView as CollectionView)?.Count ?? 0;
            // With a minimum of 2, a placeholder plus one matching attribute sets the flag to
            // true, while a single candidate leaves it false.
            HasAtLeastMinimumCandidateNetworkAttributeItems = candidateDirectionsNetworkAttributeItemsCount >= MinimumCandidateNetworkAttributeItems;

            IsInitialized = true;
        }

        /// <summary>
        /// Null when Model holds some other type, which also makes PropertyDefinition null and
        /// makes the filter reject every item.
        /// </summary>
        public DirectionsAttributePropertyAssignment AssignmentModel => Model as DirectionsAttributePropertyAssignment;

        internal static int MinimumCandidateNetworkAttributeItems => 2;

        public bool HasAtLeastMinimumCandidateNetworkAttributeItems { get; set; }

        internal bool IsInitialized { get; set; }

        public bool IsEditable { get; set; }

        internal DirectionsAttributePropertyDefinition PropertyDefinition => AssignmentModel?.PropertyDefinition;

        public string PropertyDisplayName => PropertyDefinition?.DisplayName ?? string.Empty;

        public DirectionsNetworkAttributeViewModel AssignedDirectionsNetworkAttributeViewModel
        {
            get => _assignedDirectionsNetworkAttributeViewModel;
            // Only a different instance triggers the write-through and the notification;
            // reassigning the same object does nothing. A real attribute stores its attribute
            // model's name, while a placeholder or null stores an empty string.
            set
            {
                if (!ReferenceEquals(_assignedDirectionsNetworkAttributeViewModel, value))
                {
                    _assignedDirectionsNetworkAttributeViewModel = value;

                    string assignedDirectionsAttributeName = string.Empty;
                    if (value?.IsActualAttribute == true)
                    {
                        assignedDirectionsAttributeName = value.AttributeModel.Name;
                    }

                    AssignmentModel.AssignmentName = assignedDirectionsAttributeName;

                    NotifyPropertyChanged(nameof(AssignedDirectionsNetworkAttributeViewModel));
                }
            }
        }

        public ICollectionView NetworkAttributeItemsView
        {
            get => _networkAttributeItemsView;
            set => SetProperty(ref _networkAttributeItemsView, value, nameof(NetworkAttributeItemsView));
        }

        /// <summary>
        /// Each of these static getters creates an empty collection or an empty string on first
        /// read and returns that same instance afterwards.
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
        /// The tests run in order, and the first one that fails returns false. The object must be a
        /// network attribute view model, and a property definition must exist. A placeholder passes
        /// only for a property that is not required. A real attribute must match the usage type and
        /// one of the supported data types.
        /// </summary>
        internal bool NetworkAttributeItem_Filter(object networkAttributeItem)
        {
            var directionsNetworkAttributeViewModel = networkAttributeItem as DirectionsNetworkAttributeViewModel;
            if (directionsNetworkAttributeViewModel == null)
            {
                return false;
            }
            if (PropertyDefinition == null)
            {
                return false;
            }

            bool isItemFiltered;
            if (!directionsNetworkAttributeViewModel.IsActualAttribute)
            {
                isItemFiltered = !PropertyDefinition.IsRequired;
                return isItemFiltered;
            }

            if (directionsNetworkAttributeViewModel.UsageType != PropertyDefinition.SupportedUsageType)
            {
                return false;
            }

            esriNetworkAttributeDataType dataType = directionsNetworkAttributeViewModel.DataType;
            if (!PropertyDefinition.SupportedDataTypes.Contains(dataType))
            {
                return false;
            }

            // A missing units descriptor yields null here, so the item is rejected whenever the
            // definition's units domain has a value.
            if (PropertyDefinition.UseUnitsDomain)
            {
                UnitsDomain? supportedUnitsDomainSubject = directionsNetworkAttributeViewModel.NetworkAttributeUnitsDescriptor?.DomainEnumValue;
                if (supportedUnitsDomainSubject != PropertyDefinition.UnitsDomain)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
