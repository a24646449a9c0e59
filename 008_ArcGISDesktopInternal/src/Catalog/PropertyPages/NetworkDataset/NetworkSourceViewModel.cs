/*
 * A view model for one candidate network source decides whether the user may toggle that source's
 * active state, and explains why when the toggle is locked. The constructor and both
 * UpdateItemStatusInfo overloads read required and prohibited reasons from the package model, plus
 * the vertical connectivity policy. From these they set ItemSupportsActiveEdit and a localized
 * TooltipForReadOnlyUsage. The ResetIsActiveEdit overloads then recompute that status before
 * setting IsActiveEdit, and AutomationItemStatusInfo is refreshed from both flags. Static, lazily
 * built property-name lists describe grouping, sorting and filtering, and comparison goes through
 * CompareBase.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class NetworkSourceViewModel : DataSourceViewModelBase, IComparable
    {
        #region Init

        public static void PostInitialize(IEnumerable<NetworkSourceViewModel> networkSources)
        {
        }

        #endregion Init

        /// <summary>
        /// Stays false until UpdateItemStatusInfo runs, which the constructor does at once.
        /// </summary>
        private bool _itemSupportsActiveEdit = false;

        /// <summary>
        /// Each static list is built on first read and cached in a backing field at the end of the
        /// class; nameof keeps the strings tied to the real property names.
        /// </summary>
        internal static string[] OrderedGroupPropertyNames => _orderedGroupPropertyNames ??
            (_orderedGroupPropertyNames = new string[] { nameof(NetworkElementTypeSortOrder) });
        internal static string[] OrderedSortPropertyNames => _orderedSortPropertyNames ??
            (_orderedSortPropertyNames = new string[] { nameof(NetworkSourceName) });
        internal static string[] OrderedFilterPropertyNames => _orderedFilterPropertyNames ??
            (_orderedFilterPropertyNames = new string[] { nameof(IsActive) });
        /// <summary>
        /// IsActiveEdit appears here for sorting, although the filter list uses only IsActive.
        /// </summary>
        internal static HashSet<string> CustomSortPropertyNamesSet => _customSortPropertyNamesSet ??
            (_customSortPropertyNamesSet = new HashSet<string>(new string[] {
                nameof(NetworkSourceName), nameof(IsActive), nameof(IsActiveEdit) }));
        internal static string CustomSortFallbackPropertyName => _customSortFallbackPropertyName ??
            (_customSortFallbackPropertyName = nameof(NetworkSourceName));

        public NetworkSourceViewModel(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage) : base(dataSchemaSourceInfoPackage)
        {
            // Only the status and tooltip are computed here; IsActiveEdit stays false until a
            // ResetIsActiveEdit overload copies or forces a value into it.
            UpdateItemStatusInfo();
        }

        #region View Binding

        public bool ItemSupportsActiveEdit
        {
            get => _itemSupportsActiveEdit;
            set => SetProperty(ref _itemSupportsActiveEdit, value);
        }

        private bool _isActiveEdit = false;
        /// <summary>
        /// Gets/sets whether this source should be a used in the network
        /// </summary>
        public bool IsActiveEdit
        {
            get
            {
                return _isActiveEdit;
            }
            set
            {
                // The automation string is refreshed only when SetProperty reports a change;
                // callers that also change ItemSupportsActiveEdit must refresh it themselves.
                if (SetProperty(ref _isActiveEdit, value))
                {
                    UpdateAutomationItemStatusInfo();
                }
            }
        }

        private string _tooltipForReadOnlyUsage;
        public string TooltipForReadOnlyUsage
        {
            get => _tooltipForReadOnlyUsage;
            set => SetProperty(ref _tooltipForReadOnlyUsage, value);
        }

        private string _automationItemStatusInfo;
        public string AutomationItemStatusInfo
        {
            get => _automationItemStatusInfo;
            set => SetProperty(ref _automationItemStatusInfo, value);
        }

        #endregion View Binding

        int IComparable.CompareTo(object obj)
        {
            // An object that is not a DataSourceViewModelBase reaches CompareBase as null.
            return CompareBase(this, obj as DataSourceViewModelBase);
        }

        #region Internal Methods

        /// <summary>
        /// Uses the policy stored in the package and discards any pending toggle by copying
        /// IsActive back.
        /// </summary>
        internal void ResetIsActiveEdit()
        {
            UpdateItemStatusInfo();
            IsActiveEdit = IsActive;
            // Called explicitly because the IsActiveEdit setter skips the refresh when the value
            // is unchanged, while ItemSupportsActiveEdit may have changed.
            UpdateAutomationItemStatusInfo();
        }

        /// <summary>
        /// A required reason forces the toggle on and a prohibited one forces it off; otherwise
        /// IsActive is kept. For example, an active source that is not Z-aware under the
        /// ZCoordinates policy ends with IsActiveEdit false.
        /// </summary>
        internal void ResetIsActiveEdit(VerticalConnectivityPolicy activeVerticalConnectivityPolicyEnumValue)
        {
            (bool reasonIsRequired, bool reasonIsProhibited) = UpdateItemStatusInfo(activeVerticalConnectivityPolicyEnumValue);

            bool itemIsActiveEdit = IsActive;
            if (reasonIsRequired)
            {
                itemIsActiveEdit = true;
            }
            else if (reasonIsProhibited)
            {
                itemIsActiveEdit = false;
            }

            IsActiveEdit = itemIsActiveEdit;
            UpdateAutomationItemStatusInfo();
        }

        internal (bool reasonIsRequired, bool reasonIsProhibited) UpdateItemStatusInfo(VerticalConnectivityPolicy activeVerticalConnectivityPolicyEnumValue)
        {
            // A null model yields None for both reasons, so the item stays editable with an empty
            // tooltip.
            var requiredReason = DataSchemaSourceInfoPackageModel?.ClassUseAsNetworkSourceRequiredReason ??
                ClassUseAsNetworkSourceRequiredReasonEnum.None;
            ClassUseAsNetworkSourceProhibitedReasonEnumFlag prohibitedReasons = DataSchemaSourceInfoPackageModel?.ClassUseAsNetworkSourceProhibitedReasons ??
                ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None;

            bool reasonIsRequired = requiredReason != ClassUseAsNetworkSourceRequiredReasonEnum.None;
            // Required takes precedence, so prohibited flags are ignored whenever a required
            // reason exists.
            bool reasonIsProhibited = !reasonIsRequired && (prohibitedReasons != ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None);
            bool reasonIsProhibitedOwingToZAwareness = false;
            if (!reasonIsRequired) 
            {
                // The Z-awareness test applies only under ZCoordinates; under any other policy a
                // class that is not Z-aware is not blocked on that ground.
                if (activeVerticalConnectivityPolicyEnumValue == VerticalConnectivityPolicy.ZCoordinates)
                {
                    reasonIsProhibitedOwingToZAwareness = !SchemaSourceItemStruct.IsZAware; 
                }
                reasonIsProhibited |= reasonIsProhibitedOwingToZAwareness;
            }

            // Editable only when the source is neither required nor prohibited.
            ItemSupportsActiveEdit = !(reasonIsRequired || reasonIsProhibited);
            if (!ItemSupportsActiveEdit)
            {
                CultureInfo uiCulture = CultureInfo.CurrentCulture;
                if (reasonIsRequired)
                {
                    string str = string.Empty;
                    // The model is known to be non-null here, because a null model gives None and
                    // so reasonIsRequired false. Reasons without a case leave an empty tooltip.
                    switch (DataSchemaSourceInfoPackageModel.ClassUseAsNetworkSourceRequiredReason)
                    {
                        case ClassUseAsNetworkSourceRequiredReasonEnum.SystemJunctionSource:
                            str = Res.SourceSettingsPropertyPageViewRes.RequiredSourceReasonSystemJunction;
                            break;
                        case ClassUseAsNetworkSourceRequiredReasonEnum.ExclusiveEdgeSource:
                            str = Res.SourceSettingsPropertyPageViewRes.RequiredSourceReasonExclusiveEdgeSource;
                            break;
                        case ClassUseAsNetworkSourceRequiredReasonEnum.None:
                            break;
                        default:
                            break;
                    }
                    TooltipForReadOnlyUsage = str;
                }
                else if (reasonIsProhibited)
                {
                    List<string> reasonsStrings = new List<string>();
                    string str = string.Empty;
                    // These three checks form one else-if chain, so only the first match is
                    // reported. With UnsupportedElementType and UnsupportedOIDFieldLength both
                    // set, only the element-type message appears.
                    if ((prohibitedReasons & ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UnsupportedElementType) != ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None)
                    {
                        var networkElementTypeToLocalizedNameConverter = new NetworkElementTypeToLocalizedNameConverter();
                        // The converter turns the element type into a localized display name for
                        // the current culture before it is formatted into the message.
                        object convertedVal = networkElementTypeToLocalizedNameConverter.Convert(this.NetworkElementType, typeof(string),
                            false, uiCulture);
                        str = string.Format(Res.SourceSettingsPropertyPageViewRes.UnsupportedCandidateSourceReasonNetworkElementTypeFormat1Arg, convertedVal);
                        reasonsStrings.Add(str);
                    }
                    else if ((prohibitedReasons & ClassUseAsNetworkSourceProhibitedReasonEnumFlag.NotClassOfExclusiveEdgeSource) != ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None)
                    {
                        str = Res.SourceSettingsPropertyPageViewRes.UnsupportedCandidateSourceReasonNotClassOfExclusiveEdgeSource;
                        reasonsStrings.Add(str);
                    }
                    else if ((prohibitedReasons & ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UnsupportedOIDFieldLength) != ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None)
                    {
                        str = Res.SourceSettingsPropertyPageViewRes.UnsupportedCandidateSourceReasonOIDFieldLength;
                        reasonsStrings.Add(str);
                    }

                    // The Z-awareness message is independent of the flag checks and can be added
                    // alongside any of them.
                    if (reasonIsProhibitedOwingToZAwareness)
                    {
                        str = Res.SourceSettingsPropertyPageViewRes.UnsupportedCandidateSourceReasonNotZAware;
                        reasonsStrings.Add(str);
                    }

                    if ((prohibitedReasons & ClassUseAsNetworkSourceProhibitedReasonEnumFlag.ClassHasSchemaOfSignpostLineFeatures) != ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None)
                    {
                        str = Res.SourceSettingsPropertyPageViewRes.UnsupportedCandidateSourceReasonClassHasSchemaOfSignpostLineFeatures;
                        reasonsStrings.Add(str);
                    }
                    // OtherControllerNetwork and NotSimpleFeature form a second exclusive pair;
                    // the first also names the other network's type and name.
                    if ((prohibitedReasons & ClassUseAsNetworkSourceProhibitedReasonEnumFlag.OtherControllerNetwork) != ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None)
                    {
                        str = string.Format(Res.SourceSettingsPropertyPageViewRes.UnsupportedCandidateSourceReasonParticantInOtherControllerNetworkFormat2ArgOtherTypeNameAndName,
                            SchemaSourceItemStruct.OtherControllerNetworkTypeName, SchemaSourceItemStruct.OtherControllerNetworkName);
                        reasonsStrings.Add(str);
                    }
                    else if ((prohibitedReasons & ClassUseAsNetworkSourceProhibitedReasonEnumFlag.NotSimpleFeature) != ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None)
                    {
                        str = Res.SourceSettingsPropertyPageViewRes.UnsupportedCandidateSourceReasonNotSimpleFeatureClass;
                        reasonsStrings.Add(str);
                    }

                    // The generic message is used only when nothing more specific was collected
                    // and PartialProperties is set. Flags that none of these checks cover leave
                    // the list empty.
                    if (!reasonsStrings.Any() && (prohibitedReasons & ClassUseAsNetworkSourceProhibitedReasonEnumFlag.PartialProperties) != ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None)
                    {
                        //
                        // If no more-specific reason is known, just use a generic one
                        //
                        str = Res.SourceSettingsPropertyPageViewRes.UnsupportedCandidateSourceReasonGeneric;
                        reasonsStrings.Add(str);
                    }

                    // Each reason goes on its own line; an empty list produces an empty tooltip.
                    string strReasonTooltip = String.Join(Environment.NewLine, reasonsStrings);
                    TooltipForReadOnlyUsage = strReasonTooltip;
                }
            }
            else
            {
                // Clears any tooltip left from an earlier computation when the item becomes
                // editable.
                TooltipForReadOnlyUsage = string.Empty;
            }

            return (reasonIsRequired, reasonIsProhibited);
        }

        internal void UpdateItemStatusInfo()
        {
            // A missing model or schema properties falls back to the enum's default value.
            VerticalConnectivityPolicy activeVerticalConnectivityPolicyEnumValue =
                DataSchemaSourceInfoPackageModel?.NetworkDatasetSchemaProps?.VerticalConnectivityPolicy ??
                default(VerticalConnectivityPolicy);
            UpdateItemStatusInfo(activeVerticalConnectivityPolicyEnumValue);
        }

        private void UpdateAutomationItemStatusInfo()
        {
            // Combines the current toggle value with whether toggling is allowed, so both flags
            // must be current before this runs.
            AutomationItemStatusInfo = AutomationDiagnostics.GetToggleStatusValues(IsActiveEdit, ItemSupportsActiveEdit);
        }

        #endregion Internal Methods

        #region Static Fields

        /// <summary>
        /// Static backing fields shared by all instances; each is null until its matching property
        /// is first read.
        /// </summary>
        private static string[] _orderedGroupPropertyNames = null;
        private static string[] _orderedSortPropertyNames = null;
        private static string[] _orderedFilterPropertyNames = null;
        private static HashSet<string> _customSortPropertyNamesSet = null;
        private static string _customSortFallbackPropertyName = null;

        #endregion Static Fields
    }
}
