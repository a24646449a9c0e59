/*
 * Manages the list of attributes to compare for the unique-field-value check and mirrors it into
 * the "compareattributes" check parameter as a comma-separated, lowercase list. The constructor
 * seeds the list from the existing parameter. Initialization then rebuilds it from the selected
 * layer's table fields, and a PropertyChanged handler rebuilds it whenever SelectedMapLayer
 * changes. Item callbacks and the property setter write the selection back to the parameter, and
 * validation reports an error when no attribute is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class UniqueFieldValueCheckViewModel : BaseCheckViewModel
    {
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();
        private IReadOnlyCollection<SelectableViewModel> _attributesToCompareVMs = Array.Empty<SelectableViewModel>();
        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            return new RunDataCheckBasicFilter();
        }
        public UniqueFieldValueCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            : base(rule, ReviewerRuleType.UniqueFieldValue, mapView)
        {
            // Example: "name,type" becomes the items NAME and TYPE, both selected. A missing
            // parameter gives an empty array, and an empty string gives one item with an empty
            // name. Assigning the field directly skips the setter, so the parameter is not
            // rewritten here.
            _attributesToCompareVMs = CheckParameters.GetValueOrDefault("compareattributes")?.ToUpper()
                .Split(",")
                .Select(field => new SelectableViewModel(field, true, AttributesToCompareChanged))
                .ToArray() ?? [];
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);

            if (SelectedMapLayer != null)
                await RefreshAttributesToCompareAsync(true);

            // This handler is attached after the first refresh, so only later layer changes
            // trigger it, and they clear the previous selection.
            PropertyChanged += async (_, e) =>
            {
                if (e.PropertyName.Equals(nameof(SelectedMapLayer)))
                    await RefreshAttributesToCompareAsync(false);
            };

            SetInitialized();
        }

        public IReadOnlyCollection<SelectableViewModel> AttributesToCompareVMs
        {
            get => _attributesToCompareVMs;
            set
            {
                // SetProperty returns true only when the collection reference changes, and only
                // then is the parameter rewritten.
                if (SetProperty(ref _attributesToCompareVMs, value))
                    SetCheckParameters();
            }
        }

        private static bool IgnoreField(Field field)
        {
            return !field.Editable ||
                   field.Type == esriFieldType.esriFieldTypeBlob ||
                   field.Type == esriFieldType.esriFieldTypeRaster ||
                   field.Type == esriFieldType.esriFieldTypeGeometry ||
                   field.Type == esriFieldType.esriFieldTypeBigInteger ||
                   field.Type == esriFieldType.esriFieldTypeDateOnly ||
                   field.Type == esriFieldType.esriFieldTypeTimeOnly ||
                   field.Type == esriFieldType.esriFieldTypeTimestampOffset;
        }

        private void AttributesToCompareChanged(object? sender, EventArgs args)
        {
            SetCheckParameters();
            NotifyPropertyChanged(nameof(AttributesToCompareVMs));
            NotifyPropertyChanged(nameof(HasError));
        }

        private void SetCheckParameters()
        {
            // Example: NAME selected and TYPE unselected give "name"; if nothing is selected, the
            // result is an empty string.
            CheckParameters["compareattributes"] = string.Join(',',
                AttributesToCompareVMs
                    .Where(attributeVM => attributeVM.IsSelected.GetValueOrDefault())
                    .Select(attributeVM => (attributeVM.Model as string)!.ToLower()));
        }

        private async Task RefreshAttributesToCompareAsync(bool keepSelection = true)
        {
            DETable? mapMemberTable;
            var mapMember = SelectedMapLayer;
            // If there is no layer, or the data connection, its XML or its table is null, the else
            // branch empties the list.
            if (mapMember != null &&
                await QueuedTask.Run(mapMember.GetDataConnection) is { } dataConnection &&
                XmlUtil.ToXml(dataConnection) is { } dataConnectionUri &&
                (mapMemberTable = await ItemInfoHelper.GetTableFromDataConnectionAsync(dataConnectionUri)) is not null)
            {
                var oldAttributesToCompare = keepSelection
                    ? AttributesToCompareVMs.Where(x => x.IsSelected.GetValueOrDefault()).Select(x => x.Model.ToString()!)
                        .ToArray()
                    : Array.Empty<string>();
                ReviewerRulesUtilities.GetFields(mapMemberTable, out _, out var attributes, out _, IgnoreField);
                AttributesToCompareVMs = attributes.Select(attribute => new SelectableViewModel(attribute.ToUpper(),
                    oldAttributesToCompare.Contains(attribute, StringComparer.CurrentCultureIgnoreCase),
                    AttributesToCompareChanged)).ToList();
            }
            else
                AttributesToCompareVMs = Array.Empty<SelectableViewModel>();
        }

        /// <summary>
        /// All returns true on an empty list, so a layer with no eligible fields also counts as an
        /// error.
        /// </summary>
        public override bool HasError => base.HasError || AttributesToCompareVMs.All(x => x.IsSelected is false);

        public override string this[string columnName] => columnName switch
        {
            nameof(AttributesToCompareVMs) when !(SelectedMapLayer is null || !AttributesToCompareVMs.All(x =>
                    x.IsSelected is false)) =>
                ReviewerRulesRes.UniqueFieldValueAttributesToCompareErrorMessage,
            _ => base[columnName]
        };
    }
}
